/*
 * Starts the application in a fixed order. It claims a single running instance, then migrates and
 * rewrites the user settings, then loads the PKCS#11 library into a TokenManager. Finally it runs
 * MainForm, passing whether the minimized argument was given. Failing to claim the instance or to
 * load the library ends Main before any form is created.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11.Wrapper;
using NLog;

namespace DradaLor
{
    internal static class Program
    {
        /// <summary>Аргумент запуска свёрнутым в трей (см. AutorunHelper)</summary>
        private const string MinimizedArgument = "/minimized";

        /// <summary>Переменная окружения, задающая путь к библиотеке PKCS#11</summary>
        private const string LibraryPathVariable = "DRADALOR_PKCS11_LIBRARY";

        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        [STAThread]
        private static void Main(string[] args)
        {
            // Checked before any UI setup, so a second launch only shows a message and exits.
            if (!AcquireSingleInstance())
            {
                MessageBox.Show(Resources.ApplicationAlreadyRunningMessage, AssemblyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var settings = AppSettings.Default;
            // The flag is set and saved even when Upgrade throws. A failed migration is therefore
            // logged once and never retried on later starts.
            if (!settings.IsUpgradedFromPrevious)
            {
                try
                {
                    settings.Upgrade();
                }
                catch (Exception e)
                {
                    logger.Error(e, "Не удалось перенести настройки предыдущей версии");
                }
                settings.IsUpgradedFromPrevious = true;
                settings.Save();
            }

            // Mono saves a string setting that was only read as an empty value, so each is assigned once.
            foreach (SettingsProperty property in settings.Properties)
            {
                // Only string-typed properties are touched, and each gets back the value just
                // read, so no stored setting changes.
                if (property.PropertyType == typeof(string))
                    settings[property.Name] = settings[property.Name];
            }

            TokenManager tokenManager;
            try
            {
                // A load failure is logged, reported to the user, and ends the program, because
                // the main form cannot work without a TokenManager.
                tokenManager = new TokenManager(GetLibraryPath());
            }
            catch (Exception e)
            {
                logger.Error(e, "Не удалось загрузить библиотеку PKCS#11");
                MessageBox.Show(Resources.PKSC11InitializationErrorMessage, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Contains compares whole arguments exactly, so only the literal "/minimized" starts
            // the form minimized.
            Application.Run(new MainForm(tokenManager, settings, args.Contains(MinimizedArgument)));
        }

        /// <summary>Признак запущенного экземпляра (Windows)</summary>
        private static Mutex instanceMutex;

        /// <summary>Захватывает признак единственного экземпляра программы; false, если он уже занят</summary>
        private static bool AcquireSingleInstance()
        {
            if (KernelUtil.IsWindows)
            {
                // Keeping the mutex in a static field holds the name for the life of the process.
                // createdNew is false when another instance already owns it.
                instanceMutex = new Mutex(true, "DradaLor.SingleInstance", out bool createdNew);
                return createdNew;
            }
            // Mono's named mutexes are process-local, so elsewhere a file lock held until exit stands for it.
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            Directory.CreateDirectory(folder);
            var fd = open(Path.Combine(folder, "DradaLor.lock"), O_RDWR | O_CREAT, 0x180);
            // If the lock file cannot be opened, the check is skipped and startup goes on.
            // Otherwise the non-blocking exclusive flock fails while another process holds it. The
            // descriptor is not closed.
            return fd < 0 || flock(fd, LOCK_EX | LOCK_NB) == 0;
        }

        /// <summary>
        /// Flag values for open and flock. LOCK_EX | LOCK_NB gives 6, which asks for an exclusive
        /// lock that returns at once instead of waiting.
        /// </summary>
        private const int O_RDWR = 0x2;
        private const int O_CREAT = 0x40;
        private const int LOCK_EX = 2;
        private const int LOCK_NB = 4;

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags, int mode);

        [DllImport("libc")]
        private static extern int flock(int fd, int operation);

        private static string AssemblyName
        {
            get { return Helpers.AssemblyInfoHelper.GetAssemblyName(); }
        }

        /// <summary>Библиотека токенов: из переменной окружения, иначе библиотека производителя</summary>
        private static string GetLibraryPath()
        {
            var path = Environment.GetEnvironmentVariable(LibraryPathVariable);
            // An empty variable counts as unset, so the vendor library name for the current
            // platform is used instead.
            if (!string.IsNullOrEmpty(path))
                return path;
            return KernelUtil.IsWindows ? "isbc_pkcs11_main.dll" : "libisbc_pkcs11_main.so";
        }
    }
}
