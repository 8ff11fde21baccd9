/*
 * Turns a PKCS#11 mechanism code into a readable display name. A switch maps the listed
 * key-generation mechanisms to localized resource strings, and any other value falls back to its
 * enum text.
 */
using System.ComponentModel;
using Net.Sf.Pkcs11.Wrapper;


namespace DradaLor
{
    public class MechanismPresentation
    {
        public MechanismPresentation(CKM mechanism)
        {
            // Mechanism is set only here, because the setter is private, so DisplayName gives the
            // same result for the life of the object.
            Mechanism = mechanism;
        }

        public CKM Mechanism
        {
            get;
            private set;
        }


        /// <summary>
        /// Holds the DisplayName property's name as text.
        /// </summary>
        public const string DisplayNamePropertyName = "DisplayName";
        public string DisplayName
        {
            get
            {
				switch(Mechanism)
                {
                    case CKM.DES_KEY_GEN: return DradaLor.Properties.Resources.Des;
                    case CKM.DES2_KEY_GEN: return DradaLor.Properties.Resources.Des2;
                    case CKM.DES3_KEY_GEN: return DradaLor.Properties.Resources.Des3;

                    case CKM.RSA_PKCS_KEY_PAIR_GEN: return DradaLor.Properties.Resources.Rsa;
                    case CKM.AES_KEY_GEN: return DradaLor.Properties.Resources.AesKeyGen;

                    case CKM.GOSTR3410_KEY_PAIR_GEN: return DradaLor.Properties.Resources.Gost3410KeyGen;
                    case CKM.GOSTR3410TC26_KEY_PAIR_GEN: return DradaLor.Properties.Resources.Gost3410_12_KeyGen;
                    case CKM.GOSTR3410_2001_KEY_PAIR_GEN: return DradaLor.Properties.Resources.Gost3410_2001_KeyGen;

                    case CKM.GOST28147_KEY_GEN: return DradaLor.Properties.Resources.Gost28147KeyGen;
                    case CKM.ECDSA_KEY_PAIR_GEN: return DradaLor.Properties.Resources.KeyName_ECDSA;
                    // Any unlisted mechanism falls back to Enum.ToString, which gives its member
                    // name, or its number if the value has no defined name.
                    default: return Mechanism.ToString();
                }
            }
        }
    }
}
