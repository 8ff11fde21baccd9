// Stand-in for the token vendor's PKCS#11 wrapper (Net.Sf.Pkcs11): a public and a private key with one ID.
using Net.Sf.Pkcs11.Objects;

namespace Net.Sf.Pkcs11
{
    public class KeyPair
    {
        public PublicKey PublicKey { get; private set; }

        public PrivateKey PrivateKey { get; private set; }

        public KeyPair(PublicKey publicKey, PrivateKey privateKey)
        {
            PublicKey = publicKey;
            PrivateKey = privateKey;
        }
    }
}
