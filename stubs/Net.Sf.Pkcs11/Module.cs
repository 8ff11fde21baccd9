// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): a loaded PKCS#11 library, its
// slots and their tokens. The PKCS#11 calls are handed on to Pkcs11Interop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using Net.Pkcs11Interop.HighLevelAPI;
using Net.Sf.History;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using P11 = Net.Pkcs11Interop.Common;

namespace Net.Sf.Pkcs11
{
    public class Module : IDisposable
    {
        /// <summary>Guards every PKCS#11 call of the module, so a reload never runs during one.</summary>
        internal readonly object Sync = new object();
        internal readonly Pkcs11InteropFactories Factories = new Pkcs11InteropFactories();
        /// <summary>Counts library loads; a session opened under an older load is gone.</summary>
        internal int Generation;

        private string libraryPath;
        private readonly Dictionary<ulong, Slot> slots = new Dictionary<ulong, Slot>();
        private readonly Dictionary<ulong, ISlot> p11Slots = new Dictionary<ulong, ISlot>();
        private IPkcs11Library library;
        private string tokenDirs;

        /// <summary>Loads and initialises the PKCS#11 library; throws when it cannot be loaded.</summary>
        public static Module GetInstance(string libraryPath)
        {
            var module = new Module { libraryPath = libraryPath };
            module.Load();
            return module;
        }

        /// <summary>Every slot of the library (tokenPresentOnly = false) or only those holding a token.
        /// The same Slot instance is returned for a slot ID on every call.</summary>
        public Slot[] GetSlotList(bool tokenPresentOnly)
        {
            lock (Sync)
            {
                // SoftHSM2 reads its token folder only in C_Initialize: when tokens were added or deleted
                // there, load the library again, unless that would log out a token that is still there.
                var dirs = TokenStore.Snapshot();
                if (dirs != null && dirs != tokenDirs && !slots.Values.Any(s => s.LoggedIn()))
                {
                    Library.Dispose();
                    library = null;
                    Load();
                }
                var list = Call(() => Library.GetSlotList(tokenPresentOnly
                    ? P11.SlotsType.WithTokenPresent : P11.SlotsType.WithOrWithoutTokenPresent));
                return list.Select(s =>
                {
                    p11Slots[s.SlotId] = s;
                    Slot slot;
                    if (!slots.TryGetValue(s.SlotId, out slot))
                        slots[s.SlotId] = slot = new Slot { Module = this, SlotId = s.SlotId };
                    return slot;
                }).Where(s => !tokenPresentOnly || s.HasToken()).ToArray();
            }
        }

        public void Dispose()
        {
            lock (Sync)
            {
                if (library != null)
                    library.Dispose();
                library = null;
                Generation++;
            }
        }

        private IPkcs11Library Library
        {
            get
            {
                if (library == null)
                    throw new ObjectDisposedException(GetType().Name);
                return library;
            }
        }

        private void Load()
        {
            tokenDirs = TokenStore.Snapshot();
            library = Factories.Pkcs11LibraryFactory.LoadPkcs11Library(Factories, libraryPath, P11.AppType.MultiThreaded);
            p11Slots.Clear();
            Generation++;
        }

        /// <summary>Called after the module itself changed the token folder (InitToken of a fresh token).</summary>
        internal void TokenDirsChanged()
        {
            tokenDirs = TokenStore.Snapshot();
        }

        /// <summary>Pkcs11Interop's slot for the ID; TokenException(CKR_SLOT_ID_INVALID) when it is gone.</summary>
        internal ISlot P11Slot(ulong slotId)
        {
            lock (Sync)
            {
                ISlot slot;
                if (!p11Slots.TryGetValue(slotId, out slot))
                {
                    foreach (var s in Call(() => Library.GetSlotList(P11.SlotsType.WithOrWithoutTokenPresent)))
                        p11Slots[s.SlotId] = s;
                    if (!p11Slots.TryGetValue(slotId, out slot))
                        throw new TokenException((CKR)P11.CKR.CKR_SLOT_ID_INVALID);
                }
                return slot;
            }
        }

