using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    /// <summary>
    /// A CryptoPro container stored on the token, known by its name and certificate only.
    /// </summary>
    public class CryptoProContainerPresentation : IContainerPresentation
    {
        public string Name { get; private set; }

        public string DisplayName
        {
            get { return Name; }
        }

        public KeyPair KeyPair
        {
            get { return null; }
        }

        public X509PublicKeyCertificate Certificate { get; private set; }

        public CryptoProContainerPresentation(string name, X509PublicKeyCertificate certificate)
        {
            Name = name;
            Certificate = certificate;
        }
    }
}
