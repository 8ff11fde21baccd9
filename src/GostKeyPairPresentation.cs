/*
 * Wraps a key pair of GOST R 34.10 keys and rejects any present half of another type. It records
 * the public key's PKCS#11 type and uses it to choose between the 2012-512 caption and the default
 * caption and bit count.
 */
using System.ComponentModel;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using DradaLor.Properties;
using System;

namespace DradaLor
{
    public class GostKeyPairPresentation : KeyPairPresentation
    {
        public override string DisplayName
        {
            get
            {
                return string.Format("{0} ({1}){2}",
                    publicKeyType == CKK.CKK_GOSTR3410_512 ? Resources.GostKeyPair2012 : Resources.GostKeyPair,
                    Label,
                    KeyPair.PublicKey != null ?
                    "; " + Resources.ModulusBits + ": " +
                     (publicKeyType == CKK.CKK_GOSTR3410_512 ? "512" : "256")
                    : "");
            }
        }

        /// <summary>
        /// Stays CKK_GOSTR3410 when there is no public key. A private-only pair therefore gets the
        /// default caption and no size suffix, whatever its private key type.
        /// </summary>
        CKK publicKeyType = CKK.CKK_GOSTR3410;

        public GostKeyPairPresentation(KeyPair keyPair)
            : base(keyPair)
        {
            var gostPrivateKey = keyPair.PrivateKey as GostPrivateKey;
            var gostPublicKey = keyPair.PublicKey as GostPublicKey;

            // && binds tighter than ||, so a null half passes and a present half of the wrong type
            // throws.
            if (keyPair.PrivateKey != null && gostPrivateKey == null ||
                keyPair.PublicKey != null && gostPublicKey == null)
            {
                throw new ArgumentException("Non GOST keys");
            }

            if (keyPair.PublicKey != null)
            {
                publicKeyType = keyPair.PublicKey.KeyType.KeyType;
            }

            PrivateKeyPresentation = new GostPrivateKeyPresentation(gostPrivateKey);
            PublicKeyPresentation = new GostPublicKeyPresentation(gostPublicKey);
        }
    }
}
