/*
 * Groups a token's keys and certificates into the lists the UI shows. Each certificate is matched
 * to keys whose Id has the same bytes, and the matched keys leave a working pool. The keys left
 * over are then split into secret keys, pairs led by a public key, and lone private keys. A second
 * method builds containers from named CryptoPro entries for which the token returns certificate
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;

namespace DradaLor
{
    public static class ContainerHelper
    {
        public static void SortKeysAndCertificates(IEnumerable<Key> keys, IEnumerable<X509PublicKeyCertificate> certificates, out List<IContainerPresentation> containers, out List<SecretKeyPresentation> restOfKeys, out List<KeyPairPresentation> restOfKeyPairs, out List<CertificatePresentation> restOfCertificates)
        {
            containers = new List<IContainerPresentation>();
            restOfKeys = new List<SecretKeyPresentation>();
            restOfKeyPairs = new List<KeyPairPresentation>();
            restOfCertificates = new List<CertificatePresentation>();

            // The inputs are copied so that removals below leave the caller's sequences alone, and
            // this pool shrinks as each stage claims keys.
            var restOfAllKeys = keys.ToList();
            var restOfAllCerts = certificates.ToList();
            var processedKeys = new HashSet<Key>();

            foreach (var certificate in restOfAllCerts)
            {
                // A certificate with a null Id matches nothing and goes to restOfCertificates.
                var corespondingKeys = certificate.Id.Value == null ? null : restOfAllKeys.Where(k => k.Id.Value != null && k.Id.Value.SequenceEqual(certificate.Id.Value)).ToList();
                if (corespondingKeys == null || corespondingKeys.Count == 0)
                {
                    restOfCertificates.Add(new CertificatePresentation(certificate));
                }
                else
                {
                    // The first public key and the first private key that share the Id form the
                    // pair, and either can be null when only one kind matches. For example,
                    // certificate Id {01} with public {01} and private {01} becomes one container,
                    // and both keys leave the pool.
                    var keyPair = new KeyPair(
                            (PublicKey)corespondingKeys.FirstOrDefault(k => k is PublicKey),
                            (PrivateKey)corespondingKeys.FirstOrDefault(k => k is PrivateKey)
                        );

                    restOfAllKeys.Remove(keyPair.PublicKey);
                    restOfAllKeys.Remove(keyPair.PrivateKey);
                    containers.Add(new ContainerPresentation(keyPair, certificate));
                }
            }

            foreach (var key in restOfAllKeys.OfType<SecretKey>())
            {
                restOfKeys.Add(PresentationHelper.GetSecretKeyPresentation(key));
                processedKeys.Add(key);
            }
            // Removal happens after the loop because the pool cannot change while it is being
            // enumerated.
            restOfAllKeys.RemoveAll(processedKeys.Contains);
            processedKeys.Clear();

            // Public keys are handled before private keys, so a private key paired here is removed
            // and is not listed again as a lone pair.
            foreach (var publicKey in restOfAllKeys.OfType<PublicKey>())
            {
                var privateKey = publicKey.Id.Value == null ? null : restOfAllKeys.FirstOrDefault(k => k is PrivateKey && k.Id.Value != null && k.Id.Value.SequenceEqual(publicKey.Id.Value)) as PrivateKey;
                restOfKeyPairs.Add(PresentationHelper.GetKeyPairPresentation(new KeyPair(publicKey, privateKey)));
                processedKeys.Add(publicKey);
                // privateKey may be null; the HashSet accepts null, and RemoveAll then removes
                // nothing extra for it.
                processedKeys.Add(privateKey);
            }
            restOfAllKeys.RemoveAll(processedKeys.Contains);
            processedKeys.Clear();

            foreach (var privateKey in restOfAllKeys.OfType<PrivateKey>())
            {
                var publicKey = privateKey.Id.Value == null ? null : restOfAllKeys.FirstOrDefault(k => k is PublicKey && k.Id.Value != null && k.Id.Value.SequenceEqual(privateKey.Id.Value)) as PublicKey;
                // A private key with no matching public key becomes a key pair with a null public
                // half.
                restOfKeyPairs.Add(PresentationHelper.GetKeyPairPresentation(new KeyPair(publicKey, privateKey)));
                processedKeys.Add(privateKey);
                processedKeys.Add(publicKey);
            }
            restOfAllKeys.RemoveAll(processedKeys.Contains);
            processedKeys.Clear();
        }

        public static List<IContainerPresentation> GetCryptoProContainers(Token token, IEnumerable<string> cryptoProContainerNames)
        {
            var containers = new List<IContainerPresentation>();

            foreach (var name in cryptoProContainerNames)
            {
                // A name for which the token returns no certificate bytes produces no container.
                byte[] certbytes = token.GetCryptoProCertificate(name);
                if (certbytes != null)
                {
                    // Only the raw certificate bytes are set on the new certificate object.
                    var cert = new X509PublicKeyCertificate();
                    cert.Value.Value = certbytes;

                    containers.Add(new CryptoProContainerPresentation(name, cert));
                }
            }
            return containers;
        }
    }
}
