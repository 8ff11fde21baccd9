/*
 * Presents GOST private keys to a property browser in two classes, one for EC-DSA keys and one for
 * GOST R 34.10 keys. Each turns PKCS#11 attributes into localized captions, algorithm names,
 * parameter-set names and hex values. Members marked Browsable(false) are hidden from the browser
 * and serve code instead.
 */
using System.ComponentModel;
using System.Linq;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using DradaLor.Properties;

namespace DradaLor
{
    public class GostEcDsaPrivateKeyPresentation : PrivateKeyPresentation
    {
        [Browsable(false)]
        public GostEcDsaPrivateKey GostEcDsaKey
        {
            // The as-cast yields null rather than throwing when Key is another type.
            get { return Key as GostEcDsaPrivateKey; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return Resources.KeyName_PrivateKeyEcDsa; }
        }

        public override string KeyType
        {
            get { return Resources.KeyName_ECDSA; }
        }

        [LocalizedDisplayName("Key_KeySize"), LocalizedCategory("Category_Common")]
        public int KeySize
        {
            get
            {
                if (Key == null)
                {
                    return 0;
                }

                // Only CKK_EC reports a size, fixed at 256. A null key or any other type gives 0,
                // which the pair caption treats as no size.
                if (Key.KeyType.KeyType == CKK.CKK_EC)
                {
                    return 256;
                }

                return 0;
            }
        }

        public GostEcDsaPrivateKeyPresentation(GostEcDsaPrivateKey key)
            : base(key)
        {
        }
    }

    public class GostPrivateKeyPresentation : PrivateKeyPresentation
    {
        [Browsable(false)]
        public GostPrivateKey GostKey
        {
            // This is a direct cast, so a Key that is not a GostPrivateKey throws
            // InvalidCastException here and in every member below that reads GostKey.
            get { return (GostPrivateKey)Key; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return Key.KeyType.KeyType == CKK.CKK_GOSTR3410_512 ?
                    Resources.GostPrivateKey2012 :
                    Resources.GostPrivateKey;
            }
        }

        public override string KeyType
        {
            get
            {
                switch (Key.KeyType.KeyType)
                {
                    case CKK.CKK_GOSTR3410:
                        // A 2001 key and a 2012-256 key share CKK_GOSTR3410, so the hash
                        // parameters tell them apart. Only an exact byte match with the GOST R
                        // 34.11-94 CryptoPro set gives 2001; null or other bytes give 2012-256.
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
                // Searches the 256-bit parameter list before the 512-bit list. SingleOrDefault
                // throws if a list holds two entries with the same bytes.
                var parametersPresentation = DomainParametersPresentation.Gost3410Parameters
                                         .SingleOrDefault(p => p.Value.SequenceEqual(GostKey.Params.Value))
                                     ??
                                     DomainParametersPresentation.Gost3410_2012_512_Parameters
                                         .SingleOrDefault(p => p.Value.SequenceEqual(GostKey.Params.Value));

                // Parameter bytes found in neither list are shown through GetOidString instead of
                // a friendly name.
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
            // A null value is replaced by an empty array before formatting.
            get { return Utils.ToHexString(GostKey.Value.Value ?? new byte[0]); }
        }

        public GostPrivateKeyPresentation(GostPrivateKey key)
            : base(key)
        {
        }
    }
}
