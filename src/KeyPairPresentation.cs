using System.ComponentModel;
using Net.Sf.Pkcs11;

namespace DradaLor
{
    public abstract class KeyPairPresentation
    {
        public abstract string DisplayName { get; }

        public KeyPair KeyPair { get; private set; }

        public string Label
        {
            get
            {
                // Prefers the public key label; with no public label the private key must exist or
                // this throws.
                return KeyPair.PublicKey?.Label != null
                    ? KeyPair.PublicKey.Label.StringValue
                    : KeyPair.PrivateKey.Label.StringValue;
            }
        }

        /// <summary>
        /// A property for storing private key info.
        /// </summary>
        public PrivateKeyPresentation PrivateKeyPresentation { get; protected set; }

        /// <summary>
        /// A property for storing public key info.
        /// </summary>
        public PublicKeyPresentation PublicKeyPresentation { get; protected set; }

        protected KeyPairPresentation(KeyPair keyPair)
        {
            KeyPair = keyPair;
        }
    }
}
