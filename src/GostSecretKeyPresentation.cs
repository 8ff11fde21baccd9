/*
 * Adds to a secret-key presentation the name of the key's GOST 28147 parameter set. It falls back
 * to GetOidString when the bytes match no known entry.
 */
using System.ComponentModel;
using Net.Sf.Pkcs11.Objects;
using System.Linq;

namespace DradaLor
{
    public class GostSecretKeyPresentation : SecretKeyPresentation
    {
        public GostSecretKeyPresentation(SecretKey key)
            : base(key)
        {
        }

        [LocalizedDisplayName("GostParameters"), LocalizedCategory("Category_Common")]
        public string GostParameters
        {
            get
            {
                // The constructor accepts any SecretKey, but this getter casts to GostSecretKey
                // and throws if Key is another type.
                var parametersPresentation = DomainParametersPresentation.Gost28147Parameters
                    .SingleOrDefault(p => p.Value.SequenceEqual(((GostSecretKey)Key).Params.Value));

                if (parametersPresentation == null)
                {
                    return PresentationHelper.GetOidString(((GostSecretKey)Key).Params.Value);
                }

                return parametersPresentation.DisplayName;
            }
        }
    }
}
