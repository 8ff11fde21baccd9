/*
 * Polls the PKCS#11 module's slot list on a Windows Forms timer and turns differences from the
 * previous poll into events. Refresh keeps the slot array and a map from slot ID to token serial
 * number, and compares each poll against them. A serial that disappears or changes counts as a
 * removal, which can delete that token's remembered certificates from the user store. A new or
 * changed serial raises TokenConnected. Polling begins only after Start; Dispose stops the timer
 * and disposes the module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using NLog;

namespace DradaLor
{
    /// <summary>
    /// Библиотека PKCS#11, её слоты и выбранный слот. Следит за подключением и отключением токенов.
    /// </summary>
    public class TokenManager : IDisposable
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>Как часто опрашивается список слотов, мс</summary>
        private const int PollInterval = 2000;

        /// <summary>
        /// A Windows Forms timer raises Tick on the thread that pumps messages, so Refresh and the
        /// events it raises run there.
        /// </summary>
        private readonly Timer pollTimer;

        /// <summary>Серийные номера токенов, подключённых при последнем опросе, по слотам</summary>
        private Dictionary<ulong, string> presentTokens = new Dictionary<ulong, string>();

        /// <summary>Отпечатки сертификатов каждого подключённого токена</summary>
        private readonly Dictionary<string, List<string>> tokenCertificates = new Dictionary<string, List<string>>();

        public Module Module { get; private set; }

        public Slot[] Slots { get; private set; }

        public Slot SelectedSlot { get; set; }

        /// <summary>Удалять сертификаты токена из хранилища пользователя при его отключении</summary>
        public bool RemoveCertificatesIfTokenRemoved { get; set; }

        /// <summary>Список слотов или наличие токенов в них изменились</summary>
        public event EventHandler SlotsChanged;

        /// <summary>В слот вставлен токен (и при запуске для каждого уже подключённого)</summary>
        public event EventHandler<SlotEventArgs> TokenConnected;

        public TokenManager(string libraryPath)
        {
            Module = Module.GetInstance(libraryPath);
            // An empty start makes the first Refresh report a change if any slot or token exists,
            // and raise TokenConnected for every token already present.
            Slots = new Slot[0];
            pollTimer = new Timer { Interval = PollInterval };
            pollTimer.Tick += (sender, e) => Refresh();
        }

        /// <summary>Читает список слотов и начинает следить за токенами</summary>
        public void Start()
        {
            Refresh();
            pollTimer.Start();
        }

        /// <summary>Перечитывает список слотов; сообщает об изменениях</summary>
        public void Refresh()
        {
            Slot[] slots;
            var tokens = new Dictionary<ulong, string>();
            try
            {
                slots = Module.GetSlotList(false);
                foreach (var slot in slots)
                {
                    var token = slot.Token;
                    if (token != null)
                        tokens[slot.SlotId] = token.TokenInfo.SerialNumber;
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Ошибка чтения списка слотов");
                // On failure the stored state is kept and no event fires, so the next tick simply
                // tries again.
                return;
            }

            // GetSlotList returns one Slot instance per ID, so SequenceEqual with reference
            // equality detects slots that were added, dropped or reordered.
            bool changed = slots.Length != Slots.Length || !slots.SequenceEqual(Slots)
                || tokens.Count != presentTokens.Count
                || tokens.Any(t => !presentTokens.TryGetValue(t.Key, out var serial) || serial != t.Value);
            if (!changed)
                return;

            // For example, previous {1:"A"} and current {1:"B", 2:"C"} give connected = [1, 2],
            // and "A" is reported removed below.
            var connected = tokens.Where(t => !presentTokens.TryGetValue(t.Key, out var serial) || serial != t.Value).Select(t => t.Key).ToList();
            foreach (var removed in presentTokens.Where(t => !tokens.TryGetValue(t.Key, out var serial) || serial != t.Value))
                OnTokenRemoved(removed.Value);

            // The new state is stored before any event fires, so handlers see the updated Slots
            // and SelectedSlot.
            Slots = slots;
            presentTokens = tokens;
            // A selection whose slot no longer exists is cleared rather than left pointing at a
            // vanished slot.
            if (SelectedSlot != null && !slots.Contains(SelectedSlot))
                SelectedSlot = null;

            SlotsChanged?.Invoke(this, EventArgs.Empty);
            foreach (var slot in slots.Where(s => connected.Contains(s.SlotId)))
                TokenConnected?.Invoke(this, new SlotEventArgs(slot));
        }

        /// <summary>Запоминает сертификаты токена, чтобы убрать их из хранилища при его отключении</summary>
        public void RememberCertificates(Token token, IEnumerable<X509PublicKeyCertificate> certificates)
        {
            // This replaces any earlier list for the same serial. Certificate objects without a
            // value are skipped.
            tokenCertificates[token.TokenInfo.SerialNumber] = certificates
                .Where(c => c.Value.Value != null)
                .Select(c => new X509Certificate2(c.Value.Value).Thumbprint)
                .ToList();
        }

        private void OnTokenRemoved(string serialNumber)
        {
            logger.Info($"Токен {serialNumber} отключён");
            // When removal is disabled, the remembered thumbprints stay, so a later removal with
            // the option turned on still finds them.
            if (!RemoveCertificatesIfTokenRemoved || !tokenCertificates.TryGetValue(serialNumber, out var thumbprints))
                return;
            tokenCertificates.Remove(serialNumber);
            try
            {
                using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                {
                    store.Open(OpenFlags.ReadWrite);
                    foreach (var thumbprint in thumbprints)
                    {
                        // Because validOnly is false, expired or untrusted copies are matched and
                        // removed too.
                        foreach (var certificate in store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false))
                            store.Remove(certificate);
                    }
                }
            }
            catch (Exception e)
            {
                // The error is only logged, so Refresh goes on with its remaining removals and
                // events.
                logger.Error(e, "Не удалось удалить сертификаты отключённого токена");
            }
        }

        public void Dispose()
        {
            pollTimer.Dispose();
            Module.Dispose();
        }
    }

    public class SlotEventArgs : EventArgs
    {
        public Slot Slot { get; private set; }

        public SlotEventArgs(Slot slot)
        {
            Slot = slot;
        }
    }
}
