using Net.Sf;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    /// <summary>
    /// A certificate together with the keys that share its Id.
    /// </summary>
    public class ContainerPresentation : IContainerPresentation
    {
        /// <summary>
        /// The certificate's owner and validity followed by its label, e.g.
        /// "Иванов И.И. (до 01.02.2027) [le-1234]"; a certificate that cannot be read shows only
        /// the label.
        /// </summary>
        public string DisplayName
        {
            get
            {
                string label = Certificate.Label.StringValue;
                try
                {
                    string owner = new CertificatePresentation(Certificate).DisplayName;
                    return string.IsNullOrEmpty(label) ? owner : string.Format("{0} [{1}]", owner, label);
                }
                catch (UnsupportedCertificateException)
                {
                    return label;
                }
            }
        }

        public KeyPair KeyPair { get; private set; }

        public X509PublicKeyCertificate Certificate { get; private set; }

        public ContainerPresentation(KeyPair keyPair, X509PublicKeyCertificate certificate)
        {
            KeyPair = keyPair;
            Certificate = certificate;
        }
    }
}
