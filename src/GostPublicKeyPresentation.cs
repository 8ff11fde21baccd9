/*
 * Presents GOST public keys to a property browser in two classes, EC-DSA and GOST R 34.10,
 * mirroring the private-key presentations. Captions and algorithm names follow the PKCS#11 key
 * type, parameter sets are matched against known lists, and key values are shown as hex.
 */
using System.ComponentModel;
using System.Linq;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using DradaLor.Properties;

namespace DradaLor
{
    public class GostEcDsaPublicKeyPresentation : PublicKeyPresentation
    {
        [Browsable(false)]
        public GostEcDsaPublicKey GostEcDsaKey
        {
            // Unlike the private EC-DSA presentation, this is a direct cast, so a Key of another
            // type throws InvalidCastException.
            get { return (GostEcDsaPublicKey) Key; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return Resources.KeyName_PublicKeyEcDsa; }
        }

        public override string KeyType
        {
            get { return Resources.KeyName_ECDSA; }
        }

        [LocalizedDisplayName("SecretKey_Value"), LocalizedCategory("Category_Common")]
        public string Value
        {
            // Reads ValueBytes rather than an attribute; a null value becomes an empty array
            // before hex formatting.
            get { return Utils.ToHexString(GostEcDsaKey.ValueBytes ?? new byte[0]); }
        }

        public GostEcDsaPublicKeyPresentation(GostEcDsaPublicKey key)
            : base(key)
        {
        }
    }

    public class GostPublicKeyPresentation : PublicKeyPresentation
    {
        [Browsable(false)]
        public GostPublicKey GostKey
        {
            // This is a direct cast, so every member below that reads GostKey throws if Key is not
            // a GostPublicKey.
            get { return (GostPublicKey)Key; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                // Only CKK_GOSTR3410_512 selects the 2012 caption. 256-bit 2012 keys share
                // CKK_GOSTR3410 and get the default caption.
                return Key.KeyType.KeyType == CKK.CKK_GOSTR3410_512 ? 
                    Resources.GostPublicKey2012 : 
                    Resources.GostPublicKey;
            }
        }

        public override string KeyType
        {
            get
            {
                switch (Key.KeyType.KeyType)
                {
                    case CKK.CKK_GOSTR3410:
                        // The hash parameters decide between 2001 and 2012-256. An exact byte
                        // match with the GOST R 34.11-94 CryptoPro set means 2001; anything else,
                        // including null, means 2012-256.
                        return GostKey.HashParams.Value != null && GostKey.HashParams.Value.SequenceEqual(PKCS11Constants.GostR3411_94_CryptoProParamSet) ?
                            Resources.Gost3410_2001 :
                            Resources.Gost3410_2012_256;
                    case CKK.CKK_GOSTR3410_512:
                        return Resources.Gost3410_2012_512;
                    default:
                        return base.KeyType;
                }
            }
        }

        [LocalizedDisplayName("GostParameters"), LocalizedCategory("Category_Common")]
        public string GostParameters
        {
            get
            {
                // Tries the 256-bit list, then the 512-bit list, and falls back to GetOidString
                // for bytes that neither list holds.
                var parametersPresentation = DomainParametersPresentation.Gost3410Parameters
                                         .SingleOrDefault(p => p.Value.SequenceEqual(GostKey.Params.Value))
                                     ??
                                     DomainParametersPresentation.Gost3410_2012_512_Parameters
                                         .SingleOrDefault(p => p.Value.SequenceEqual(GostKey.Params.Value));

                if (parametersPresentation == null)
                {
                    return PresentationHelper.GetOidString(GostKey.Params.Value);
                }

                return parametersPresentation.DisplayName;
            }
        }

        [LocalizedDisplayName("SecretKey_Value"), LocalizedCategory("Category_Common")]
        public string Value
        {
            get { return Utils.ToHexString(GostKey.Value.Value ?? new byte[0]); }
        }

        public GostPublicKeyPresentation(GostPublicKey key)
            : base(key)
        {
        }
    }
}
