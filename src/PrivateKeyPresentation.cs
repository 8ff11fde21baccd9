/*
 * Exposes the boolean attributes shared by private keys as read-only properties. Each is shown as
 * yes or no through YesNoBoolConverter, and its display name and category come from resource keys.
 * Every getter reads the Value of the matching attribute on the wrapped key each time it is
 * called, so nothing is cached. Algorithm-specific subclasses add their own properties on top of
 * these.
 */
using System.ComponentModel;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    /// <summary>
    /// Attributes every private key has; the subclasses add the ones of their algorithm.
    /// </summary>
    public abstract class PrivateKeyPresentation : KeyPresentation<PrivateKey>
    {
        /// <summary>
        /// Sensitive, AlwaysSensitive and NeverExtractable together describe whether the key
        /// material could ever have left the token. They are grouped in the extended category
        /// alongside the usage flags.
        /// </summary>
        [LocalizedDisplayName("Key_Sensitive"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Sensitive
        {
            get { return Key.Sensitive.Value; }
        }

        [LocalizedDisplayName("Key_Decrypt"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Decrypt
        {
            get { return Key.Decrypt.Value; }
        }

        [LocalizedDisplayName("Key_Sign"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Sign
        {
            get { return Key.Sign.Value; }
        }

        [LocalizedDisplayName("PrivateKey_SignRecover"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool SignRecover
        {
            get { return Key.SignRecover.Value; }
        }

        [LocalizedDisplayName("Key_UnWrap"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Unwrap
        {
            get { return Key.Unwrap.Value; }
        }

        /// <summary>
        /// Extractable is the only property in this class placed in the common category; every
        /// other one goes to the extended category.
        /// </summary>
        [LocalizedDisplayName("Key_Extractable"), LocalizedCategory("Category_Common"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Extractable
        {
            get { return Key.Extractable.Value; }
        }

        [LocalizedDisplayName("Key_AlwaysSensitive"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool AlwaysSensitive
        {
            get { return Key.AlwaysSensitive.Value; }
        }

        [LocalizedDisplayName("Key_NeverExtractable"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool NeverExtractable
        {
            get { return Key.NeverExtractable.Value; }
        }

        [LocalizedDisplayName("Key_WrapWithTrusted"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool WrapWithTrusted
        {
            get { return Key.WrapWithTrusted.Value; }
        }

        [LocalizedDisplayName("PrivateKey_AlwaysAuthenticate"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool AlwaysAuthenticate
        {
            get { return Key.AlwaysAuthenticate.Value; }
        }

        /// <summary>
        /// Protected, so only subclasses create these. The key is passed to the base class, whose
        /// Key property every getter above reads.
        /// </summary>
        protected PrivateKeyPresentation(PrivateKey key) : base(key) { }
    }
}
