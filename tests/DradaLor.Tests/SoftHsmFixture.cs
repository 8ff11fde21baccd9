using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using DradaLor;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Xunit;

// WinForms under Mono hangs when controls are made on several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DradaLor.Tests
{
    /// <summary>A SoftHSM2 library in a temporary token folder, shared by the tests that need a token.</summary>
    public class SoftHsmFixture : IDisposable
    {
        public const string SoPin = "12345678";
        public const string UserPin = "1234";

        private static readonly string[] LibraryPaths =
        {
            "/usr/lib/softhsm/libsofthsm2.so",
            "/usr/lib/x86_64-linux-gnu/softhsm/libsofthsm2.so",
            "/usr/lib/aarch64-linux-gnu/softhsm/libsofthsm2.so"
        };

        public string Folder { get; private set; }

        public TokenManager TokenManager { get; private set; }

        public SoftHsmFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "dradalor-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "tokens"));
            var config = Path.Combine(Folder, "softhsm2.conf");
            File.WriteAllText(config, $"directories.tokendir = {Path.Combine(Folder, "tokens")}\nobjectstore.backend = file\nlog.level = ERROR\n");
            Environment.SetEnvironmentVariable("SOFTHSM2_CONF", config);
            TokenManager = new TokenManager(LibraryPaths.First(File.Exists));
            TokenManager.Refresh();
        }

        /// <summary>Initialises the free token with the label and the test PINs, selects its slot; not logged in.</summary>
        public Token NewToken(string label)
        {
            TokenManager.Refresh();
            var token = TokenManager.Slots.Select(s => s.Token).First(t => t != null && !t.TokenInfo.TokenInitialized);
            token.InitToken(Secure(SoPin), label);
            token.LoginAsSo(Secure(SoPin));
            token.InitPin(Secure(UserPin));
            token.Logout();
            TokenManager.Refresh();
            var slot = TokenManager.Slots.First(s => s.Token != null && s.Token.TokenInfo.Label == label);
            TokenManager.SelectedSlot = slot;
            return slot.Token;
        }

        public static SecureString Secure(string value)
        {
            var result = new SecureString();
            foreach (var c in value)
                result.AppendChar(c);
            return result;
        }

        /// <summary>A main window on the fixture's TokenManager, its handle created, not shown.</summary>
        public MainForm NewMainForm()
        {
            var form = new MainForm(TokenManager, AppSettings.Default, false);
            GC.KeepAlive(form.Handle);
            return form;
        }

        public void Dispose()
        {
            TokenManager.Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>Private members of the program's forms, reached as the designer and the program reach them.</summary>
    public static class Reflect
    {
        private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, Members).Invoke(target, args);
        }

        /// <summary>Calls an event handler as the designer wires it, with the form as sender.</summary>
        public static void Handle(object form, string handler)
        {
            Call(form, handler, form, EventArgs.Empty);
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Members).GetValue(target);
        }
    }

    [CollectionDefinition("SoftHSM")]
    public class SoftHsmCollection : ICollectionFixture<SoftHsmFixture>
    {
    }
}
