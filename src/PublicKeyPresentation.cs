/*
 * Exposes the boolean usage attributes shared by public keys as read-only yes-or-no properties.
 * Each value is read from the wrapped key's attribute on every access. Display names and
 * categories are taken from resource keys, and subclasses add algorithm-specific attributes.
 */
using System.ComponentModel;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    /// <summary>
    /// Attributes every public key has; the subclasses add the ones of their algorithm.
    /// </summary>
    public abstract class PublicKeyPresentation : KeyPresentation<PublicKey>
    {
        /// <summary>
        /// All five properties here fall in the extended category; none is in the common one,
        /// unlike Extractable on private keys.
        /// </summary>
        [LocalizedDisplayName("Key_Encrypt"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Encrypt
        {
            get { return Key.Encrypt.Value; }
        }

        [LocalizedDisplayName("Key_Verify"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Verify
        {
            get { return Key.Verify.Value; }
        }

        [LocalizedDisplayName("PublicKey_VerifyRecover"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool VerifyRecover
        {
            get { return Key.VerifyRecover.Value; }
        }

        [LocalizedDisplayName("Key_Wrap"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Wrap
        {
            get { return Key.Wrap.Value; }
        }

        [LocalizedDisplayName("Key_Trusted"), LocalizedCategory("Category_Extended"), TypeConverter(typeof(YesNoBoolConverter))]
        public bool Trusted
        {
            get { return Key.Trusted.Value; }
        }

        /// <summary>
        /// Protected, so only algorithm subclasses build these, handing the key to the base class
        /// that supplies Key.
        /// </summary>
        protected PublicKeyPresentation(PublicKey key) : base(key) { }
    }
}
