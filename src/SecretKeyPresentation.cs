namespace DradaLor
{
    /// <summary>
    /// Wraps a PKCS#11 secret key so a PropertyGrid can show its attributes; every property reads
    /// the token object on each access, so nothing is cached.
    /// </summary>
    public class SecretKeyPresentation
    {
        /// <summary>
        /// Uses the current culture for the month name, so the same date shows differently per
        /// locale, e.g. "05 March 2024 14:30:00".
        /// </summary>
        private const string DATE_TIME_FORMAT = "dd MMMM yyyy HH:mm:ss";

        #region Properties

        /// <summary>
        /// Hidden from the grid; the raw key object is only for code that needs the underlying
        /// attributes.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Net.Sf.Pkcs11.Objects.SecretKey Key { get; private set; }

        /// <summary>
        /// Hidden because it is a caption for lists, built from the localized word, the key type
        /// and the label.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string DisplayName
        {
            // Calls KeyType and Label, so it inherits their behaviour for unknown types and
            // missing labels.
            get { return string.Format("{0} {1} ({2})", Properties.Resources.SecretKey, KeyType, Label); }
        }

        /// <summary>
        /// Hidden; used where the label needs its localized caption, e.g. "Label: MyKey".
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string LabelWithCaption
        {
            get { return Properties.Resources.Label + ": " + Label; }
        }

        [LocalizedDisplayName("Key_Label")]
        [LocalizedCategory("Category_Common")]
        public string Label
        {
            get { return Key.Label.StringValue; }
        }

        [LocalizedDisplayName("Key_Id")]
        [LocalizedCategory("Category_Extended")]
        public string Id
        {
            get
            {
                // A key with no identifier shows an empty cell instead of passing null to the hex
                // conversion.
                if (Key.Id.Value == null)
                {
                    return string.Empty;
                }
                return Net.Sf.Pkcs11.Utils.ToHexString(Key.Id.Value);
            }
        }

        [LocalizedDisplayName("Key_KeyType")]
        [LocalizedCategory("Category_Common")]
        public string KeyType
        {
            get
            {
                // Only DES, DES2, DES3 and GOST 28147 get localized names.
                switch (Key.KeyType.KeyType)
                {
                    case Net.Sf.Pkcs11.Wrapper.CKK.DES: return Properties.Resources.Des;
                    case Net.Sf.Pkcs11.Wrapper.CKK.DES2: return Properties.Resources.Des2;
                    case Net.Sf.Pkcs11.Wrapper.CKK.DES3: return Properties.Resources.Des3;
                    case Net.Sf.Pkcs11.Wrapper.CKK.GOST28147: return Properties.Resources.Gost28147;
                    // Any other key type falls back to the enum name, so new types still show
                    // something readable.
                    default: return Key.KeyType.KeyType.ToString();
                }
            }
        }

        [LocalizedDisplayName("Key_StartDate")]
        [LocalizedCategory("Category_Common")]
        public string StartDate
        {
            // Reads the date value directly, so a key without a start date depends on what the
            // wrapper returns here.
            get { return Key.StartDate.Value.ToString(DATE_TIME_FORMAT); }
        }

        [LocalizedDisplayName("Key_EndDate")]
        [LocalizedCategory("Category_Common")]
        public string EndDate
        {
            get { return Key.EndDate.Value.ToString(DATE_TIME_FORMAT); }
        }

        [LocalizedDisplayName("SecretKey_CheckValue")]
        [LocalizedCategory("Category_Extended")]
        public string CheckValue
        {
            // A missing check value is shown as the hex of an empty array, so the grid never
            // receives null.
            get { return Net.Sf.Pkcs11.Utils.ToHexString(Key.CheckValue.Value ?? new byte[0]); }
        }

        [LocalizedDisplayName("SecretKey_Value")]
        [LocalizedCategory("Category_Common")]
        public string Value
        {
            // Sensitive or non-extractable keys usually do not release their value, so it is
            // treated as empty.
            get { return Net.Sf.Pkcs11.Utils.ToHexString(Key.Value.Value ?? new byte[0]); }
        }

        #region Attributes

        /// <summary>
        /// Determines whether the key is always sensitive.
        /// </summary>
        [LocalizedDisplayName("Key_AlwaysSensitive")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool AlwaysSensitive
        {
            get { return Key.AlwaysSensitive.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used to derive another key
        /// </summary>
        [LocalizedDisplayName("Key_Derive")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Derive
        {
            get { return Key.Derive.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used to decrypt
        /// </summary>
        [LocalizedDisplayName("Key_Decrypt")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Decrypt
        {
            get { return Key.Decrypt.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used to encrypt
        /// </summary>
        [LocalizedDisplayName("Key_Encrypt")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Encrypt
        {
            get { return Key.Encrypt.Value; }
        }

        /// <summary>
        /// Determines whether the key is extractable
        /// </summary>
        [LocalizedDisplayName("Key_Extractable")]
        [LocalizedCategory("Category_Common")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Extractable
        {
            get { return Key.Extractable.Value; }
        }

        /// <summary>
        /// Determines whether the key has never ever been extractable
        /// </summary>
        [LocalizedDisplayName("Key_NeverExtractable")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool NeverExtractable
        {
            get { return Key.NeverExtractable.Value; }
        }

        /// <summary>
        /// Determines whether the key has been generated locally
        /// </summary>
        [LocalizedDisplayName("Key_Local")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Local
        {
            get { return Key.Local.Value; }
        }

        /// <summary>
        /// Determines where the key is modifiable or read-only
        /// </summary>
        [LocalizedDisplayName("Key_Modifiable")]
        [LocalizedCategory("Category_Common")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Modifiable
        {
            get { return Key.Modifiable.Value; }
        }

        /// <summary>
        /// Determines whether the object private
        /// </summary>
        [LocalizedDisplayName("Key_Private")]
        [LocalizedCategory("Category_Common")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Private
        {
            get { return Key.Private.Value; }
        }

        /// <summary>
        /// If yes key cannot be placed in a onClearTransport message plainly
        /// </summary>
        [LocalizedDisplayName("Key_Sensitive")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Sensitive
        {
            get { return Key.Sensitive.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used for signatures
        /// </summary>
        [LocalizedDisplayName("Key_Sign")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Sign
        {
            get { return Key.Sign.Value; }
        }

        /// <summary>
        /// Determines whether the object stored on token
        /// </summary>
        [LocalizedDisplayName("Key_Token")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Token
        {
            get { return Key.Token.Value; }
        }

        /// <summary>
        /// Determines whether the key is trusted
        /// </summary>
        [LocalizedDisplayName("Key_Trusted")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Trusted
        {
            get { return Key.Trusted.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used to unwrap another key
        /// </summary>
        [LocalizedDisplayName("Key_UnWrap")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool UnWrap
        {
            get { return Key.Unwrap.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used to verify
        /// </summary>
        [LocalizedDisplayName("Key_Verify")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Verify
        {
            get { return Key.Verify.Value; }
        }

        /// <summary>
        /// Specifies whether the key can be used wi wrap another key
        /// </summary>
        [LocalizedDisplayName("Key_Wrap")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool Wrap
        {
            get { return Key.Wrap.Value; }
        }

        /// <summary>
        /// Determines whether the key may ne wrapped with trusted keys only
        /// </summary>
        [LocalizedDisplayName("Key_WrapWithTrusted")]
        [LocalizedCategory("Category_Extended")]
        [System.ComponentModel.TypeConverter(typeof(YesNoBoolConverter))]
        public bool WrapWithTrusted
        {
            get { return Key.WrapWithTrusted.Value; }
        }

        #endregion

        #endregion Properties


        #region Constructors

        /// <summary>
        /// The key is stored as given; every property later dereferences it, so a null key fails on
        /// first display.
        /// </summary>
        public SecretKeyPresentation(Net.Sf.Pkcs11.Objects.SecretKey key)
        {
            Key = key;
        }

        #endregion Constructors
    }
}
