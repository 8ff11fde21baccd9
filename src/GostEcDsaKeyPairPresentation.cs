/*
 * Wraps a PKCS#11 key pair whose halves are GOST EC-DSA keys. It builds a private and a public
 * presentation for the pair and composes a one-line caption from the private half's key size.
 */
using System.ComponentModel;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using DradaLor.Properties;
using System;

namespace DradaLor
{
    public class GostEcDsaKeyPairPresentation : KeyPairPresentation
    {
        public override string DisplayName
        {
            get
            {
                // The cast relies on the constructor below having set this property. The size
                // suffix is added only for a positive KeySize, for example 256 for a CKK_EC key.
                var privateKey = (GostEcDsaPrivateKeyPresentation) PrivateKeyPresentation;
                return string.Format("{0} ({1}){2}", Resources.KeyName_KeyPair_ECDSA, Label,
                    privateKey.KeySize > 0 ? string.Format("; {0}: {1}", Resources.ModulusBits, privateKey.KeySize) : string.Empty);
            }
        }

        public GostEcDsaKeyPairPresentation(KeyPair keyPair)
            : base(keyPair)
        {
            var gostEcPrivateKey = keyPair.PrivateKey as GostEcDsaPrivateKey;
            var gostEcPublicKey = keyPair.PublicKey as GostEcDsaPublicKey;

            // && binds tighter than ||, so a null half passes and only a present half of another
            // type throws. A missing half still gets a presentation wrapping null.
            if (keyPair.PrivateKey != null && gostEcPrivateKey == null ||
                keyPair.PublicKey != null && gostEcPublicKey == null)
            {
                throw new ArgumentException("Non GOST ECDSA keys");
            }

            PrivateKeyPresentation = new GostEcDsaPrivateKeyPresentation(gostEcPrivateKey);
            PublicKeyPresentation = new GostEcDsaPublicKeyPresentation(gostEcPublicKey);
        }
    }
}
