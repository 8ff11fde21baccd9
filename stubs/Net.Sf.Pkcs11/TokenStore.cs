// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): what SoftHSM2 does not keep (history, CryptoPro containers), kept beside its token files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Net.Sf.History;

namespace Net.Sf.Pkcs11
{
    /// <summary>Files in the SoftHSM2 token folder (or, without a SoftHSM2 config, a folder of the user's):
    /// dradalor-history-SERIAL.txt with lines "yyyy-MM-ddTHH:mm:ss;Event;Source", and
    /// dradalor-cryptopro-SERIAL/NAME.cer, one DER certificate per CryptoPro container.</summary>
    internal static class TokenStore
    {
        private const string Prefix = "dradalor-";
        private const string MomentFormat = "yyyy-MM-ddTHH:mm:ss";

        /// <summary>directories.tokendir of the SoftHSM2 config (SOFTHSM2_CONF, else
        /// /etc/softhsm/softhsm2.conf); null when it cannot be read.</summary>
        internal static string SoftHsmTokenDir()
        {
            var config = Environment.GetEnvironmentVariable("SOFTHSM2_CONF");
            if (string.IsNullOrEmpty(config))
                config = "/etc/softhsm/softhsm2.conf";
            try
            {
                return File.ReadAllLines(config).Select(l => l.Split(new[] { '=' }, 2))
                    .Where(p => p.Length == 2 && p[0].Trim() == "directories.tokendir")
                    .Select(p => p[1].Trim()).FirstOrDefault();
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <summary>The token folders SoftHSM2 has now, as one string; null without a SoftHSM2 folder.</summary>
        internal static string Snapshot()
        {
            var dir = SoftHsmTokenDir();
            try
            {
                return dir == null ? null : string.Join("|", Directory.GetDirectories(dir).Select(Path.GetFileName)
                    .Where(n => !n.StartsWith(Prefix, StringComparison.Ordinal)).OrderBy(n => n, StringComparer.Ordinal));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        private static string Folder
        {
            get
            {
                return SoftHsmTokenDir() ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Net.Sf.Pkcs11");
            }
        }

        private static string HistoryFile(string serial)
        {
            return Path.Combine(Folder, Prefix + "history-" + serial + ".txt");
        }

        private static string CryptoProFolder(string serial)
        {
            return Path.Combine(Folder, Prefix + "cryptopro-" + serial);
        }

        /// <summary>Appends an event; the history is best effort, so a file that cannot be written is skipped.</summary>
        internal static void AddHistory(string serial, HistoryEvent historyEvent)
        {
            if (string.IsNullOrEmpty(serial))
                return;
            try
            {
                Directory.CreateDirectory(Folder);
                File.AppendAllText(HistoryFile(serial), string.Join(";",
                    DateTime.Now.ToString(MomentFormat, CultureInfo.InvariantCulture), historyEvent,
                    HistorySource.UserClient) + "\n");
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }
        }

        internal static List<HistoryEntry> ReadHistory(string serial)
        {
            var entries = new List<HistoryEntry>();
            var file = HistoryFile(serial);
            if (string.IsNullOrEmpty(serial) || !File.Exists(file))
                return entries;
            foreach (var parts in File.ReadAllLines(file).Select(l => l.Split(';')).Where(p => p.Length == 3))
            {
                DateTime moment;
                HistoryEvent historyEvent;
                HistorySource source;
                if (DateTime.TryParseExact(parts[0], MomentFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out moment)
                    && Enum.TryParse(parts[1], out historyEvent) && Enum.TryParse(parts[2], out source))
                    entries.Add(new HistoryEntry(moment, historyEvent, source));
            }
            return entries;
        }

        internal static string[] CryptoProNames(string serial)
        {
            var folder = CryptoProFolder(serial);
            return string.IsNullOrEmpty(serial) || !Directory.Exists(folder) ? new string[0]
                : Directory.GetFiles(folder, "*.cer").Select(Path.GetFileNameWithoutExtension)
                    .OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        internal static byte[] CryptoProCertificate(string serial, string containerName)
        {
            if (string.IsNullOrEmpty(serial) || string.IsNullOrEmpty(containerName))
                return null;
            var file = Path.Combine(CryptoProFolder(serial), containerName + ".cer");
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <summary>Erases the token's containers (InitToken, clearing).</summary>
        internal static void DeleteCryptoPro(string serial)
        {
            var folder = CryptoProFolder(serial);
            if (!string.IsNullOrEmpty(serial) && Directory.Exists(folder))
                Directory.Delete(folder, true);
        }
    }
}
