/*
 * Tests signing and verifying files from the Tools tab. TokenWithCertificate fills a new token
 * with a software-generated RSA or EC key and a matching self-signed certificate under the same
 * ID. ToolsTabControl lists that certificate, signs a temporary file into a detached ".sig" file,
 * and VerifyFile checks it. Failure cases cover an altered file, an unreadable signature and an
 * expired certificate.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradaLor.Controls;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;
using static DradaLor.Tests.Reflect;

namespace DradaLor.Tests
{
    [Collection("SoftHSM")]
    public class ToolsTests
    {
        private readonly SoftHsmFixture fixture;

        public ToolsTests(SoftHsmFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A logged-in token with a software-made private key and its self-signed certificate, one ID</summary>
        private Token TokenWithCertificate(string label, bool ec, DateTime notAfter)
        {
            var token = fixture.NewToken(label);
            token.Login(SoftHsmFixture.Secure(SoftHsmFixture.UserPin));
            // EC keys use the P-256 curve and RSA keys are 1024 bits.
            var generator = GeneratorUtilities.GetKeyPairGenerator(ec ? "EC" : "RSA");
            generator.Init(ec ? new ECKeyGenerationParameters(X9ObjectIdentifiers.Prime256v1, new SecureRandom()) : new KeyGenerationParameters(new SecureRandom(), 1024));
            var pair = generator.GenerateKeyPair();
            var name = new X509Name("CN=" + label);
            var certificateGenerator = new X509V3CertificateGenerator();
            certificateGenerator.SetSerialNumber(BigInteger.One);
            certificateGenerator.SetIssuerDN(name);
            certificateGenerator.SetSubjectDN(name);
            // The certificate is valid for the year that ends at notAfter, so a past notAfter
            // yields an expired certificate.
            certificateGenerator.SetNotBefore(notAfter.AddYears(-1));
            certificateGenerator.SetNotAfter(notAfter);
            certificateGenerator.SetPublicKey(pair.Public);
            var cert = certificateGenerator.Generate(new Asn1SignatureFactory(ec ? "SHA256withECDSA" : "SHA256withRSA", pair.Private));

            PrivateKey key;
            if (ec)
            {
                // The EC private key is stored with the curve identifier in EcParams and the
                // private scalar D as unsigned bytes.
                var ecKey = new GostEcDsaPrivateKey();
                ecKey.EcParams.Value = X9ObjectIdentifiers.Prime256v1.GetDerEncoded();
                ecKey.Value.Value = ((ECPrivateKeyParameters)pair.Private).D.ToByteArrayUnsigned();
                key = ecKey;
            }
            else
            {
                // Every CRT component is copied as unsigned big-endian bytes, matching what the
                // RSAPrivateKey attributes hold.
                var p = (RsaPrivateCrtKeyParameters)pair.Private;
                var rsaKey = new RSAPrivateKey();
                rsaKey.Modulus.Value = p.Modulus.ToByteArrayUnsigned();
                rsaKey.PublicExponent.Value = p.PublicExponent.ToByteArrayUnsigned();
                rsaKey.PrivateExponent.Value = p.Exponent.ToByteArrayUnsigned();
                rsaKey.Prime1.Value = p.P.ToByteArrayUnsigned();
                rsaKey.Prime2.Value = p.Q.ToByteArrayUnsigned();
                rsaKey.Exponent1.Value = p.DP.ToByteArrayUnsigned();
                rsaKey.Exponent2.Value = p.DQ.ToByteArrayUnsigned();
                rsaKey.Coefficient.Value = p.QInv.ToByteArrayUnsigned();
                key = rsaKey;
            }
            // The key is a private, persistent signing key. It gets ID 1, the same ID the
            // certificate below gets.
            key.Token.Value = true;
            key.Private.Value = true;
            key.Sign.Value = true;
            key.Id.Value = new byte[] { 1 };
            token.CreateObject(key);
            var certificate = new X509PublicKeyCertificate();
            certificate.Token.Value = true;
            certificate.Id.Value = new byte[] { 1 };
            certificate.Subject.Value = cert.SubjectDN.GetDerEncoded();
            certificate.Value.Value = cert.GetEncoded();
            token.CreateObject(certificate);
            return token;
        }

        private static string NewFile(string text)
        {
            // A GUID in the name keeps every file distinct within the shared temp folder.
            var path = Path.Combine(Path.GetTempPath(), "tools-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Signs a new file as the Sign button does: the certificate chosen from the tab's list and its key</summary>
        private string SignNewFile(Token token, ToolsTabControl control)
        {
            // Takes the first certificate the tab lists and finds its private key among the
            // token's private keys, as the Sign button does. SignFile must return the file path
            // with ".sig" appended.
            var certificate = ((CertificatePresentation)Field<ComboBox>(control, "cbCertificates").Items[0]).Certificate;
            var path = NewFile("Документ для подписи");
            Assert.Equal(path + ".sig", ToolsTabControl.SignFile(token, certificate, ToolsTabControl.FindPrivateKey(token.FindObjects(CKO.PRIVATE_KEY), certificate), path));
            return path;
        }

        [Fact]
        public void SignedFileVerifies()
        {
            foreach (var ec in new[] { false, true })
            {
                var token = TokenWithCertificate(ec ? "tools-ec" : "tools-rsa", ec, DateTime.UtcNow.AddYears(1));
                var control = new ToolsTabControl { TokenManager = fixture.TokenManager };
                // While the token is logged out, the tab must list no certificates and keep Sign
                // disabled. After login it must list the certificate.
                token.Logout();
                control.RefreshContent();
                Assert.Empty(Field<ComboBox>(control, "cbCertificates").Items);
                Assert.False(Field<Button>(control, "btnSign").Enabled);
                token.Login(SoftHsmFixture.Secure(SoftHsmFixture.UserPin));
                control.RefreshContent();
                var path = SignNewFile(token, control);
                // The signature must verify and name the certificate's common name as the owner.
                var info = ToolsTabControl.VerifyFile(path, path + ".sig");
                Assert.True(info.IsValidSignature);
                Assert.Equal(ec ? "tools-ec" : "tools-rsa", info.CertificateOwner);
            }
        }

        [Fact]
        public void ChangedFileDoesNotVerify()
        {
            var token = TokenWithCertificate("tools-changed", false, DateTime.UtcNow.AddYears(1));
            var control = new ToolsTabControl { TokenManager = fixture.TokenManager };
            control.RefreshContent();
            var path = SignNewFile(token, control);
            // Appending one character after signing must make verification fail.
            File.AppendAllText(path, ".");
            Assert.False(ToolsTabControl.VerifyFile(path, path + ".sig").IsValidSignature);
        }

        [Fact]
        public void UnreadableSignatureFileIsReported()
        {
            var path = NewFile("Документ");
            // A signature file that is plain text must raise InvalidDataException, which the
            // message helper maps to Error_Pkcs7DataRead.
            var e = Assert.Throws<InvalidDataException>(() => ToolsTabControl.VerifyFile(path, NewFile("не подпись")));
            Assert.Equal(Resources.Error_Pkcs7DataRead, ErrorMessagesHelper.GetErrorMessage(e));
        }

        [Fact]
        public void ExpiredCertificateIsRefused()
        {
            var token = TokenWithCertificate("tools-expired", false, DateTime.UtcNow.AddDays(-1));
            var certificate = token.FindObjects(CKO.CERTIFICATE).OfType<X509PublicKeyCertificate>().Single();
            var path = NewFile("Документ");
            // A certificate that ended yesterday must be refused with
            // ToolsTabControl_SignCertExpired, and no ".sig" file may be written.
            var e = Assert.Throws<InvalidOperationException>(() => ToolsTabControl.SignFile(token, certificate, ToolsTabControl.FindPrivateKey(token.FindObjects(CKO.PRIVATE_KEY), certificate), path));
            Assert.Equal(Resources.ToolsTabControl_SignCertExpired, e.Message);
            Assert.False(File.Exists(path + ".sig"));
        }
    }
}
