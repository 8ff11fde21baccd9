namespace DradaLor
{
    /// <summary>
    /// Adds the RSA components to the common private-key properties shown by the base class.
    /// </summary>
    public class RsaPrivateKeyPresentation : PrivateKeyPresentation
    {
        [System.ComponentModel.Browsable(false)]
        public Net.Sf.Pkcs11.Objects.RSAPrivateKey RsaKey
        {
            // The cast relies on the constructor, which only accepts an RSA private key.
            get { return (Net.Sf.Pkcs11.Objects.RSAPrivateKey)Key; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return Properties.Resources.RsaPrivateKey; }
        }

        [LocalizedDisplayName("Key_Modulus")]
        [LocalizedCategory("Category_Common")]
        public string Modulus
        {
            get
            {
                byte[] input = RsaKey.Modulus.Value;

                // A missing modulus returns null so the grid shows an empty cell.
                if (input == null)
                {
                    return null;
                }

                return Net.Sf.Pkcs11.Utils.ToHexString(input);
            }
        }

        [LocalizedDisplayName("Key_PublicExponent")]
        [LocalizedCategory("Category_Common")]
        public string PublicExponent
        {
            get
            {
                byte[] input = RsaKey.PublicExponent.Value;

                // Same null handling as Modulus.
                if (input == null)
                {
                    return null;
                }

                return Net.Sf.Pkcs11.Utils.ToHexString(input);
            }
        }

        /// <summary>
        /// Secret RSA exponent D. Only RSA private key.
        /// </summary>
        [LocalizedDisplayName("PrivateKey_PrivateExponent")]
        [LocalizedCategory("Category_Extended")]
        public string PrivateExponent
        {
            // Sensitive keys usually withhold this and the following CRT parts; a missing value
            // shows as an empty string.
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.PrivateExponent.Value ?? new byte[0]); }
        }

        /// <summary>
        /// RSA private exponent d mod (p-1). Only RSA private key.
        /// </summary>
        [LocalizedDisplayName("PrivateKey_Exponent1")]
        [LocalizedCategory("Category_Extended")]
        public string Exponent1
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.Exponent1.Value ?? new byte[0]); }
        }

        /// <summary>
        /// RSA private exponent d mod (q-1). Only RSA private key.
        /// </summary>
        [LocalizedDisplayName("PrivateKey_Exponent2")]
        [LocalizedCategory("Category_Extended")]
        public string Exponent2
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.Exponent2.Value ?? new byte[0]); }
        }

        /// <summary>
        /// First prime factor of <see cref="Modulus"/>. Only RSA private key.
        /// </summary>
        [LocalizedDisplayName("PrivateKey_Prime1")]
        [LocalizedCategory("Category_Extended")]
        public string Prime1
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.Prime1.Value ?? new byte[0]); }
        }

        /// <summary>
        /// Second prime factor of <see cref="Modulus"/>. Only RSA private key.
        /// </summary>
        [LocalizedDisplayName("PrivateKey_Prime2")]
        [LocalizedCategory("Category_Extended")]
        public string Prime2
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.Prime2.Value ?? new byte[0]); }
        }

        /// <summary>
        /// CRT coefficient q^(-1) mod p. Only RSA private key.
        /// </summary>
        [LocalizedDisplayName("PrivateKey_Coefficient")]
        [LocalizedCategory("Category_Extended")]
        public string Coefficient
        {
            get { return Net.Sf.Pkcs11.Utils.ToHexString(RsaKey.Coefficient.Value ?? new byte[0]); }
        }


        /// <summary>
        /// The key is handed to the base class; RsaKey casts it back when needed.
        /// </summary>
        public RsaPrivateKeyPresentation(Net.Sf.Pkcs11.Objects.RSAPrivateKey key)
            : base(key)
        {
        }
    }
}
