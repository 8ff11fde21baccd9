using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using DradaLor.Helpers;

namespace DradaLor.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.9.0.0")]
    public sealed class AppSettings : global::System.Configuration.ApplicationSettingsBase {
        private const string USER_CONFIG_FILE_NAME = "user.config";
        private const string ASSEMBLY_NAME_SUFFIX = ".exe";

        private static readonly System.Version DefaultVersion = new System.Version("0.0.0.0");

        private static AppSettings defaultInstance = ((AppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings())));

        private string localAppDataPath;
        private string assemblyName;
        private Version assemblyVersion;
        private string currentUserConfigPath;
        private string currentUserConfigDirPath;
        private string appVersionsDirPath;

        public override void Upgrade() {

            assemblyName = $"{AssemblyInfoHelper.GetAssemblyName()}{ASSEMBLY_NAME_SUFFIX}";

            assemblyVersion = AssemblyInfoHelper.GetAssemblyVersion();

            try
            {
                var currentUserConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                currentUserConfigPath = currentUserConfig.FilePath;
            }
            catch (ConfigurationErrorsException ex)
            {
                currentUserConfigPath = ex.Filename;
            }

            localAppDataPath = currentUserConfigPath;

            currentUserConfigDirPath = Path.GetDirectoryName(currentUserConfigPath);

            appVersionsDirPath = Path.GetDirectoryName(currentUserConfigDirPath);

            // walk up 3 levels in directory tree to get the localAppDataPath
            for (int i = 0; i < 3; i++)
            {
                localAppDataPath = Path.GetDirectoryName(localAppDataPath);
            }

            if (IsSettingsFileSingle())
            {
                TryFindAndCopyPreviousUserConfig();
            }

            base.Upgrade();
        }

        /// <summary>
        /// Checks already existing sibling directories and their user config files and determines
        /// whether the applcation is single-file or multi-file distribution
        /// </summary>
        private bool IsSettingsFileSingle() {
            DirectoryInfo dirInfo = new DirectoryInfo(appVersionsDirPath);

            if (!dirInfo.Exists) {
                return true;
            }

            int otherUserConfigCount = 0;
            foreach (DirectoryInfo di in dirInfo.GetDirectories()) {
                if (di.FullName != currentUserConfigDirPath && di.GetFiles(USER_CONFIG_FILE_NAME).Length > 0) {
                    otherUserConfigCount++;
                }
            }

            return otherUserConfigCount == 0;
        }

        private void TryFindAndCopyPreviousUserConfig() {
            var userConfigInfo = FindUserConfigFile(localAppDataPath);

            if (userConfigInfo != null) {
                var userConfigDirPath = Path.Combine(appVersionsDirPath, userConfigInfo.Version.ToString());

                if (!Directory.Exists(userConfigDirPath)) {
                    Directory.CreateDirectory(userConfigDirPath);
                }

                File.Copy(userConfigInfo.Path, Path.Combine(userConfigDirPath, USER_CONFIG_FILE_NAME), true);
            }
        }

        private UserConfigInfo FindUserConfigFile(string parentDirPath) {
            var userConfig = Path.Combine(parentDirPath, USER_CONFIG_FILE_NAME);

            UserConfigInfo latestUserConfig = null;

            if (File.Exists(userConfig)) {
                return new UserConfigInfo(userConfig);
            }

            string[] subDirs = Directory.Exists(parentDirPath) ? Directory.GetDirectories(parentDirPath) : new string[0];

            if (subDirs.Length == 0) {
                return null;
            }

            System.DateTime latestDateTime = new System.DateTime(2000, 1, 1);
            Version latestVersion = new Version(0, 0, 0, 0);

            foreach (string dir in subDirs) {
                var dirInfo = new DirectoryInfo(dir);

                //we are in LocalAppData directory, skip the directory that doesn't belong to SP
                if (parentDirPath == localAppDataPath && (!dirInfo.Name.StartsWith(assemblyName) || dir == appVersionsDirPath)) {
                    continue;
                }

                var currentDirVersion = latestVersion;

                //we are in the directory of the app, we need to skip directories that we can't parse as version or that has the version greater than the current 
                if (parentDirPath != localAppDataPath && char.IsDigit(dirInfo.Name[0])) {
                    try {
                        currentDirVersion = new Version(dirInfo.Name);
                    }
                    catch {
                        continue;
                    }

                    if (currentDirVersion >= assemblyVersion || currentDirVersion < latestVersion) {
                        continue;
                    }
                }

                var curUserConfig = FindUserConfigFile(dir);

                if (curUserConfig != null) { //the version of the last update was not saved anywhere so we have to read version from the directory name
                    if (curUserConfig.Version == DefaultVersion) {
                        curUserConfig.Version = currentDirVersion;
                    }

                    if (curUserConfig.Version > latestVersion
                        || (curUserConfig.Version == latestVersion && curUserConfig.LastWriteTime > latestDateTime)) {
                        latestUserConfig = curUserConfig;
                        latestDateTime = latestUserConfig.LastWriteTime;
                        latestVersion = curUserConfig.Version;
                    }
                }
            }

            return latestUserConfig;
        }

        private class UserConfigInfo {
            public readonly string Path;
            public Version Version;
            public System.DateTime LastWriteTime = new System.DateTime(2000, 1, 1);

            public UserConfigInfo(string path) {
                Path = path;
                Version = DefaultVersion;

                if (Path != null) {
                    var file = new FileInfo(Path);

                    LastWriteTime = file.LastWriteTimeUtc;
                }
            }
        }

        public static AppSettings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RemoveCertificates {
            get {
                return ((bool)(this["RemoveCertificates"]));
            }
            set {
                this["RemoveCertificates"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public byte MinPinLength {
            get {
                return ((byte)(this["MinPinLength"]));
            }
            set {
                this["MinPinLength"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public byte MinSoPinLength {
            get {
                return ((byte)(this["MinSoPinLength"]));
            }
            set {
                this["MinSoPinLength"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PinMustContainsDigits {
            get {
                return ((bool)(this["PinMustContainsDigits"]));
            }
            set {
                this["PinMustContainsDigits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool PinMustContainsLowercaseLetters {
            get {
                return ((bool)(this["PinMustContainsLowercaseLetters"]));
            }
            set {
                this["PinMustContainsLowercaseLetters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PinMustContainsCapitalLetters {
            get {
                return ((bool)(this["PinMustContainsCapitalLetters"]));
            }
            set {
                this["PinMustContainsCapitalLetters"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PinMustContainsNonAlphaNumeric {
            get {
                return ((bool)(this["PinMustContainsNonAlphaNumeric"]));
            }
            set {
                this["PinMustContainsNonAlphaNumeric"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AlertAboutExpiringCertificates {
            get {
                return ((bool)(this["AlertAboutExpiringCertificates"]));
            }
            set {
                this["AlertAboutExpiringCertificates"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsUpgradedFromPrevious {
            get {
                return ((bool)(this["IsUpgradedFromPrevious"]));
            }
            set {
                this["IsUpgradedFromPrevious"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckUpdates {
            get {
                return ((bool)(this["CheckUpdates"]));
            }
            set {
                this["CheckUpdates"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public string LastVersionForUpdate {
            get {
                return ((string)(this["LastVersionForUpdate"]));
            }
            set {
                this["LastVersionForUpdate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://update.vendor.example/dradalor/manifest.xml")]
        public string UpdateManifestUrl {
            get {
                return ((string)(this["UpdateManifestUrl"]));
            }
            set {
                this["UpdateManifestUrl"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public StringCollection IgnoredCertNotifies {
            get {
                return ((StringCollection)(this["IgnoredCertNotifies"]));
            }
            set {
                this["IgnoredCertNotifies"] = value;
            }
        }
    }
}
