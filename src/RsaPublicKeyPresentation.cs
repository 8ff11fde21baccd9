/*
 * Exposes a PKCS#11 RSA public key as read-only text properties. Modulus and PublicExponent are
 * the raw attribute bytes as hex, and ModulusBits is the bit length in decimal.
 */
namespace DradaLor
{
    public class RsaPublicKeyPresentation : PublicKeyPresentation
    {
        [System.ComponentModel.Browsable(false)]
        public Net.Sf.Pkcs11.Objects.RSAPublicKey RsaKey
        {
            // Casts the base Key, so the object must have been built with an RSAPublicKey through
            // the constructor below.
            get { return (Net.Sf.Pkcs11.Objects.RSAPublicKey)Key; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return Properties.Resources.RsaPublicKey; }
        }

        /// <summary>
        /// Hidden members above are for code use; the localized attributes here label and group the
        /// visible ones.
        /// </summary>
        [LocalizedDisplayName("Key_Modulus")]
        [LocalizedCategory("Category_Common")]
        public string Modulus
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.Modulus.Value); }
        }

        [LocalizedDisplayName("Key_KeySize")]
        [LocalizedCategory("Category_Common")]
        public string ModulusBits
        {
            get { return RsaKey.ModulusBits.Value.ToString(); }
        }

        [LocalizedDisplayName("Key_PublicExponent")]
        [LocalizedCategory("Category_Common")]
        public string PublicExponent
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.PublicExponent.Value); }
        }


        public RsaPublicKeyPresentation(Net.Sf.Pkcs11.Objects.RSAPublicKey key) : base(key)
        {
        }
    }
}
