/*
 * Checks how PKCS#11 objects become presentation objects. CertificatePresentation must read
 * subject fields, the end date, serial, issuer and thumbprint, and hide absent fields from the
 * property grid. PresentationHelper must pick GOST presentation types and name parameter sets, and
 * ContainerHelper must group keys and certificates by ID. All objects are built in memory from
 * BouncyCastle certificates and attribute classes; no token is opened, so the class takes no
 * fixture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DradaLor.Properties;
using Net.Sf;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

namespace DradaLor.Tests
{
    public class PresentationTests
    {
        /// <summary>A self-signed DER certificate of a private entrepreneur, valid until 01.02.2027.</summary>
        private static byte[] MakeCertificate(string cn)
        {
            var keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair keys = keyGen.GenerateKeyPair();
            // Besides the common name, the subject carries three attributes whose values the test
            // reads back as Inn, Ogrnip and Snils. It has no values for InnLE or Ogrn, which the
            // property-grid check relies on.
            var oids = new List<DerObjectIdentifier> { X509Name.CN, new DerObjectIdentifier("1.2.643.3.131.1.1"), new DerObjectIdentifier("1.2.643.100.5"), new DerObjectIdentifier("1.2.643.100.3") };
            var subject = new X509Name(oids, new List<string> { cn, "771234567890", "304500116000157", "12345678901" });
            var gen = new X509V3CertificateGenerator();
            // The serial number 0x1A2B is expected to come back as the uppercase hex text "1A2B".
            gen.SetSerialNumber(new BigInteger("1A2B", 16));
            gen.SetSubjectDN(subject);
            gen.SetIssuerDN(new X509Name("CN=Test CA"));
            gen.SetNotBefore(new DateTime(2025, 2, 1, 12, 0, 0, DateTimeKind.Utc));
            gen.SetNotAfter(new DateTime(2027, 2, 1, 12, 0, 0, DateTimeKind.Utc));
            gen.SetPublicKey(keys.Public);
            // This non-critical extension holds the integer 0, which the test expects to see as
            // the IdentificationKind "Лично".
            gen.AddExtension("1.2.643.100.114", false, new DerInteger(0));
            return gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private)).GetEncoded();
        }

        /// <summary>
        /// Sets only the value, a one-byte ID and the label "cert" plus the ID. The objects stay in
        /// memory and never reach a token.
        /// </summary>
        private static X509PublicKeyCertificate Certificate(byte[] value, byte id)
        {
            var certificate = new X509PublicKeyCertificate();
            certificate.Value.Value = value;
            certificate.Id.Value = new[] { id };
            certificate.Label.StringValue = "cert" + id;
            return certificate;
        }

        /// <summary>
        /// The generic form keeps the concrete key type for typed assertions. The label "key" plus
        /// the ID is what display names show in brackets, such as "(key1)".
        /// </summary>
        private static T WithId<T>(T key, byte id) where T : Key
        {
            key.Id.Value = new[] { id };
            key.Label.StringValue = "key" + id;
            return key;
        }

        [Fact]
        public void CertificatePresentation_ShowsRussianSubjectFields()
        {
            var der = MakeCertificate("Иванов Иван Иванович");
            var presentation = new CertificatePresentation(Certificate(der, 1));

            Assert.Equal("Иванов Иван Иванович", presentation.Owner);
            // DisplayName is the owner followed by the end date as day.month.year.
            Assert.Equal("Иванов Иван Иванович (до 01.02.2027)", presentation.DisplayName);
            Assert.Equal("771234567890", presentation.Inn);
            Assert.Equal("304500116000157", presentation.Ogrnip);
            Assert.Equal("12345678901", presentation.Snils);
            Assert.Equal("Лично", presentation.IdentificationKind);
            Assert.Equal("1A2B", presentation.SerialNumber);
            Assert.Equal("CN=Test CA", presentation.Issuer);
            Assert.Contains("ИНН=771234567890", presentation.Subject);
            Assert.Equal(Resources.Rsa, presentation.PublicKeyType);
            // The thumbprint is the SHA-1 hash of the DER bytes, as hex text.
            Assert.Equal(Utils.ToHexString(System.Security.Cryptography.SHA1.Create().ComputeHash(der)), presentation.Thumbprint);
            // The grid leaves out the subject fields the certificate lacks.
            var shown = TypeDescriptor.GetConverter(presentation).GetProperties(presentation).Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
            // Snils was set in the subject, so it stays in the property list; InnLE and Ogrn were
            // not set, so they are left out.
            Assert.Contains("Snils", shown);
            Assert.DoesNotContain("InnLE", shown);
            Assert.DoesNotContain("Ogrn", shown);

            // Three bytes that are not a certificate, and an object with no value at all, must
            // both be refused with UnsupportedCertificateException.
            Assert.Throws<UnsupportedCertificateException>(() => new CertificatePresentation(Certificate(new byte[] { 1, 2, 3 }, 2)));
            Assert.Throws<UnsupportedCertificateException>(() => new CertificatePresentation(new X509PublicKeyCertificate()));
        }

        [Fact]
        public void GostPresentations_NameKeysAndParameterSets()
        {
            byte[] cryptoProA = new DerObjectIdentifier("1.2.643.2.2.35.1").GetDerEncoded();
            var privateKey = WithId(new GostPrivateKey(), 1);
            privateKey.Params.Value = cryptoProA;
            // The two keys share curve parameters and differ only in hash parameters, and the
            // assertions expect a different KeyType for each.
            privateKey.HashParams.Value = PKCS11Constants.GostR3411_94_CryptoProParamSet;
            var publicKey = WithId(new GostPublicKey(), 1);
            publicKey.Params.Value = cryptoProA;
            publicKey.HashParams.Value = new DerObjectIdentifier("1.2.643.7.1.1.2.2").GetDerEncoded();

            var pair = PresentationHelper.GetKeyPairPresentation(new KeyPair(publicKey, privateKey));
            Assert.IsType<GostKeyPairPresentation>(pair);
            // The pair's name uses the key label and a size of 256 for these parameters.
            Assert.Equal(string.Format("{0} (key1); {1}: 256", Resources.GostKeyPair, Resources.ModulusBits), pair.DisplayName);
            Assert.Equal(Resources.Gost3410_2001, pair.PrivateKeyPresentation.KeyType);
            Assert.Equal(Resources.Gost3410_2012_256, pair.PublicKeyPresentation.KeyType);
            Assert.Equal("CryptoPro A (1.2.643.2.2.35.1)", ((GostPrivateKeyPresentation)pair.PrivateKeyPresentation).GostParameters);

            var publicKey512 = WithId(new GostPublicKey(CKK.GOSTR3410_512), 2);
            publicKey512.Params.Value = new DerObjectIdentifier("1.2.643.7.1.2.1.2.1").GetDerEncoded();
            // A pair with only a 512-bit public key still gets a presentation, named with
            // GostKeyPair2012 and a size of 512.
            var pair512 = PresentationHelper.GetKeyPairPresentation(new KeyPair(publicKey512, null));
            Assert.Equal(string.Format("{0} (key2); {1}: 512", Resources.GostKeyPair2012, Resources.ModulusBits), pair512.DisplayName);
            Assert.Equal("TC26 512 A (1.2.643.7.1.2.1.2.1)", ((GostPublicKeyPresentation)pair512.PublicKeyPresentation).GostParameters);
            // Changing Params after the presentation exists must show in GostParameters. A
            // parameter set not in the known lists shows as the bare dotted identifier.
            publicKey512.Params.Value = new DerObjectIdentifier("1.2.643.99.1").GetDerEncoded();
            Assert.Equal("1.2.643.99.1", ((GostPublicKeyPresentation)pair512.PublicKeyPresentation).GostParameters);

            var secretKey = new GostSecretKey();
            secretKey.Params.Value = new DerObjectIdentifier("1.2.643.7.1.2.5.1.1").GetDerEncoded();
            // A GOST secret key gets its own presentation type, named from the third parameter
            // list.
            var secret = Assert.IsType<GostSecretKeyPresentation>(PresentationHelper.GetSecretKeyPresentation(secretKey));
            Assert.Equal("TC26 Z (1.2.643.7.1.2.5.1.1)", secret.GostParameters);

            // Lookups use SingleOrDefault: a value listed twice would break every GOST key view.
            foreach (var list in new[] { DomainParametersPresentation.Gost3410Parameters, DomainParametersPresentation.Gost3410_2012_512_Parameters, DomainParametersPresentation.Gost28147Parameters })
                Assert.Equal(list.Count, list.Select(p => Utils.ToHexString(p.Value)).Distinct().Count());

            // An RSA public key paired with a GOST private key, and a pair with neither key, must
            // both throw ArgumentException.
            Assert.Throws<ArgumentException>(() => PresentationHelper.GetKeyPairPresentation(new KeyPair(new RSAPublicKey(), privateKey)));
            Assert.Throws<ArgumentException>(() => PresentationHelper.GetKeyPairPresentation(new KeyPair(null, null)));
        }

        [Fact]
        public void SortKeysAndCertificates_GroupsObjectsIntoContainers()
        {
            var rsaPublic = WithId(new RSAPublicKey(), 1);
            rsaPublic.ModulusBits.Value = 2048;
            // Two RSA keys share ID 1 with the first certificate, the AES key has ID 5, and the
            // GostEcDsa pair has ID 2. The second certificate's ID 3 matches no key.
            var keys = new List<Key> { rsaPublic, WithId(new RSAPrivateKey(), 1), WithId(new SecretKey(CKK.AES), 5), WithId(new GostEcDsaPublicKey(), 2), WithId(new GostEcDsaPrivateKey(), 2) };
            var certificates = new[] { Certificate(MakeCertificate("Петров П.П."), 1), Certificate(MakeCertificate("Сидоров С.С."), 3) };

            ContainerHelper.SortKeysAndCertificates(keys, certificates, out var containers, out var secretKeys, out var keyPairs, out var lonelyCertificates);

            // Only the RSA pair has a certificate with its ID, so it forms the single container,
            // named after the certificate.
            var container = Assert.Single(containers);
            Assert.Same(rsaPublic, container.KeyPair.PublicKey);
            Assert.StartsWith("Петров П.П. (до 01.02.2027)", container.DisplayName);
            // The pair's name takes the 2048-bit size from the public key's ModulusBits.
            Assert.Equal(string.Format("{0} (key1); {1}: 2048", Resources.RsaKeyPair, Resources.ModulusBits), PresentationHelper.GetKeyPairPresentation(container.KeyPair).DisplayName);
            Assert.Equal("key5", Assert.Single(secretKeys).Label);
            // The GostEcDsa pair has no certificate, so it lands among the bare key pairs.
            Assert.IsType<GostEcDsaKeyPairPresentation>(Assert.Single(keyPairs));
            // The certificate with ID 3 has no key, so it is listed alone.
            Assert.Equal("Сидоров С.С.", Assert.Single(lonelyCertificates).Owner);

            // A private key with no matching public key still forms a key pair. Its name has no
            // size part, since there is no public key to give ModulusBits.
            keys.Add(WithId(new RSAPrivateKey(), 4));
            ContainerHelper.SortKeysAndCertificates(keys, certificates, out containers, out secretKeys, out keyPairs, out lonelyCertificates);
            Assert.Equal(string.Format("{0} (key4)", Resources.RsaKeyPair), keyPairs.Last().DisplayName);
        }
    }
}
