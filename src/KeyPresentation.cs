/*
 * Abstract base that exposes the attributes shared by public and private PKCS#11 keys as read-only
 * properties for a PropertyGrid. Display names and categories come from localized attributes, and
 * bool values are shown through YesNoBoolConverter. Each getter reads the wrapped key on every
 * access, so the grid reflects whatever that Key object holds at that moment. Subclasses supply
 * DisplayName and may override KeyType.
 */
using System;
using System.ComponentModel;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;

namespace DradaLor
{
    /// <summary>
    /// Common attributes of public and private keys for a PropertyGrid; the key may be null for a
    /// pair with a missing half, and then only reading a property fails.
    /// </summary>
    public abstract class KeyPresentation<TKey> where TKey : Key
    {
        /// <summary>
        /// Gives the full month name and 24-hour time. Month names follow the current culture,
        /// because FormatDate passes no format provider.
        /// </summary>
        private const string DATE_TIME_FORMAT = "dd MMMM yyyy HH:mm:ss";

        /// <summary>
        /// Hidden from the grid, like DisplayName; only the attribute properties appear as rows.
        /// </summary>
        [Browsable(false)]
        public TKey Key { get; private set; }

        [Browsable(false)]
        public abstract string DisplayName { get; }

        [LocalizedDisplayName("Key_Label"), LocalizedCategory("Category_Common")]
        public string Label
        {
            get { return Key.Label.StringValue; }
        }

        [LocalizedDisplayName("Key_Id"), LocalizedCategory("Category_Extended")]
        public string Id
        {
            // A key with no Id shows an empty cell instead of failing in the hex conversion.
            get { return Key.Id.Value == null ? string.Empty : Utils.ToHexString(Key.Id.Value); }
        }

        [LocalizedDisplayName("Key_KeyType"), LocalizedCategory("Category_Common")]
        public virtual string KeyType
        {
            get
            {
                // The four common asymmetric types map to localized names; any other CKK value
                // shows as its enum member name.
                switch (Key.KeyType.KeyType)
                {
                    case CKK.RSA: return Resources.Rsa;
                    case CKK.EC: return Resources.KeyName_ECDSA;
                    case CKK.GOSTR3410: return Resources.Gost3410;
                    case CKK.GOSTR3410_512: return Resources.Gost3410_2012_512;
                    default: return Key.KeyType.KeyType.ToString();
                }
            }
        }

        [LocalizedDisplayName("Key_StartDate"), LocalizedCategory("Category_Common")]
        public string StartDate
        {
            get { return FormatDate(Key.StartDate.Value); }
        }

        [LocalizedDisplayName("Key_EndDate"), LocalizedCategory("Category_Common")]
        public string EndDate
        {
            get { return FormatDate(Key.EndDate.Value); }
        }

        [LocalizedDisplayName("Key_Derive"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Derive
        {
            get { return Key.Derive.Value; }
        }

        [LocalizedDisplayName("Key_Local"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Local
        {
            get { return Key.Local.Value; }
        }

        [LocalizedDisplayName("Key_Modifiable"), LocalizedCategory("Category_Common"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Modifiable
        {
            get { return Key.Modifiable.Value; }
        }

        [LocalizedDisplayName("Key_Private"), LocalizedCategory("Category_Common"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Private
        {
            get { return Key.Private.Value; }
        }

        [LocalizedDisplayName("Key_Token"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Token
        {
            get { return Key.Token.Value; }
        }

        protected KeyPresentation(TKey key)
        {
            Key = key;
        }

        /// <summary>
        /// A date the token does not hold shows as an empty cell.
        /// </summary>
        private static string FormatDate(DateTime date)
        {
            // DateTime.MinValue is treated as "no date", so such a key shows a blank cell instead
            // of the year 0001.
            return date == DateTime.MinValue ? string.Empty : date.ToString(DATE_TIME_FORMAT);
        }
    }
}
