using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    /// <summary>
    /// A container on the token: a certificate with its key pair, or a CryptoPro container.
    /// </summary>
    public interface IContainerPresentation
    {
        string DisplayName { get; }

        /// <summary>
        /// Null for a CryptoPro container, whose keys the token does not show as objects.
        /// </summary>
        KeyPair KeyPair { get; }

        X509PublicKeyCertificate Certificate { get; }
    }
}
