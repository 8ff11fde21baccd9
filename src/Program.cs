using System;
using System.Linq;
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
            using (var mutex = new Mutex(true, "DradaLor.SingleInstance", out bool createdNew))
            {
                if (!createdNew)
                {
                    MessageBox.Show(Resources.ApplicationAlreadyRunningMessage, AssemblyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                var settings = AppSettings.Default;
                if (!settings.IsUpgradedFromPrevious)
                {
                    settings.Upgrade();
                    settings.IsUpgradedFromPrevious = true;
                    settings.Save();
                }

                TokenManager tokenManager;
                try
                {
                    tokenManager = new TokenManager(GetLibraryPath());
                }
                catch (Exception e)
                {
                    logger.Error(e, "Не удалось загрузить библиотеку PKCS#11");
                    MessageBox.Show(Resources.PKSC11InitializationErrorMessage, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Application.Run(new MainForm(tokenManager, settings, args.Contains(MinimizedArgument)));
            }
        }

        private static string AssemblyName
        {
            get { return Helpers.AssemblyInfoHelper.GetAssemblyName(); }
        }

        /// <summary>Библиотека токенов: из переменной окружения, иначе библиотека производителя</summary>
        private static string GetLibraryPath()
        {
            var path = Environment.GetEnvironmentVariable(LibraryPathVariable);
            if (!string.IsNullOrEmpty(path))
                return path;
            return KernelUtil.IsWindows ? "isbc_pkcs11_main.dll" : "libisbc_pkcs11_main.so";
        }
    }
}
