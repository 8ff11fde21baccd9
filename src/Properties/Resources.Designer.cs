namespace DradaLor.Properties
{
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DradaLor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AdCertificateIssuing_SpecifyCertTemplate {
            get {
                return ResourceManager.GetString("AdCertificateIssuing_SpecifyCertTemplate", resourceCulture);
            }
        }
        
        internal static string AdCertificateIssuingErrorMessage {
            get {
                return ResourceManager.GetString("AdCertificateIssuingErrorMessage", resourceCulture);
            }
        }
        
        internal static string AdCertificateIssuingInitializationMessage {
            get {
                return ResourceManager.GetString("AdCertificateIssuingInitializationMessage", resourceCulture);
            }
        }
        
        internal static string AesKeyGen {
            get {
                return ResourceManager.GetString("AesKeyGen", resourceCulture);
            }
        }
        
        internal static string AnotherUserLoggedInMessage {
            get {
                return ResourceManager.GetString("AnotherUserLoggedInMessage", resourceCulture);
            }
        }
        
        internal static string ApplicationAlreadyRunningMessage {
            get {
                return ResourceManager.GetString("ApplicationAlreadyRunningMessage", resourceCulture);
            }
        }
        
        internal static string AreYouSure {
            get {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }
        
        internal static string AttributeValueInvalidMessage {
            get {
                return ResourceManager.GetString("AttributeValueInvalidMessage", resourceCulture);
            }
        }
        
        internal static string Bits {
            get {
                return ResourceManager.GetString("Bits", resourceCulture);
            }
        }
        
        internal static string BusyMessage {
            get {
                return ResourceManager.GetString("BusyMessage", resourceCulture);
            }
        }
        
        internal static string CaNonAvailable {
            get {
                return ResourceManager.GetString("CaNonAvailable", resourceCulture);
            }
        }
        
        internal static string Category_Common {
            get {
                return ResourceManager.GetString("Category_Common", resourceCulture);
            }
        }
        
        internal static string Category_Extended {
            get {
                return ResourceManager.GetString("Category_Extended", resourceCulture);
            }
        }
        
        internal static string Certificate {
            get {
                return ResourceManager.GetString("Certificate", resourceCulture);
            }
        }
        
        internal static string Certificate_IdentificationKind {
            get {
                return ResourceManager.GetString("Certificate_IdentificationKind", resourceCulture);
            }
        }
        
        internal static string Certificate_Inn {
            get {
                return ResourceManager.GetString("Certificate_Inn", resourceCulture);
            }
        }
        
        internal static string Certificate_InnLE {
            get {
                return ResourceManager.GetString("Certificate_InnLE", resourceCulture);
            }
        }
        
        internal static string Certificate_Issuer {
            get {
                return ResourceManager.GetString("Certificate_Issuer", resourceCulture);
            }
        }
        
        internal static string Certificate_NotAfter {
            get {
                return ResourceManager.GetString("Certificate_NotAfter", resourceCulture);
            }
        }
        
        internal static string Certificate_NotBefore {
            get {
                return ResourceManager.GetString("Certificate_NotBefore", resourceCulture);
            }
        }
        
        internal static string Certificate_Ogrnip {
            get {
                return ResourceManager.GetString("Certificate_Ogrnip", resourceCulture);
            }
        }
        
        internal static string Certificate_Owner {
            get {
                return ResourceManager.GetString("Certificate_Owner", resourceCulture);
            }
        }
        
        internal static string Certificate_PublicKey {
            get {
                return ResourceManager.GetString("Certificate_PublicKey", resourceCulture);
            }
        }
        
        internal static string Certificate_PublicKeyNotSupported {
            get {
                return ResourceManager.GetString("Certificate_PublicKeyNotSupported", resourceCulture);
            }
        }
        
        internal static string Certificate_PublicKeyType {
            get {
                return ResourceManager.GetString("Certificate_PublicKeyType", resourceCulture);
            }
        }
        
        internal static string Certificate_SerialNumber {
            get {
                return ResourceManager.GetString("Certificate_SerialNumber", resourceCulture);
            }
        }
        
        internal static string Certificate_SignatureAlgorithm {
            get {
                return ResourceManager.GetString("Certificate_SignatureAlgorithm", resourceCulture);
            }
        }
        
        internal static string Certificate_Snils {
            get {
                return ResourceManager.GetString("Certificate_Snils", resourceCulture);
            }
        }
        
        internal static string Certificate_Subject {
            get {
                return ResourceManager.GetString("Certificate_Subject", resourceCulture);
            }
        }
        
        internal static string Certificate_Thumbprint {
            get {
                return ResourceManager.GetString("Certificate_Thumbprint", resourceCulture);
            }
        }
        
        internal static string Certificate_Version {
            get {
                return ResourceManager.GetString("Certificate_Version", resourceCulture);
            }
        }
        
        internal static string CertificateInContainerMessage {
            get {
                return ResourceManager.GetString("CertificateInContainerMessage", resourceCulture);
            }
        }
        
        internal static string CertificateRequestForm_EGAIS {
            get {
                return ResourceManager.GetString("CertificateRequestForm_EGAIS", resourceCulture);
            }
        }
        
        internal static string CertificateRequestForm_Fio {
            get {
                return ResourceManager.GetString("CertificateRequestForm_Fio", resourceCulture);
            }
        }
        
        internal static string CertificateRequestForm_Name {
            get {
                return ResourceManager.GetString("CertificateRequestForm_Name", resourceCulture);
            }
        }
        
        internal static string CertificateRequestForm_PakZags {
            get {
                return ResourceManager.GetString("CertificateRequestForm_PakZags", resourceCulture);
            }
        }
        
        internal static string ChangePinForm_pinLengthIncorrect {
            get {
                return ResourceManager.GetString("ChangePinForm_pinLengthIncorrect", resourceCulture);
            }
        }
        
        internal static string ChangePinForm_pinMustBeUnique {
            get {
                return ResourceManager.GetString("ChangePinForm_pinMustBeUnique", resourceCulture);
            }
        }
        
        internal static string ChooseCertificateStorageForm_PersonalStorage {
            get {
                return ResourceManager.GetString("ChooseCertificateStorageForm_PersonalStorage", resourceCulture);
            }
        }
        
        internal static string ChooseCertificateStorageForm_TrustedStorage {
            get {
                return ResourceManager.GetString("ChooseCertificateStorageForm_TrustedStorage", resourceCulture);
            }
        }
        
        internal static string ChooseCertificateStorageForm_TrustedStorageDesc {
            get {
                return ResourceManager.GetString("ChooseCertificateStorageForm_TrustedStorageDesc", resourceCulture);
            }
        }
        
        internal static string ClearTokenAlertMessage {
            get {
                return ResourceManager.GetString("ClearTokenAlertMessage", resourceCulture);
            }
        }
        
        internal static string ClearTokenIfCryptoProAlertMessage {
            get {
                return ResourceManager.GetString("ClearTokenIfCryptoProAlertMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap collapsed {
            get {
                object obj = ResourceManager.GetObject("collapsed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string countries {
            get {
                return ResourceManager.GetString("countries", resourceCulture);
            }
        }
        
        internal static string DataInvalidMessage {
            get {
                return ResourceManager.GetString("DataInvalidMessage", resourceCulture);
            }
        }
        
        internal static string Des {
            get {
                return ResourceManager.GetString("Des", resourceCulture);
            }
        }
        
        internal static string Des2 {
            get {
                return ResourceManager.GetString("Des2", resourceCulture);
            }
        }
        
        internal static string Des3 {
            get {
                return ResourceManager.GetString("Des3", resourceCulture);
            }
        }
        
        internal static string DeviceRemovedMessage {
            get {
                return ResourceManager.GetString("DeviceRemovedMessage", resourceCulture);
            }
        }
        
        internal static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        internal static string Error_CrlFilesNotFound {
            get {
                return ResourceManager.GetString("Error_CrlFilesNotFound", resourceCulture);
            }
        }
        
        internal static string Error_Pkcs7DataRead {
            get {
                return ResourceManager.GetString("Error_Pkcs7DataRead", resourceCulture);
            }
        }
        
        internal static string Error_Pkcs7InvalidDataLength {
            get {
                return ResourceManager.GetString("Error_Pkcs7InvalidDataLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap dorsario_icon {
            get {
                object obj = ResourceManager.GetObject("dorsario_icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap dorsario_icon_big {
            get {
                object obj = ResourceManager.GetObject("dorsario_icon_big", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DorsarioTokenUsb {
            get {
                return ResourceManager.GetString("DorsarioTokenUsb", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificates_AfterDays {
            get {
                return ResourceManager.GetString("ExpiringCertificates_AfterDays", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificates_DontRemind {
            get {
                return ResourceManager.GetString("ExpiringCertificates_DontRemind", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificates_Reissue {
            get {
                return ResourceManager.GetString("ExpiringCertificates_Reissue", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificates_Remind {
            get {
                return ResourceManager.GetString("ExpiringCertificates_Remind", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificates_Today {
            get {
                return ResourceManager.GetString("ExpiringCertificates_Today", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificates_Tomorrow {
            get {
                return ResourceManager.GetString("ExpiringCertificates_Tomorrow", resourceCulture);
            }
        }
        
        internal static string ExpiringCertificatesMessage {
            get {
                return ResourceManager.GetString("ExpiringCertificatesMessage", resourceCulture);
            }
        }
        
        internal static string ExpiringMessage {
            get {
                return ResourceManager.GetString("ExpiringMessage", resourceCulture);
            }
        }
        
        internal static string FileCreatedTime {
            get {
                return ResourceManager.GetString("FileCreatedTime", resourceCulture);
            }
        }
        
        internal static string FileModifiedTime {
            get {
                return ResourceManager.GetString("FileModifiedTime", resourceCulture);
            }
        }
        
        internal static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        internal static string FilePasswordIncorrectMessage {
            get {
                return ResourceManager.GetString("FilePasswordIncorrectMessage", resourceCulture);
            }
        }
        
        internal static string FilePath {
            get {
                return ResourceManager.GetString("FilePath", resourceCulture);
            }
        }
        
        internal static string FileSize {
            get {
                return ResourceManager.GetString("FileSize", resourceCulture);
            }
        }
        
        internal static string FileToBeSigned {
            get {
                return ResourceManager.GetString("FileToBeSigned", resourceCulture);
            }
        }
        
        internal static string FreePrivateMemory {
            get {
                return ResourceManager.GetString("FreePrivateMemory", resourceCulture);
            }
        }
        
        internal static string FreePublicMemory {
            get {
                return ResourceManager.GetString("FreePublicMemory", resourceCulture);
            }
        }
        
        internal static string FunctionFailedMessage {
            get {
                return ResourceManager.GetString("FunctionFailedMessage", resourceCulture);
            }
        }
        
        internal static string FunctionNotSupportedMessage {
            get {
                return ResourceManager.GetString("FunctionNotSupportedMessage", resourceCulture);
            }
        }
        
        internal static string GeneralErrorMessage {
            get {
                return ResourceManager.GetString("GeneralErrorMessage", resourceCulture);
            }
        }
        
        internal static string GenerateOrStoreKeyForm_keyTooShort {
            get {
                return ResourceManager.GetString("GenerateOrStoreKeyForm_keyTooShort", resourceCulture);
            }
        }
        
        internal static string GenerateOrStoreKeyForm_wrongKey {
            get {
                return ResourceManager.GetString("GenerateOrStoreKeyForm_wrongKey", resourceCulture);
            }
        }
        
        internal static string Gost {
            get {
                return ResourceManager.GetString("Gost", resourceCulture);
            }
        }
        
        internal static string Gost28147 {
            get {
                return ResourceManager.GetString("Gost28147", resourceCulture);
            }
        }
        
        internal static string Gost28147KeyGen {
            get {
                return ResourceManager.GetString("Gost28147KeyGen", resourceCulture);
            }
        }
        
        internal static string Gost3410 {
            get {
                return ResourceManager.GetString("Gost3410", resourceCulture);
            }
        }
        
        internal static string Gost3410_12_KeyGen {
            get {
                return ResourceManager.GetString("Gost3410_12_KeyGen", resourceCulture);
            }
        }
        
        internal static string Gost3410_2001 {
            get {
                return ResourceManager.GetString("Gost3410_2001", resourceCulture);
            }
        }
        
        internal static string Gost3410_2001_KeyGen {
            get {
                return ResourceManager.GetString("Gost3410_2001_KeyGen", resourceCulture);
            }
        }
        
        internal static string Gost3410_2012_256 {
            get {
                return ResourceManager.GetString("Gost3410_2012_256", resourceCulture);
            }
        }
        
        internal static string Gost3410_2012_512 {
            get {
                return ResourceManager.GetString("Gost3410_2012_512", resourceCulture);
            }
        }
        
        internal static string Gost3410_94 {
            get {
                return ResourceManager.GetString("Gost3410_94", resourceCulture);
            }
        }
        
        internal static string Gost3410KeyGen {
            get {
                return ResourceManager.GetString("Gost3410KeyGen", resourceCulture);
            }
        }
        
        internal static string GostHash3411_2012 {
            get {
                return ResourceManager.GetString("GostHash3411_2012", resourceCulture);
            }
        }
        
        internal static string GostHash3411_94 {
            get {
                return ResourceManager.GetString("GostHash3411_94", resourceCulture);
            }
        }
        
        internal static string GostKeyPair {
            get {
                return ResourceManager.GetString("GostKeyPair", resourceCulture);
            }
        }
        
        internal static string GostKeyPair2012 {
            get {
                return ResourceManager.GetString("GostKeyPair2012", resourceCulture);
            }
        }
        
        internal static string GostParameters {
            get {
                return ResourceManager.GetString("GostParameters", resourceCulture);
            }
        }
        
        internal static string GostPrivateKey {
            get {
                return ResourceManager.GetString("GostPrivateKey", resourceCulture);
            }
        }
        
        internal static string GostPrivateKey2012 {
            get {
                return ResourceManager.GetString("GostPrivateKey2012", resourceCulture);
            }
        }
        
        internal static string GostPublicKey {
            get {
                return ResourceManager.GetString("GostPublicKey", resourceCulture);
            }
        }
        
        internal static string GostPublicKey2012 {
            get {
                return ResourceManager.GetString("GostPublicKey2012", resourceCulture);
            }
        }
        
        internal static string GostSign3411_3410_2001 {
            get {
                return ResourceManager.GetString("GostSign3411_3410_2001", resourceCulture);
            }
        }
        
        internal static string GostSign3411_3410_2012_256 {
            get {
                return ResourceManager.GetString("GostSign3411_3410_2012_256", resourceCulture);
            }
        }
        
        internal static string GostSign3411_3410_2012_512 {
            get {
                return ResourceManager.GetString("GostSign3411_3410_2012_512", resourceCulture);
            }
        }
        
        internal static string GostSign3411_3410_94 {
            get {
                return ResourceManager.GetString("GostSign3411_3410_94", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap green {
            get {
                object obj = ResourceManager.GetObject("green", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Icon hasNotifyIcon {
            get {
                object obj = ResourceManager.GetObject("hasNotifyIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap Header {
            get {
                object obj = ResourceManager.GetObject("Header", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string HistoryEvent_AdminAccessViolation {
            get {
                return ResourceManager.GetString("HistoryEvent_AdminAccessViolation", resourceCulture);
            }
        }
        
        internal static string HistoryEvent_AdminPinChanged {
            get {
                return ResourceManager.GetString("HistoryEvent_AdminPinChanged", resourceCulture);
            }
        }
        
        internal static string HistoryEvent_InitialPersonalization {
            get {
                return ResourceManager.GetString("HistoryEvent_InitialPersonalization", resourceCulture);
            }
        }
        
        internal static string HistoryEvent_TokenInitialization {
            get {
                return ResourceManager.GetString("HistoryEvent_TokenInitialization", resourceCulture);
            }
        }
        
        internal static string HistoryEvent_Unknown {
            get {
                return ResourceManager.GetString("HistoryEvent_Unknown", resourceCulture);
            }
        }
        
        internal static string HistoryEvent_UserAccessViolation {
            get {
                return ResourceManager.GetString("HistoryEvent_UserAccessViolation", resourceCulture);
            }
        }
        
        internal static string HistoryEvent_UserPinChanged {
            get {
                return ResourceManager.GetString("HistoryEvent_UserPinChanged", resourceCulture);
            }
        }
        
        internal static string HostMemoryMessage {
            get {
                return ResourceManager.GetString("HostMemoryMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap InfoTooltip_16x {
            get {
                object obj = ResourceManager.GetObject("InfoTooltip_16x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string InitTokenAlertMessage {
            get {
                return ResourceManager.GetString("InitTokenAlertMessage", resourceCulture);
            }
        }
        
        internal static string InitTokenIfCryptoProAlertMessage {
            get {
                return ResourceManager.GetString("InitTokenIfCryptoProAlertMessage", resourceCulture);
            }
        }
        
        internal static string InvalidSignatureMessage {
            get {
                return ResourceManager.GetString("InvalidSignatureMessage", resourceCulture);
            }
        }
        
        internal static string IsbcFolderName {
            get {
                return ResourceManager.GetString("IsbcFolderName", resourceCulture);
            }
        }
        
        internal static string Key_AlwaysSensitive {
            get {
                return ResourceManager.GetString("Key_AlwaysSensitive", resourceCulture);
            }
        }
        
        internal static string Key_Decrypt {
            get {
                return ResourceManager.GetString("Key_Decrypt", resourceCulture);
            }
        }
        
        internal static string Key_Derive {
            get {
                return ResourceManager.GetString("Key_Derive", resourceCulture);
            }
        }
        
        internal static string Key_Encrypt {
            get {
                return ResourceManager.GetString("Key_Encrypt", resourceCulture);
            }
        }
        
        internal static string Key_EndDate {
            get {
                return ResourceManager.GetString("Key_EndDate", resourceCulture);
            }
        }
        
        internal static string Key_Extractable {
            get {
                return ResourceManager.GetString("Key_Extractable", resourceCulture);
            }
        }
        
        internal static string Key_Id {
            get {
                return ResourceManager.GetString("Key_Id", resourceCulture);
            }
        }
        
        internal static string Key_KeySize {
            get {
                return ResourceManager.GetString("Key_KeySize", resourceCulture);
            }
        }
        
        internal static string Key_KeyType {
            get {
                return ResourceManager.GetString("Key_KeyType", resourceCulture);
            }
        }
        
        internal static string Key_Label {
            get {
                return ResourceManager.GetString("Key_Label", resourceCulture);
            }
        }
        
        internal static string Key_Local {
            get {
                return ResourceManager.GetString("Key_Local", resourceCulture);
            }
        }
        
        internal static string Key_Modifiable {
            get {
                return ResourceManager.GetString("Key_Modifiable", resourceCulture);
            }
        }
        
        internal static string Key_Modulus {
            get {
                return ResourceManager.GetString("Key_Modulus", resourceCulture);
            }
        }
        
        internal static string Key_NeverExtractable {
            get {
                return ResourceManager.GetString("Key_NeverExtractable", resourceCulture);
            }
        }
        
        internal static string Key_Private {
            get {
                return ResourceManager.GetString("Key_Private", resourceCulture);
            }
        }
        
        internal static string Key_PublicExponent {
            get {
                return ResourceManager.GetString("Key_PublicExponent", resourceCulture);
            }
        }
        
        internal static string Key_Sensitive {
            get {
                return ResourceManager.GetString("Key_Sensitive", resourceCulture);
            }
        }
        
        internal static string Key_Sign {
            get {
                return ResourceManager.GetString("Key_Sign", resourceCulture);
            }
        }
        
        internal static string Key_StartDate {
            get {
                return ResourceManager.GetString("Key_StartDate", resourceCulture);
            }
        }
        
        internal static string Key_Token {
            get {
                return ResourceManager.GetString("Key_Token", resourceCulture);
            }
        }
        
        internal static string Key_Trusted {
            get {
                return ResourceManager.GetString("Key_Trusted", resourceCulture);
            }
        }
        
        internal static string Key_UnWrap {
            get {
                return ResourceManager.GetString("Key_UnWrap", resourceCulture);
            }
        }
        
        internal static string Key_Verify {
            get {
                return ResourceManager.GetString("Key_Verify", resourceCulture);
            }
        }
        
        internal static string Key_Wrap {
            get {
                return ResourceManager.GetString("Key_Wrap", resourceCulture);
            }
        }
        
        internal static string Key_WrapWithTrusted {
            get {
                return ResourceManager.GetString("Key_WrapWithTrusted", resourceCulture);
            }
        }
        
        internal static string KeyName_ECDSA {
            get {
                return ResourceManager.GetString("KeyName_ECDSA", resourceCulture);
            }
        }
        
        internal static string KeyName_KeyPair_ECDSA {
            get {
                return ResourceManager.GetString("KeyName_KeyPair_ECDSA", resourceCulture);
            }
        }
        
        internal static string KeyName_PrivateKeyEcDsa {
            get {
                return ResourceManager.GetString("KeyName_PrivateKeyEcDsa", resourceCulture);
            }
        }
        
        internal static string KeyName_PublicKeyEcDsa {
            get {
                return ResourceManager.GetString("KeyName_PublicKeyEcDsa", resourceCulture);
            }
        }
        
        internal static string Kilobyte_Short {
            get {
                return ResourceManager.GetString("Kilobyte_Short", resourceCulture);
            }
        }
        
        internal static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }
        
        internal static string list_accredited_ca {
            get {
                return ResourceManager.GetString("list_accredited_ca", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap locked {
            get {
                object obj = ResourceManager.GetObject("locked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MaxPinLen {
            get {
                return ResourceManager.GetString("MaxPinLen", resourceCulture);
            }
        }
        
        internal static string MaxSessionCount {
            get {
                return ResourceManager.GetString("MaxSessionCount", resourceCulture);
            }
        }
        
        internal static string MemorySize {
            get {
                return ResourceManager.GetString("MemorySize", resourceCulture);
            }
        }
        
        internal static string MinPinLen {
            get {
                return ResourceManager.GetString("MinPinLen", resourceCulture);
            }
        }
        
        internal static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        internal static string ModulusBits {
            get {
                return ResourceManager.GetString("ModulusBits", resourceCulture);
            }
        }
        
        internal static string NeedChangeTokenMarkupMessage {
            get {
                return ResourceManager.GetString("NeedChangeTokenMarkupMessage", resourceCulture);
            }
        }
        
        internal static string NewPinMismatch {
            get {
                return ResourceManager.GetString("NewPinMismatch", resourceCulture);
            }
        }
        
        internal static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        internal static string NoCard {
            get {
                return ResourceManager.GetString("NoCard", resourceCulture);
            }
        }
        
        internal static string NotAnEnrollmentAgentMessage {
            get {
                return ResourceManager.GetString("NotAnEnrollmentAgentMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap notifyButton1 {
            get {
                object obj = ResourceManager.GetObject("notifyButton1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap notifyButton2 {
            get {
                object obj = ResourceManager.GetObject("notifyButton2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap notifyButton3 {
            get {
                object obj = ResourceManager.GetObject("notifyButton3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap notifyClose {
            get {
                object obj = ResourceManager.GetObject("notifyClose", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Icon, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Icon notifyIcon {
            get {
                object obj = ResourceManager.GetObject("notifyIcon", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string OsNotSupportedMessage {
            get {
                return ResourceManager.GetString("OsNotSupportedMessage", resourceCulture);
            }
        }
        
        internal static string PasswordGenerator_OverwritePin {
            get {
                return ResourceManager.GetString("PasswordGenerator_OverwritePin", resourceCulture);
            }
        }
        
        internal static string PinExpiredMessage {
            get {
                return ResourceManager.GetString("PinExpiredMessage", resourceCulture);
            }
        }
        
        internal static string PinExpiringInOneDayWarningMessage {
            get {
                return ResourceManager.GetString("PinExpiringInOneDayWarningMessage", resourceCulture);
            }
        }
        
        internal static string PinExpiringWarningMessage {
            get {
                return ResourceManager.GetString("PinExpiringWarningMessage", resourceCulture);
            }
        }
        
        internal static string PinForm_LoginAsSo {
            get {
                return ResourceManager.GetString("PinForm_LoginAsSo", resourceCulture);
            }
        }
        
        internal static string PinForm_LoginAsUser {
            get {
                return ResourceManager.GetString("PinForm_LoginAsUser", resourceCulture);
            }
        }
        
        internal static string PinIncorrectMessage {
            get {
                return ResourceManager.GetString("PinIncorrectMessage", resourceCulture);
            }
        }
        
        internal static string PinLockedMessage {
            get {
                return ResourceManager.GetString("PinLockedMessage", resourceCulture);
            }
        }
        
        internal static string PinTryCount {
            get {
                return ResourceManager.GetString("PinTryCount", resourceCulture);
            }
        }
        
        internal static string PKSC11InitializationErrorMessage {
            get {
                return ResourceManager.GetString("PKSC11InitializationErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap preloader_dorsario {
            get {
                object obj = ResourceManager.GetObject("preloader_dorsario", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap preloader_dorsario_moving_circles {
            get {
                object obj = ResourceManager.GetObject("preloader_dorsario_moving_circles", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap preloader_stripes {
            get {
                object obj = ResourceManager.GetObject("preloader_stripes", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PrivateKey_AlwaysAuthenticate {
            get {
                return ResourceManager.GetString("PrivateKey_AlwaysAuthenticate", resourceCulture);
            }
        }
        
        internal static string PrivateKey_Coefficient {
            get {
                return ResourceManager.GetString("PrivateKey_Coefficient", resourceCulture);
            }
        }
        
        internal static string PrivateKey_Exponent1 {
            get {
                return ResourceManager.GetString("PrivateKey_Exponent1", resourceCulture);
            }
        }
        
        internal static string PrivateKey_Exponent2 {
            get {
                return ResourceManager.GetString("PrivateKey_Exponent2", resourceCulture);
            }
        }
        
        internal static string PrivateKey_Prime1 {
            get {
                return ResourceManager.GetString("PrivateKey_Prime1", resourceCulture);
            }
        }
        
        internal static string PrivateKey_Prime2 {
            get {
                return ResourceManager.GetString("PrivateKey_Prime2", resourceCulture);
            }
        }
        
        internal static string PrivateKey_PrivateExponent {
            get {
                return ResourceManager.GetString("PrivateKey_PrivateExponent", resourceCulture);
            }
        }
        
        internal static string PrivateKey_SignRecover {
            get {
                return ResourceManager.GetString("PrivateKey_SignRecover", resourceCulture);
            }
        }
        
        internal static string PublicKey_VerifyRecover {
            get {
                return ResourceManager.GetString("PublicKey_VerifyRecover", resourceCulture);
            }
        }
        
        internal static string regions {
            get {
                return ResourceManager.GetString("regions", resourceCulture);
            }
        }
        
        internal static string Rsa {
            get {
                return ResourceManager.GetString("Rsa", resourceCulture);
            }
        }
        
        internal static string RsaKeyPair {
            get {
                return ResourceManager.GetString("RsaKeyPair", resourceCulture);
            }
        }
        
        internal static string RsaPrivateKey {
            get {
                return ResourceManager.GetString("RsaPrivateKey", resourceCulture);
            }
        }
        
        internal static string RsaPublicKey {
            get {
                return ResourceManager.GetString("RsaPublicKey", resourceCulture);
            }
        }
        
        internal static string SecretKey {
            get {
                return ResourceManager.GetString("SecretKey", resourceCulture);
            }
        }
        
        internal static string SecretKey_CheckValue {
            get {
                return ResourceManager.GetString("SecretKey_CheckValue", resourceCulture);
            }
        }
        
        internal static string SecretKey_Value {
            get {
                return ResourceManager.GetString("SecretKey_Value", resourceCulture);
            }
        }
        
        internal static string SelectFileMessage {
            get {
                return ResourceManager.GetString("SelectFileMessage", resourceCulture);
            }
        }
        
        internal static string SelectSignatureFileMessage {
            get {
                return ResourceManager.GetString("SelectSignatureFileMessage", resourceCulture);
            }
        }
        
        internal static string SessionCount {
            get {
                return ResourceManager.GetString("SessionCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap settings_click {
            get {
                object obj = ResourceManager.GetObject("settings_click", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap settings_hover {
            get {
                object obj = ResourceManager.GetObject("settings_hover", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap settings_normal {
            get {
                object obj = ResourceManager.GetObject("settings_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Settings_SetPinOption {
            get {
                return ResourceManager.GetString("Settings_SetPinOption", resourceCulture);
            }
        }
        
        internal static string SetUpDomainMessage {
            get {
                return ResourceManager.GetString("SetUpDomainMessage", resourceCulture);
            }
        }
        
        internal static string SignForm_Certificate {
            get {
                return ResourceManager.GetString("SignForm_Certificate", resourceCulture);
            }
        }
        
        internal static string SignForm_FileHash {
            get {
                return ResourceManager.GetString("SignForm_FileHash", resourceCulture);
            }
        }
        
        internal static string SignForm_FileToSign {
            get {
                return ResourceManager.GetString("SignForm_FileToSign", resourceCulture);
            }
        }
        
        internal static string Slot {
            get {
                return ResourceManager.GetString("Slot", resourceCulture);
            }
        }
        
        internal static string SlotDescription {
            get {
                return ResourceManager.GetString("SlotDescription", resourceCulture);
            }
        }
        
        internal static string SlotID {
            get {
                return ResourceManager.GetString("SlotID", resourceCulture);
            }
        }
        
        internal static string SmartCardServiceErrorMessage {
            get {
                return ResourceManager.GetString("SmartCardServiceErrorMessage", resourceCulture);
            }
        }
        
        internal static string SoPinLockedMessage {
            get {
                return ResourceManager.GetString("SoPinLockedMessage", resourceCulture);
            }
        }
        
        internal static string SoPinTryCount {
            get {
                return ResourceManager.GetString("SoPinTryCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Byte[].
        /// </summary>
        internal static byte[] Stem_Regular {
            get {
                object obj = ResourceManager.GetObject("Stem_Regular", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap title {
            get {
                object obj = ResourceManager.GetObject("title", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Token {
            get {
                return ResourceManager.GetString("Token", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap token_800 {
            get {
                object obj = ResourceManager.GetObject("token_800", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string TokenErrorMessage {
            get {
                return ResourceManager.GetString("TokenErrorMessage", resourceCulture);
            }
        }
        
        internal static string TokenFirmwareVersion {
            get {
                return ResourceManager.GetString("TokenFirmwareVersion", resourceCulture);
            }
        }
        
        internal static string TokenHardwareVersion {
            get {
                return ResourceManager.GetString("TokenHardwareVersion", resourceCulture);
            }
        }
        
        internal static string TokenID {
            get {
                return ResourceManager.GetString("TokenID", resourceCulture);
            }
        }
        
        internal static string TokenManufacturerID {
            get {
                return ResourceManager.GetString("TokenManufacturerID", resourceCulture);
            }
        }
        
        internal static string TokenMarkupVersion {
            get {
                return ResourceManager.GetString("TokenMarkupVersion", resourceCulture);
            }
        }
        
        internal static string TokenMemoryMessage {
            get {
                return ResourceManager.GetString("TokenMemoryMessage", resourceCulture);
            }
        }
        
        internal static string TokenNoHistoryMessage {
            get {
                return ResourceManager.GetString("TokenNoHistoryMessage", resourceCulture);
            }
        }
        
        internal static string TokenNotPresentMessage {
            get {
                return ResourceManager.GetString("TokenNotPresentMessage", resourceCulture);
            }
        }
        
        internal static string TokenNotSupportedMessage {
            get {
                return ResourceManager.GetString("TokenNotSupportedMessage", resourceCulture);
            }
        }
        
        internal static string TokenProfileName {
            get {
                return ResourceManager.GetString("TokenProfileName", resourceCulture);
            }
        }
        
        internal static string TokenSerialNumber {
            get {
                return ResourceManager.GetString("TokenSerialNumber", resourceCulture);
            }
        }
        
        internal static string TokenWriteProtectedMessage {
            get {
                return ResourceManager.GetString("TokenWriteProtectedMessage", resourceCulture);
            }
        }
        
        internal static string ToolsTabControl_CrlFormatInfo {
            get {
                return ResourceManager.GetString("ToolsTabControl_CrlFormatInfo", resourceCulture);
            }
        }
        
        internal static string ToolsTabControl_SignCertExpired {
            get {
                return ResourceManager.GetString("ToolsTabControl_SignCertExpired", resourceCulture);
            }
        }
        
        internal static string ToolsTabControl_TrustedCertsInfo {
            get {
                return ResourceManager.GetString("ToolsTabControl_TrustedCertsInfo", resourceCulture);
            }
        }
        
        internal static string TotalPrivateMemory {
            get {
                return ResourceManager.GetString("TotalPrivateMemory", resourceCulture);
            }
        }
        
        internal static string TotalPublicMemory {
            get {
                return ResourceManager.GetString("TotalPublicMemory", resourceCulture);
            }
        }
        
        internal static string UnauthorizedAccessMessage {
            get {
                return ResourceManager.GetString("UnauthorizedAccessMessage", resourceCulture);
            }
        }
        
        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        internal static string UnknownProfileName {
            get {
                return ResourceManager.GetString("UnknownProfileName", resourceCulture);
            }
        }
        
        internal static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap unlocked {
            get {
                object obj = ResourceManager.GetObject("unlocked", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string UnsupportedCertificateMessage {
            get {
                return ResourceManager.GetString("UnsupportedCertificateMessage", resourceCulture);
            }
        }
        
        internal static string Updating_AlsoFromSite {
            get {
                return ResourceManager.GetString("Updating_AlsoFromSite", resourceCulture);
            }
        }
        
        internal static string Updating_CheckingUpdateFailed {
            get {
                return ResourceManager.GetString("Updating_CheckingUpdateFailed", resourceCulture);
            }
        }
        
        internal static string Updating_DescriptionFormat {
            get {
                return ResourceManager.GetString("Updating_DescriptionFormat", resourceCulture);
            }
        }
        
        internal static string Updating_DescriptionRelease {
            get {
                return ResourceManager.GetString("Updating_DescriptionRelease", resourceCulture);
            }
        }
        
        internal static string Updating_DontAskCurrentVersion {
            get {
                return ResourceManager.GetString("Updating_DontAskCurrentVersion", resourceCulture);
            }
        }
        
        internal static string Updating_DownloadFailed {
            get {
                return ResourceManager.GetString("Updating_DownloadFailed", resourceCulture);
            }
        }
        
        internal static string Updating_Downloading {
            get {
                return ResourceManager.GetString("Updating_Downloading", resourceCulture);
            }
        }
        
        internal static string Updating_Hide {
            get {
                return ResourceManager.GetString("Updating_Hide", resourceCulture);
            }
        }
        
        internal static string Updating_ManualExecute {
            get {
                return ResourceManager.GetString("Updating_ManualExecute", resourceCulture);
            }
        }
        
        internal static string Updating_NotNow {
            get {
                return ResourceManager.GetString("Updating_NotNow", resourceCulture);
            }
        }
        
        internal static string Updating_Ready {
            get {
                return ResourceManager.GetString("Updating_Ready", resourceCulture);
            }
        }
        
        internal static string Updating_Retry {
            get {
                return ResourceManager.GetString("Updating_Retry", resourceCulture);
            }
        }
        
        internal static string Updating_Update {
            get {
                return ResourceManager.GetString("Updating_Update", resourceCulture);
            }
        }
        
        internal static string UserAlreadyLoggedInMessage {
            get {
                return ResourceManager.GetString("UserAlreadyLoggedInMessage", resourceCulture);
            }
        }
        
        internal static string UtmDirectoryNotFound {
            get {
                return ResourceManager.GetString("UtmDirectoryNotFound", resourceCulture);
            }
        }
        
        internal static string UtmNeedPrivileges {
            get {
                return ResourceManager.GetString("UtmNeedPrivileges", resourceCulture);
            }
        }
        
        internal static string UtmNotFound {
            get {
                return ResourceManager.GetString("UtmNotFound", resourceCulture);
            }
        }
        
        internal static string UtmNoToken {
            get {
                return ResourceManager.GetString("UtmNoToken", resourceCulture);
            }
        }
        
        internal static string UtmRestoreCompleted {
            get {
                return ResourceManager.GetString("UtmRestoreCompleted", resourceCulture);
            }
        }
        
        internal static string UtmRestoreError {
            get {
                return ResourceManager.GetString("UtmRestoreError", resourceCulture);
            }
        }
        
        internal static string UtmRestoreImpossible {
            get {
                return ResourceManager.GetString("UtmRestoreImpossible", resourceCulture);
            }
        }
        
        internal static string UtmSettingsNotFound {
            get {
                return ResourceManager.GetString("UtmSettingsNotFound", resourceCulture);
            }
        }
        
        internal static string UtmSetupCompleted {
            get {
                return ResourceManager.GetString("UtmSetupCompleted", resourceCulture);
            }
        }
        
        internal static string UtmSetupError {
            get {
                return ResourceManager.GetString("UtmSetupError", resourceCulture);
            }
        }
        
        internal static string Validating_Incorrect_email {
            get {
                return ResourceManager.GetString("Validating_Incorrect_email", resourceCulture);
            }
        }
        
        internal static string Validating_IncorrectCountryCode {
            get {
                return ResourceManager.GetString("Validating_IncorrectCountryCode", resourceCulture);
            }
        }
        
        internal static string Validating_MustBeLessEqual64 {
            get {
                return ResourceManager.GetString("Validating_MustBeLessEqual64", resourceCulture);
            }
        }
        
        internal static string Validating_MustBeNumeric {
            get {
                return ResourceManager.GetString("Validating_MustBeNumeric", resourceCulture);
            }
        }
        
        internal static string Validating_RequiredField {
            get {
                return ResourceManager.GetString("Validating_RequiredField", resourceCulture);
            }
        }
        
        internal static string Validating_WeakPassword {
            get {
                return ResourceManager.GetString("Validating_WeakPassword", resourceCulture);
            }
        }
        
        internal static string Validating_WrongFormat {
            get {
                return ResourceManager.GetString("Validating_WrongFormat", resourceCulture);
            }
        }
        
        internal static string ValidSignatureMessage {
            get {
                return ResourceManager.GetString("ValidSignatureMessage", resourceCulture);
            }
        }
        
        internal static string VerifySignatureForm_Signature {
            get {
                return ResourceManager.GetString("VerifySignatureForm_Signature", resourceCulture);
            }
        }
        
        internal static string VerifySignatureForm_Validity {
            get {
                return ResourceManager.GetString("VerifySignatureForm_Validity", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap white_square {
            get {
                object obj = ResourceManager.GetObject("white_square", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap, похожий на (Значок).
        /// </summary>
        internal static System.Drawing.Bitmap yellow {
            get {
                object obj = ResourceManager.GetObject("yellow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