        internal static T Call<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (P11.Pkcs11Exception e)
            {
                throw Error(e);
            }
        }

        internal static TokenException Error(P11.Pkcs11Exception e)
        {
            return new TokenException((CKR)e.RV);
        }

        internal static Version ToVersion(string version)
        {
            Version v;
            return Version.TryParse(version, out v) ? v : new Version(0, 0);
        }
    }

    public class SlotInfo
    {
        public string SlotDescription { get; internal set; }
        public string ManufacturerId { get; internal set; }
        public Version HardwareVersion { get; internal set; }
        public Version FirmwareVersion { get; internal set; }
        public bool IsTokenPresent { get; internal set; }
        public bool IsRemovableDevice { get; internal set; }
        public bool IsHardwareSlot { get; internal set; }
    }

    public class Slot
    {
        private Token token;

        public Module Module { get; internal set; }

        public ulong SlotId { get; internal set; }

        /// <summary>Read from the library on each call.</summary>
        public SlotInfo SlotInfo
        {
            get
            {
                ISlotInfo info;
                lock (Module.Sync)
                    info = Module.Call(() => Pkcs11Slot.GetSlotInfo());
                return new SlotInfo
                {
                    SlotDescription = info.SlotDescription.Trim(),
                    ManufacturerId = info.ManufacturerId.Trim(),
                    HardwareVersion = Module.ToVersion(info.HardwareVersion),
                    FirmwareVersion = Module.ToVersion(info.FirmwareVersion),
                    IsTokenPresent = info.SlotFlags.TokenPresent,
                    IsRemovableDevice = info.SlotFlags.RemovableDevice,
                    IsHardwareSlot = info.SlotFlags.HardwareSlot
                };
            }
        }

        /// <summary>The token in the slot, or null when there is none. The same Token instance is kept while
        /// the token stays in the slot, so its login state is kept.</summary>
        public Token Token
        {
            get
            {
                lock (Module.Sync)
                {
                    if (!HasToken())
                        token = null;
                    else if (token == null)
                        token = new Token { Slot = this };
                    return token;
                }
            }
        }

        internal ISlot Pkcs11Slot
        {
            get { return Module.P11Slot(SlotId); }
        }

        /// <summary>True when the slot has a token that answers C_GetTokenInfo: a token deleted from
        /// SoftHSM2's folder stays "present" until the library is loaded again, but fails with
        /// CKR_GENERAL_ERROR.</summary>
        internal bool HasToken()
        {
            try
            {
                return Pkcs11Slot.GetSlotInfo().SlotFlags.TokenPresent && Pkcs11Slot.GetTokenInfo() != null;
            }
            catch (Exception e) when (e is TokenException || e is P11.Pkcs11Exception)
            {
                return false;
            }
        }

        /// <summary>True when the slot's token is logged in and still answers.</summary>
        internal bool LoggedIn()
        {
            return token != null && token.IsLoggedIn && HasToken();
        }
    }

    public class TokenInfo
    {
        public string Label { get; internal set; }
        public string ManufacturerId { get; internal set; }
        public string Model { get; internal set; }
        public string SerialNumber { get; internal set; }
        /// <summary>Counts and memory sizes: PKCS11Constants.CK_UNAVAILABLE_INFORMATION when the token
        /// gives no figure, CK_EFFECTIVELY_INFINITE for the session counts without limit.</summary>
        public ulong MaxSessionCount { get; internal set; }
        public ulong SessionCount { get; internal set; }
        public ulong MaxRwSessionCount { get; internal set; }
        public ulong RwSessionCount { get; internal set; }
        public ulong MaxPinLen { get; internal set; }
        public ulong MinPinLen { get; internal set; }
        public ulong TotalPublicMemory { get; internal set; }
        public ulong FreePublicMemory { get; internal set; }
        public ulong TotalPrivateMemory { get; internal set; }
        public ulong FreePrivateMemory { get; internal set; }
        public Version HardwareVersion { get; internal set; }
        public Version FirmwareVersion { get; internal set; }
        public bool TokenInitialized { get; internal set; }
        public bool LoginRequired { get; internal set; }
        public bool UserPinInitialized { get; internal set; }
        public bool UserPinCountLow { get; internal set; }
        public bool UserPinFinalTry { get; internal set; }
        public bool UserPinLocked { get; internal set; }
        public bool SoPinCountLow { get; internal set; }
        public bool SoPinFinalTry { get; internal set; }
        public bool SoPinLocked { get; internal set; }
    }

    /// <summary>A token in a slot. It holds one read-write session that all calls use; Login and the
    /// object calls work on that session. Every failing PKCS#11 call throws TokenException with the
    /// library's return value.</summary>
    public class Token
    {
        private static readonly byte[] Prime256v1 = { 0x06, 0x08, 0x2A, 0x86, 0x48, 0xCE, 0x3D, 0x03, 0x01, 0x07 };

        private ISession session;
        private int sessionGeneration;

        public Slot Slot { get; internal set; }

        /// <summary>Read from the library on each call.</summary>
        public TokenInfo TokenInfo
        {
            get
            {
                ITokenInfo info;
                lock (Module.Sync)
                    info = Module.Call(() => Slot.Pkcs11Slot.GetTokenInfo());
                var flags = info.TokenFlags;
                return new TokenInfo
                {
                    Label = info.Label.Trim(),
                    ManufacturerId = info.ManufacturerId.Trim(),
                    Model = info.Model.Trim(),
                    SerialNumber = info.SerialNumber.Trim(),
                    MaxSessionCount = Count(info.MaxSessionCount),
                    SessionCount = Count(info.SessionCount),
                    MaxRwSessionCount = Count(info.MaxRwSessionCount),
                    RwSessionCount = Count(info.RwSessionCount),
                    MaxPinLen = Count(info.MaxPinLen),
                    MinPinLen = Count(info.MinPinLen),
                    TotalPublicMemory = Count(info.TotalPublicMemory),
                    FreePublicMemory = Count(info.FreePublicMemory),
                    TotalPrivateMemory = Count(info.TotalPrivateMemory),
                    FreePrivateMemory = Count(info.FreePrivateMemory),
                    HardwareVersion = Module.ToVersion(info.HardwareVersion),
                    FirmwareVersion = Module.ToVersion(info.FirmwareVersion),
                    TokenInitialized = flags.TokenInitialized,
                    LoginRequired = flags.LoginRequired,
                    UserPinInitialized = flags.UserPinInitialized,
                    UserPinCountLow = flags.UserPinCountLow,
                    UserPinFinalTry = flags.UserPinFinalTry,
                    UserPinLocked = flags.UserPinLocked,
                    SoPinCountLow = flags.SoPinCountLow,
                    SoPinFinalTry = flags.SoPinFinalTry,
                    SoPinLocked = flags.SoPinLocked
                };
            }
        }

        /// <summary>True while the user (or the SO) is logged in on the token's session.</summary>
        public bool IsLoggedIn
        {
            get
            {
                var state = State();
                return state == P11.CKS.CKS_RO_USER_FUNCTIONS || state == P11.CKS.CKS_RW_USER_FUNCTIONS
                    || state == P11.CKS.CKS_RW_SO_FUNCTIONS;
            }
        }

        /// <summary>True while the SO is logged in on the token's session.</summary>
        public bool IsSoLoggedIn
        {
            get { return State() == P11.CKS.CKS_RW_SO_FUNCTIONS; }
        }

        /// <summary>User login. A wrong PIN is recorded in the history (UserAccessViolation).</summary>
        public void Login(SecureString pin)
        {
            Run(s => s.Login(P11.CKU.CKU_USER, Plain(pin)), HistoryEvent.UserAccessViolation);
        }

        /// <summary>SO login. A wrong PIN is recorded in the history (AdminAccessViolation).</summary>
        public void LoginAsSo(SecureString soPin)
        {
            Run(s => s.Login(P11.CKU.CKU_SO, Plain(soPin)), HistoryEvent.AdminAccessViolation);
        }

        /// <summary>Logs out whoever is logged in; does nothing when nobody is.</summary>
        public void Logout()
        {
            lock (Module.Sync)
            {
                var s = Current();
                try
                {
                    if (s != null)
                        s.Logout();
                }
                catch (P11.Pkcs11Exception e)
                {
                    if (e.RV != P11.CKR.CKR_USER_NOT_LOGGED_IN)
                        throw Module.Error(e);
                }
            }
        }

        /// <summary>C_InitToken: erases the token and gives it a label (history: TokenInitialization; a wrong SO PIN: AdminAccessViolation).
        /// The token's session is closed and reopened around it.</summary>
        public void InitToken(SecureString soPin, string label)
        {
            lock (Module.Sync)
            {
                var slot = Slot.Pkcs11Slot;
                try
                {
                    session = null;
                    slot.CloseAllSessions();
                    slot.InitToken(Plain(soPin), label);
                }
                catch (P11.Pkcs11Exception e)
                {
                    throw Violation(e, HistoryEvent.AdminAccessViolation);
                }
                var serial = Serial();
                TokenStore.DeleteCryptoPro(serial);
                TokenStore.AddHistory(serial, HistoryEvent.TokenInitialization);
                Module.TokenDirsChanged();
                Run(s => { }); // reopens the session
            }
        }

        /// <summary>C_InitPIN as the logged-in SO: sets the user PIN (history: InitialPersonalization when
        /// the user PIN was not initialised yet, else UserPinChanged).</summary>
        public void InitPin(SecureString newUserPin)
        {
            lock (Module.Sync)
            {
                var first = !TokenInfo.UserPinInitialized;
                Run(s => s.InitPin(Plain(newUserPin)));
                Record(first ? HistoryEvent.InitialPersonalization : HistoryEvent.UserPinChanged);
            }
        }

        /// <summary>C_SetPIN for whoever is logged in (history: UserPinChanged, or AdminPinChanged for the
        /// SO). A wrong old PIN is recorded as an access violation.</summary>
        public void SetPin(SecureString oldPin, SecureString newPin)
        {
            lock (Module.Sync)
            {
                var so = IsSoLoggedIn;
                Run(s => s.SetPin(Plain(oldPin), Plain(newPin)),
                    so ? HistoryEvent.AdminAccessViolation : HistoryEvent.UserAccessViolation);
                Record(so ? HistoryEvent.AdminPinChanged : HistoryEvent.UserPinChanged);
            }
        }

        /// <summary>Starts the token's fingerprint enrolment. A token without a fingerprint reader
        /// throws TokenException(CKR_FUNCTION_NOT_SUPPORTED).</summary>
        public void EnrollFingerprints()
        {
            throw new TokenException(CKR.CKR_FUNCTION_NOT_SUPPORTED);
        }

        /// <summary>The token's history, oldest first; empty when the token keeps none.</summary>
        public List<HistoryEntry> GetHistory()
        {
            return TokenStore.ReadHistory(Serial());
        }

        /// <summary>Names of the CryptoPro containers on the token.</summary>
        public string[] GetCryptoProContainerNames()
        {
            return TokenStore.CryptoProNames(Serial());
        }

        /// <summary>Erases the CryptoPro containers on the token.</summary>
        public void DeleteCryptoProContainers()
        {
            TokenStore.DeleteCryptoPro(Serial());
        }

        /// <summary>The DER certificate of a CryptoPro container, or null when it has none.</summary>
        public byte[] GetCryptoProCertificate(string containerName)
        {
            return TokenStore.CryptoProCertificate(Serial(), containerName);
        }

        public CKM[] GetMechanismList()
        {
            lock (Module.Sync)
                return Module.Call(() => Slot.Pkcs11Slot.GetMechanismList()).Select(m => (CKM)m).ToArray();
        }

        /// <summary>Every object of the class on the token (private ones only when logged in), as the typed
        /// object classes: Data, X509PublicKeyCertificate, RSAPublicKey/RSAPrivateKey,
        /// GostEcDsaPublicKey/GostEcDsaPrivateKey (EC keys), GostPublicKey/GostPrivateKey, GostSecretKey,
        /// SecretKey, with their attributes read.</summary>
        public P11Object[] FindObjects(CKO objectClass)
        {
            var template = new List<IObjectAttribute> { Attribute(P11.CKA.CKA_CLASS, (ulong)objectClass) };
            return Run(s => s.FindAllObjects(template).Select(h => ObjectIo.Read(s, h.ObjectId))
                .Where(o => o != null).ToArray());
        }

        /// <summary>Creates the object on the token from the attributes that were assigned, then reads its
        /// attributes back; sets its Handle.</summary>
        public void CreateObject(P11Object obj)
        {
            var template = ObjectIo.Template(Factories, obj);
            Run(s =>
            {
                obj.Handle = s.CreateObject(template).ObjectId;
                ObjectIo.ReadAttributes(s, obj);
            });
        }

        /// <summary>Writes the attributes assigned since the object was read or created.</summary>
        public void UpdateObject(P11Object obj)
        {
            var modified = ObjectIo.Attributes(obj).Where(a => a.IsModified).ToList();
            if (modified.Count == 0)
                return;
            Run(s => s.SetAttributeValue(Handle(obj), modified.Select(a => ObjectIo.ToP11(Factories, a)).ToList()));
            modified.ForEach(a => a.IsModified = false);
        }

        public void DestroyObject(P11Object obj)
        {
            Run(s => s.DestroyObject(Handle(obj)));
            obj.Handle = 0;
        }

        /// <summary>Generates a token secret key (DES, DES2, DES3, AES with 32 bytes, GOST 28147).</summary>
        public SecretKey GenerateKey(CKM mechanism, string label, byte[] id)
        {
            var template = KeyTemplate(label, id);
            template.Add(Attribute(P11.CKA.CKA_PRIVATE, true));
            template.Add(Attribute(P11.CKA.CKA_ENCRYPT, true));
            template.Add(Attribute(P11.CKA.CKA_DECRYPT, true));
            if (mechanism == CKM.AES_KEY_GEN)
                template.Add(Attribute(P11.CKA.CKA_VALUE_LEN, 32UL));
            return (SecretKey)Run(s => ObjectIo.Read(s, s.GenerateKey(Mechanism(mechanism), template).ObjectId));
        }

        /// <summary>Generates a token key pair: RSA (modulusBits), ECDSA or GOST (ecParams / GOST
        /// parameter set as DER OID).</summary>
        public KeyPair GenerateKeyPair(CKM mechanism, string label, byte[] id, ulong modulusBits, byte[] parameters)
        {
            var publicTemplate = KeyTemplate(label, id);
            publicTemplate.Add(Attribute(P11.CKA.CKA_VERIFY, true));
            if (mechanism == CKM.RSA_PKCS_KEY_PAIR_GEN)
            {
                publicTemplate.Add(Attribute(P11.CKA.CKA_MODULUS_BITS, modulusBits));
                publicTemplate.Add(Attribute(P11.CKA.CKA_PUBLIC_EXPONENT, new byte[] { 0x01, 0x00, 0x01 }));
            }
            else if (mechanism == CKM.ECDSA_KEY_PAIR_GEN)
                publicTemplate.Add(Attribute(P11.CKA.CKA_EC_PARAMS, parameters ?? Prime256v1));
            else if (parameters != null)
                publicTemplate.Add(Attribute(P11.CKA.CKA_GOSTR3410_PARAMS, parameters));

            var privateTemplate = KeyTemplate(label, id);
            privateTemplate.Add(Attribute(P11.CKA.CKA_PRIVATE, true));
            privateTemplate.Add(Attribute(P11.CKA.CKA_SENSITIVE, true));
            privateTemplate.Add(Attribute(P11.CKA.CKA_SIGN, true));

            return Run(s =>
            {
                IObjectHandle publicKey, privateKey;
                s.GenerateKeyPair(Mechanism(mechanism), publicTemplate, privateTemplate, out publicKey, out privateKey);
                return new KeyPair((PublicKey)ObjectIo.Read(s, publicKey.ObjectId),
                    (PrivateKey)ObjectIo.Read(s, privateKey.ObjectId));
            });
        }

        public byte[] Sign(PrivateKey key, CKM mechanism, byte[] data)
        {
            return Run(s => s.Sign(Mechanism(mechanism), Handle(key), data));
        }

        public byte[] Digest(CKM mechanism, byte[] data)
        {
            return Run(s => s.Digest(Mechanism(mechanism), data));
        }

        private Module Module
        {
            get { return Slot.Module; }
        }

        private Pkcs11InteropFactories Factories
        {
            get { return Module.Factories; }
        }

        /// <summary>Runs a call on the token's session (opened when there is none or it became invalid); a
        /// wrong PIN is recorded as the given violation.</summary>
        private T Run<T>(Func<ISession, T> call, HistoryEvent violation = HistoryEvent.Unknown)
        {
            lock (Module.Sync)
            {
                try
                {
                    var s = Current();
                    if (s == null)
                    {
                        session = s = Slot.Pkcs11Slot.OpenSession(P11.SessionType.ReadWrite);
                        sessionGeneration = Module.Generation;
                    }
                    return call(s);
                }
                catch (P11.Pkcs11Exception e)
                {
                    throw Violation(e, violation);
                }
            }
        }

        /// <summary>The error to throw; a wrong PIN is first recorded in the history as the violation.</summary>
        private TokenException Violation(P11.Pkcs11Exception e, HistoryEvent violation)
        {
            if (violation != HistoryEvent.Unknown && e.RV == P11.CKR.CKR_PIN_INCORRECT)
                Record(violation);
            return Module.Error(e);
        }

        private void Run(Action<ISession> call, HistoryEvent violation = HistoryEvent.Unknown)
        {
            Run(s => { call(s); return 0; }, violation);
        }

        /// <summary>The token's session while it is valid, else null.</summary>
        private ISession Current()
        {
            if (session != null && sessionGeneration == Module.Generation)
            {
                try
                {
                    session.GetSessionInfo();
                    return session;
                }
                catch (P11.Pkcs11Exception)
                {
                }
            }
            return session = null;
        }

        private P11.CKS State()
        {
            lock (Module.Sync)
            {
                var s = Current();
                return s == null ? P11.CKS.CKS_RW_PUBLIC_SESSION : s.GetSessionInfo().State;
            }
        }

        private string Serial()
        {
            return TokenInfo.SerialNumber;
        }

        private void Record(HistoryEvent historyEvent)
        {
            try
            {
                TokenStore.AddHistory(Serial(), historyEvent);
            }
            catch (TokenException)
            {
                // The token no longer answers: nothing to record it under.
            }
        }

        private List<IObjectAttribute> KeyTemplate(string label, byte[] id)
        {
            var template = new List<IObjectAttribute> { Attribute(P11.CKA.CKA_TOKEN, true) };
            if (label != null)
                template.Add(Attribute(P11.CKA.CKA_LABEL, label));
            if (id != null)
                template.Add(Attribute(P11.CKA.CKA_ID, id));
            return template;
        }

        private IObjectAttribute Attribute(P11.CKA type, object value)
        {
            var f = Factories.ObjectAttributeFactory;
            if (value is bool)
                return f.Create(type, (bool)value);
            if (value is ulong)
                return f.Create(type, (ulong)value);
            if (value is string)
                return f.Create(type, (string)value);
            return f.Create(type, (byte[])value);
        }

        private IMechanism Mechanism(CKM mechanism)
        {
            return Factories.MechanismFactory.Create((ulong)mechanism);
        }

        private IObjectHandle Handle(P11Object obj)
        {
            return Factories.ObjectHandleFactory.Create(obj.Handle);
        }

        /// <summary>CK_UNAVAILABLE_INFORMATION of a 4-byte CK_ULONG library widened to ulong.MaxValue.</summary>
        private static ulong Count(ulong value)
        {
            return P11.Platform.NativeULongSize == 4 && value == uint.MaxValue ? ulong.MaxValue : value;
        }

        private static string Plain(SecureString secret)
        {
            if (secret == null)
                return null;
            var ptr = Marshal.SecureStringToGlobalAllocUnicode(secret);
            try
            {
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
