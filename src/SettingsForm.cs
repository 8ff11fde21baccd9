/*
 * Settings dialog that copies application options into its controls, checks them, and writes them
 * back. It also sets up or restores the transport module's configuration files on disk. On load it
 * hides the Windows-only options on other systems and fills the controls from the shared
 * AppSettings object. It then checks the configuration directory and administrator rights, and
 * disables both setup buttons behind a red notice if either is missing. Setup checks the entered
 * PIN on the selected token, backs up the properties file once, makes a replica of the PKCS#11
 * library, and rewrites the file through ParsePropertyFile, AddOrUpdateProperty and WriteToFile.
 * Reset moves that backup back into place.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using DradaLor.Properties;
using BaseChildForm = DradaLor.Forms.BaseForms.BaseChildForm;
using Net.Sf.Pkcs11;
using System.Linq;
using Net.Sf.Pkcs11.Wrapper;
using System.Runtime.InteropServices;
using NLog;
using System.Collections.Generic;
using System.Security.Principal;
using System.Drawing;
using DradaLor.Helpers;
using System.Diagnostics;
using System.Windows.Forms;

namespace DradaLor
{
    /// <summary>Окно "Параметры"</summary>
    public partial class SettingsForm : BaseChildForm
    {
        /// <summary>Путь к каталогу с конфигурационными файлами УТМ</summary>
        private const string UTM_DIR_PATH = @"C:\UTM\transporter\conf";

        /// <summary>Название файла настроек УТМ</summary>
        private const string UTM_PROP_FILE_NAME = "transport.properties";

        /// <summary>Параметры программы</summary>
        private readonly Properties.AppSettings _settings;

        /// <summary>
        /// The settings object is held by reference, so SaveSettings changes the same instance the
        /// caller passed in, then persists it with Save.
        /// </summary>
        public SettingsForm(TokenManager manager, Properties.AppSettings settings, MainForm form) : base(manager, form)
        {
            InitializeComponent();
            this._settings = settings;
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Autorun and certificate removal are hidden on Unix and macOS. LoadSettings and
            // SaveSettings likewise touch autorun only on Windows.
            if (KernelUtil.IsUnix || KernelUtil.IsMacOs)
            {
                cbAutorun.Visible = false;
                cbRemoveCertificates.Visible = false;
            }
            // The version is appended to whatever caption the label already has, so it must run
            // only once per form instance.
            lbVersion.Text += GetVersionString();
            // Controls are filled before CheckUtm. CheckUtm changes only the configuration section
            // and the form height, not the option values.
            LoadSettings();
            CheckUtm();
        }

        /// <summary>Проверка работы с ключами в УТМ</summary>
        private void CheckUtm()
        {
            // Disables both configuration buttons and shows the reason in the red label. It then
            // grows the group box and the form by the label height plus 5 pixels. For example, a
            // 26-pixel label turns a form 400 pixels high into 431. It is called at most once per
            // check, so the growth never adds up.
            void ShowLabel(string text)
            {
                setupUtmButton.Enabled = false;
                resetUtmButton.Enabled = false;
                utmDescLabel.Text = text;
                utmDescLabel.Visible = true;
                utmGroupBox.Size = new Size(utmGroupBox.Width, utmGroupBox.Height + utmDescLabel.Height + 5);
                Size = new Size(this.Width, this.Height + utmDescLabel.Height + 5);
            }

            // A missing directory returns at once, so the rights check and its second notice never
            // run in that case.
            if (!IsExistUtmFolder()) 
            {
                ShowLabel(Resources.UtmNotFound);
                return;
            }

            // Asks whether the current Windows identity is in the built-in Administrators role.
            // The using block disposes the identity once the answer is read.
            bool IsAdmin()
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    var principal = new WindowsPrincipal(identity);
                    return principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
            }

            // Without administrator rights the buttons stay disabled. The setup and reset handlers
            // write under the configuration directory and the system directory.
            if (!IsAdmin())
            {
                ShowLabel(Resources.UtmNeedPrivileges);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // At least one character class must be required for PINs. With all four boxes cleared,
            // nothing is saved and the dialog stays open.
            if (!cbLowerLetters.Checked && !cbCapitalLetters.Checked && !cbDigits.Checked && !cbNonAlphaNumeric.Checked)
            {
                MessageBox.Show(Resources.Settings_SetPinOption, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            SaveSettings();
            // Setting DialogResult closes the modal dialog right after saving.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Copies each stored option into its control. numPinLen and numSoPinLen accept only 4 to
        /// 8, so a stored value outside that range makes the Value setter throw.
        /// </summary>
        private void LoadSettings()
        {
            if (KernelUtil.IsWindows)
            {
                cbAutorun.Checked = AutorunHelper.IsAutorunning;
            }
            cbRemoveCertificates.Checked = _settings.RemoveCertificates;
            cbExpiringCertificatesAlert.Checked = _settings.AlertAboutExpiringCertificates;
            numPinLen.Value = _settings.MinPinLength;
            numSoPinLen.Value = _settings.MinSoPinLength;
            cbLowerLetters.Checked = _settings.PinMustContainsLowercaseLetters;
            cbDigits.Checked = _settings.PinMustContainsDigits;
            cbCapitalLetters.Checked = _settings.PinMustContainsCapitalLetters;
            cbNonAlphaNumeric.Checked = _settings.PinMustContainsNonAlphaNumeric;
            cbCheckUpdates.Checked = _settings.CheckUpdates;
        }
        
        /// <summary>
        /// Writes the controls back in the same order as LoadSettings and persists everything with
        /// one Save call at the end.
        /// </summary>
        private void SaveSettings()
        {
            if (KernelUtil.IsWindows)
            {
                AutorunHelper.IsAutorunning = cbAutorun.Checked;
            }
            // The certificate-removal choice reaches both the live token manager and the stored
            // settings only when a manager exists. Without one, a change to that box is not kept.
            if (tokenManager != null)
            {
                tokenManager.RemoveCertificatesIfTokenRemoved = cbRemoveCertificates.Checked;
                _settings.RemoveCertificates = cbRemoveCertificates.Checked;
            }
            _settings.AlertAboutExpiringCertificates = cbExpiringCertificatesAlert.Checked;
            // The byte casts cannot overflow, because both spinners are limited to 4 through 8.
            _settings.MinPinLength = (byte)numPinLen.Value;
            _settings.MinSoPinLength = (byte)numSoPinLen.Value;
            _settings.PinMustContainsLowercaseLetters = cbLowerLetters.Checked;
            _settings.PinMustContainsDigits = cbDigits.Checked;
            _settings.PinMustContainsCapitalLetters = cbCapitalLetters.Checked;
            _settings.PinMustContainsNonAlphaNumeric = cbNonAlphaNumeric.Checked;
            _settings.CheckUpdates = cbCheckUpdates.Checked;
            _settings.Save();
        }

        /// <summary>
        /// Opens the support mail link with the shell's default handler for the mailto scheme.
        /// </summary>
        private void MailTo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("mailto:support@vendor.example");
        }

        /// <summary>
        /// Opens the support page in the default browser through the shell.
        /// </summary>
        private void Faq_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(@"https://vendor.example/support");
        }

        private static string GetVersionString()
        {
            // ToString(4) formats all four version parts, e.g. 1.2.3.4. It throws if the version
            // has fewer than four parts defined.
            return AssemblyInfoHelper.GetAssemblyVersion().ToString(4);
        }

        /// <summary>
        /// Both CheckUtm and setupUtmButton_Click treat the existence of this directory as the sign
        /// that the module is installed.
        /// </summary>
        private static bool IsExistUtmFolder()
        {
            return Directory.Exists(UTM_DIR_PATH);
        }

        /// <summary>
        /// Setup runs in this order: check the directory and selected token, read a PIN, check it
        /// with Login, back up the properties file, replicate the library, rewrite the properties.
        /// The outer catch turns any failure into an error box with the exception message. A wrong
        /// PIN is reported on its own by the inner catch.
        /// </summary>
        private void setupUtmButton_Click(object sender, EventArgs e)
        {
            var logger = LogManager.GetCurrentClassLogger();
            logger.Log(LogLevel.Info, "Запрошена настройка УТМ");

            try
            {
                if (!IsExistUtmFolder())
                {
                    logger.Log(LogLevel.Error, $"Каталог по адресу {UTM_DIR_PATH} не найден");
                    throw new DirectoryNotFoundException(Resources.UtmDirectoryNotFound);
                }

                // A token must be selected, because its slot provides both the PIN retry state and
                // the Login used to check the PIN.
                if (tokenManager.SelectedSlot == null)
                {
                    logger.Log(LogLevel.Error, "Ни один из токенов не выбран");
                    throw new InvalidOperationException(Resources.UtmNoToken);
                }

                SecureString pin;
                // The dialog is passed the token's final-try flag. Cancelling returns before the
                // inner try, so no files are touched.
                using (var dialog = new PinForm(tokenManager.SelectedSlot.Token.TokenInfo.UserPinFinalTry))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    pin = dialog.Pin;
                }

                try
                {
                    logger.Log(LogLevel.Info, "Выполняется Logout для выбранного токена");
                    // Logging out first gives a clean session, so the Login that follows really
                    // tests the PIN. The second Logout leaves the token unauthenticated again.
                    tokenManager.SelectedSlot.Token.Logout();
                    logger.Log(LogLevel.Info, "Авторизация по указанному ПИН-коду");
                    tokenManager.SelectedSlot.Token.Login(pin);
                    logger.Log(LogLevel.Info, "Авторизация прошла успешно! Выполняется Logout для выбранного токена");
                    tokenManager.SelectedSlot.Token.Logout();

                    var configFilePath = Path.Combine(UTM_DIR_PATH, UTM_PROP_FILE_NAME);

                    if (File.Exists(configFilePath))
                    {
                        logger.Log(LogLevel.Info, $"Файл по адресу {configFilePath} найден");
                        // A backup is made only when the file has none of the key prefix that this
                        // method itself writes. After the first setup the file contains those
                        // keys, so later setups keep the original backup instead of overwriting it
                        // with already-modified settings.
                        if (!File.ReadAllLines(configFilePath).Any(line => line.ToLower().Contains("dorsario.pkiclient")))
                        {
                            var backupFilePath = configFilePath + ".old";
                            logger.Log(LogLevel.Info, $"Выполняется копирование резервного файла {backupFilePath}");
                            File.Copy(configFilePath, backupFilePath, true);
                        }
                        else
                        {
                            logger.Log(LogLevel.Warn, $"Файл настроек содержит параметы DORSARIO. Резервный файл не будет создан");
                        }
                    }
                    else
                    {
                        logger.Log(LogLevel.Warn, $"Файл по адресу {configFilePath} не был найден");
                    }

                    logger.Log(LogLevel.Info, Environment.Is64BitOperatingSystem ?
                        "Разрядность операционной системы 64-битная" :
                        "Разрядность операционной системы не является 64-битной");

                    // Uses the 32-bit system directory, which the GetSystemDirectory method below
                    // resolves.
                    var systemDirPath = GetSystemDirectory();

                    var libPath = Path.Combine(systemDirPath, "isbc_pkcs11_main.dll");
                    var libReplicaPath = Path.Combine(systemDirPath, "isbc_pkcs11_main-replica.dll");

                    // File.Copy without the overwrite flag throws if the target exists. An old
                    // replica is therefore deleted first so the copy always gets a fresh one.
                    if (File.Exists(libReplicaPath))
                    {
                        logger.Log(LogLevel.Warn, $"Удаляем уже существующий файл реплики по адресу {libReplicaPath}");
                        File.Delete(libReplicaPath);
                    }

                    logger.Log(LogLevel.Info, $"Выполняется копирование новой реплики файла {libReplicaPath}");
                    File.Copy(libPath, libReplicaPath);

                    // Backslashes are doubled because backslash is the escape character in the
                    // properties format. For example, C:\Windows\lib.dll is written as
                    // C:\\Windows\\lib.dll.
                    var normalizedLibPath = libPath.Replace(@"\", @"\\");
                    var normalizedLibReplicaPath = libReplicaPath.Replace(@"\", @"\\");

                    logger.Log(LogLevel.Info, $"Выполняется чтение настроек из файла {configFilePath}");
                    // A missing file starts from an empty dictionary, so setup then creates the
                    // file with only the keys added below.
                    var props = File.Exists(configFilePath) ? ParsePropertyFile(configFilePath) : new Dictionary<string, string>();

                    // The main library path goes in one key and the replica path in the other, so
                    // the two lookups point at two separate files.
                    AddOrUpdateProperty(props, "rsa.library.path", normalizedLibPath);
                    AddOrUpdateProperty(props, "gost.pkcs11.library.path", normalizedLibReplicaPath);

                    // The PIN is decoded once and written to all four password keys for both
                    // crypto libraries.
                    var pinStr = SecureStringToString(pin);
                    AddOrUpdateProperty(props, "crypto.lib.gost.keystorePassword", pinStr);
                    AddOrUpdateProperty(props, "crypto.lib.gost.keyPassword", pinStr);
                    AddOrUpdateProperty(props, "crypto.lib.pki.keystorePassword", pinStr);
                    AddOrUpdateProperty(props, "crypto.lib.pki.keyPassword", pinStr);

                    // These keys carry the prefix that the backup check above and the reset
                    // handler look for. That prefix is how an already configured file is
                    // recognised.
                    AddOrUpdateProperty(props, "dorsario.pkiclient.appVersion", Application.ProductVersion);
                    AddOrUpdateProperty(props, "dorsario.pkiclient.lastUpdate", 
                        DateTime.Now.ToString(CultureInfo.InvariantCulture));

                    logger.Log(LogLevel.Info, $"Выполняется запись новых настроек в файл {configFilePath}");
                    WriteToFile(configFilePath, props);

                    logger.Log(LogLevel.Info, "Настройки УТМ успешно применены");

                    MessageBox.Show(this, Resources.UtmSetupCompleted, 
                        Resources.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (TokenException excp)
                {
                    // Only an incorrect PIN is handled here. Every other token error is rethrown
                    // to the outer catch and reported as a setup failure.
                    if (excp.ErrorCode != CKR.CKR_PIN_INCORRECT)
                    {
                        throw;
                    }
                    logger.Error(excp);
                    MessageBox.Show(ParentForm, Resources.PinIncorrectMessage,
                        Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // The finally block disposes the PIN on success, on a wrong PIN and on a
                    // rethrow alike.
                    pin?.Dispose();
                }
            }
            catch (Exception excp)
            {
                logger.Error(excp);
                MessageBox.Show(ParentForm, string.Format(Resources.UtmSetupError,
                    Environment.NewLine + excp.Message), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Restore runs in two phases. The first checks that the directory and the .old backup
        /// exist and shows a warning if not. The second saves the current configured file aside,
        /// deletes it, and moves the backup into its place.
        /// </summary>
        private void resetUtmButton_Click(object sender, EventArgs e)
        {
            var logger = LogManager.GetCurrentClassLogger();
            logger.Log(LogLevel.Info, "Запрошено возвращение настроек УТМ");

            string configFilePath, bakFilePath;

            try
            {
                if (!Directory.Exists(UTM_DIR_PATH))
                {
                    logger.Log(LogLevel.Error, $"Каталог по адресу {UTM_DIR_PATH} не найден.");
                    throw new DirectoryNotFoundException(Resources.UtmDirectoryNotFound);
                }

                configFilePath = Path.Combine(UTM_DIR_PATH, UTM_PROP_FILE_NAME);
                bakFilePath = configFilePath + ".old";

                // Without the backup there is nothing to restore. This is also the case after a
                // reset has already been done, because the move below uses up the backup.
                if (!File.Exists(bakFilePath))
                {
                    logger.Log(LogLevel.Error, $"Файл по адресу {bakFilePath} не найден.");
                    throw new FileNotFoundException(Resources.UtmSettingsNotFound);
                }
            }
            catch (Exception excp)
            {
                logger.Error(excp);
                MessageBox.Show(Resources.UtmRestoreImpossible, Resources.Warning, 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            logger.Log(LogLevel.Info, $"Файл с резервными настройками по адресу {bakFilePath} найден.");

            try
            {
                if (File.Exists(configFilePath))
                {
                    logger.Log(LogLevel.Info, $"Файл по адресу {configFilePath} найден.");
                    // Only a file that setup has changed, found by its key prefix, is kept as a
                    // .dorsario copy before deletion. An untouched file is simply deleted.
                    if (File.ReadAllLines(configFilePath).Any(line => line.ToLower().Contains("dorsario.pkiclient")))
                    {
                        var dorsarioConfigPath = configFilePath + ".dorsario";
                        logger.Log(LogLevel.Info, $"Выполняется копирование резервного файла {dorsarioConfigPath}.");
                        File.Copy(configFilePath, dorsarioConfigPath, true);
                    }
                    else
                    {
                        logger.Log(LogLevel.Warn, $"Файл настроек не содержит параметы DORSARIO. Резервный файл не будет создан.");
                    }
                    logger.Log(LogLevel.Info, $"Выполняется удаление файла {configFilePath}.");
                    // The delete must come before the move, because File.Move throws when the
                    // destination already exists.
                    File.Delete(configFilePath);
                }
                else
                {
                    logger.Log(LogLevel.Warn, $"Файл по адресу {configFilePath} не был найден.");
                }

                logger.Log(LogLevel.Info, $"Выполняется переименование файла {bakFilePath}.");
                File.Move(bakFilePath, configFilePath);

                logger.Log(LogLevel.Info, $"Предыдущие настройки УТМ успешно возвращены.");
                MessageBox.Show(ParentForm, Resources.UtmRestoreCompleted, 
                    Resources.Success, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception excp)
            {
                logger.Error(excp);
                MessageBox.Show(ParentForm, string.Format(Resources.UtmRestoreError, 
                    Environment.NewLine + excp.Message), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads key/value lines, skipping blank lines and lines starting with #. Each line is
        /// split at its first '=', so "a=b=c" gives key "a" and value "b=c". A line with no '='
        /// gets a null value. Keys are not trimmed, so "a = b" gives key "a ". A repeated key
        /// throws, and setup reports that as a setup error.
        /// </summary>
        internal static Dictionary<string, string> ParsePropertyFile(string filePath)
        {
            var lines = File.ReadAllLines(filePath);
            var props = new Dictionary<string, string>();
            foreach (var line in lines.Where(l => !string.IsNullOrWhiteSpace(l) && !l.StartsWith("#")))
            {
                var lineSplit = line.Split(new[] { '=' }, 2);
                var propName = lineSplit[0];
                var propValue = lineSplit.Length > 1 ? lineSplit[1] : null;
                if (props.ContainsKey(propName))
                {
                    throw new Exception("Найдены одинаковые параметры в файле конфигурации.");
                }
                props.Add(propName, propValue);
            }
            return props;
        }

        /// <summary>
        /// Overwrites an existing key or adds a new one. Keys are compared exactly, with no
        /// trimming or case folding.
        /// </summary>
        internal static void AddOrUpdateProperty(Dictionary<string, string> dict, string propName, string propValue)
        {
            if (dict.ContainsKey(propName))
            {
                dict[propName] = propValue;
            }
            else
            {
                dict.Add(propName, propValue);
            }
        }

        internal static void WriteToFile(string propertiesPath, Dictionary<string, string> propertiesDict)
        {
            // A null value is written as the bare key. A line without '=' therefore comes back out
            // unchanged, and every other line is written as key=value. Comments and blank lines
            // skipped by ParsePropertyFile are not written back.
            var lines = propertiesDict.Select(pair => pair.Value == null ? pair.Key : pair.Key + "=" + pair.Value);
            File.WriteAllLines(propertiesPath, lines);
        }

        private static string SecureStringToString(SecureString value)
        {
            var valuePtr = IntPtr.Zero;
            try
            {
                // The SecureString is copied into unmanaged Unicode memory so a managed string can
                // be built from it. The finally block zeroes and frees that buffer even if the
                // conversion throws.
                valuePtr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }

        /// <summary>
        /// Shell call that writes a special folder's path into the caller's buffer. fCreate false
        /// means the folder is not created if it is missing.
        /// </summary>
        [DllImport("shell32.dll")]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        private string GetSystemDirectory()
        {
            // The capacity of 260 is the classic Windows MAX_PATH that this call expects its
            // buffer to hold. SystemX86 resolves to the 32-bit system folder, which on 64-bit
            // Windows is separate from the native one.
            var pathBuilder = new StringBuilder(260);
            SHGetSpecialFolderPath(IntPtr.Zero, pathBuilder, (int)Environment.SpecialFolder.SystemX86, false);
            return pathBuilder.ToString();
        }
    }
}
