/*
 * Wraps an RSA key pair in presentation objects, one for each key, and builds the pair's display
 * name. The constructor rejects a pair in which a key that is present is not RSA. A missing key
 * reaches its presentation as null.
 */
using System;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using DradaLor.Properties;

namespace DradaLor
{
    public class RsaKeyPairPresentation : KeyPairPresentation
    {
        public override string DisplayName
        {
            get
            {
                // Without a public key the size is unknown and left out of the name.
                return string.Format("{0} ({1}){2}", Resources.RsaKeyPair, Label,
                    KeyPair.PublicKey != null ? string.Format("; {0}: {1}", Resources.ModulusBits, ((RSAPublicKey)KeyPair.PublicKey).ModulusBits.Value) : string.Empty);
            }
        }

        public RsaKeyPairPresentation(KeyPair keyPair)
            : base(keyPair)
        {
            var rsaPrivateKey = keyPair.PrivateKey as RSAPrivateKey;
            var rsaPublicKey = keyPair.PublicKey as RSAPublicKey;

            // A null key passes this check, because only a key that exists and is not RSA is
            // rejected. A pair holding just a private key therefore hands a null public key to the
            // presentation below.
            if (keyPair.PrivateKey != null && rsaPrivateKey == null ||
                keyPair.PublicKey != null && rsaPublicKey == null)
            {
                throw new ArgumentException("Non RSA keys");
            }

            PrivateKeyPresentation = new RsaPrivateKeyPresentation(rsaPrivateKey);
            PublicKeyPresentation = new RsaPublicKeyPresentation(rsaPublicKey);
        }
    }
}
