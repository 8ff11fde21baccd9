using System;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Org.BouncyCastle.Asn1;

namespace DradaLor
{
    public static class PresentationHelper
    {
        /// <summary>
        /// Chooses the pair's presentation by the class of whichever half is present.
        /// </summary>
        public static KeyPairPresentation GetKeyPairPresentation(KeyPair keyPair)
        {
            Key key = (Key)keyPair.PublicKey ?? keyPair.PrivateKey;
            if (key is RSAPublicKey || key is RSAPrivateKey)
            {
                return new RsaKeyPairPresentation(keyPair);
            }
            if (key is GostEcDsaPublicKey || key is GostEcDsaPrivateKey)
            {
                return new GostEcDsaKeyPairPresentation(keyPair);
            }
            if (key is GostPublicKey || key is GostPrivateKey)
            {
                return new GostKeyPairPresentation(keyPair);
            }
            throw new ArgumentException("Unsupported key pair");
        }

        public static SecretKeyPresentation GetSecretKeyPresentation(SecretKey key)
        {
            return key is GostSecretKey ? new GostSecretKeyPresentation(key) : new SecretKeyPresentation(key);
        }

        /// <summary>
        /// Dotted text of a DER-encoded OID, e.g. "1.2.643.2.2.35.1"; a value that is not an OID is
        /// shown as hex.
        /// </summary>
        public static string GetOidString(byte[] derOid)
        {
            if (derOid == null)
            {
                return string.Empty;
            }
            try
            {
                return ((DerObjectIdentifier)Asn1Object.FromByteArray(derOid)).Id;
            }
            catch (Exception)
            {
                return Utils.ToHexString(derOid);
            }
        }
    }
}
