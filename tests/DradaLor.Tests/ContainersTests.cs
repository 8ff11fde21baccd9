/*
 * Drives container and certificate handling of MainForm against SoftHSM tokens that the shared
 * SoftHsmFixture creates, one new token per test label. Certificates and key pairs are built in
 * memory with BouncyCastle and imported through MainForm's static helpers. They are then read back
 * either from the token's objects or from the tree views after a refresh handler runs. Private
 * handlers and controls are reached by name through the Reflect helpers, so renaming them in
 * MainForm breaks these tests at run time rather than at compile time. The reissue check needs no
 * token at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Net.Sf;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;
using static DradaLor.Tests.Reflect;

namespace DradaLor.Tests
{
    /// <summary>
    /// Tests in one xUnit collection are not run in parallel with each other, so tests sharing the
    /// fixture's SoftHSM setup and token manager do not interleave.
    /// </summary>
    [Collection("SoftHSM")]
    public class ContainersTests
    {
        private readonly SoftHsmFixture fixture;

        public ContainersTests(SoftHsmFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Builds a 1024-bit RSA key pair and a certificate whose issuer and subject are both
        /// CN=commonName, signed with SHA256withRSA by its own private key, which is handed back
        /// for PKCS#12 packing. Validity runs in UTC from one day before now to a year ahead, so
        /// the certificate is already valid when the code under test reads it.
        /// </summary>
        private static X509Certificate SelfSigned(string commonName, out AsymmetricKeyParameter privateKey)
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            var keys = generator.GenerateKeyPair();
            privateKey = keys.Private;
            var name = new X509Name("CN=" + commonName);
            var certificate = new X509V3CertificateGenerator();
            certificate.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            certificate.SetIssuerDN(name);
            certificate.SetSubjectDN(name);
            certificate.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            certificate.SetNotAfter(DateTime.UtcNow.AddYears(1));
            certificate.SetPublicKey(keys.Public);
            return certificate.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private));
        }

        /// <summary>
        /// Labels are gathered class by class: certificates, then public keys, then private keys.
        /// The arrays the tests compare against follow that order, and one imported PKCS#12 entry
        /// yields three labels, one per object.
        /// </summary>
        private static string[] Labels(Token token)
        {
            return new[] { CKO.CERTIFICATE, CKO.PUBLIC_KEY, CKO.PRIVATE_KEY }.SelectMany(c => token.FindObjects(c)).Select(o => o.Label.StringValue).ToArray();
        }

        [Fact]
        public void Pkcs12ImportsAsOneContainerThatRenamesAndDeletes()
        {
            var token = fixture.NewToken("containers");
            // The user login comes first because PKCS#11 shows private objects only to a logged-in
            // session, and the label checks below count private keys.
            token.Login(SoftHsmFixture.Secure(SoftHsmFixture.UserPin));
            var certificate = SelfSigned("Иванов", out var privateKey);
            var store = new Pkcs12StoreBuilder().Build();
            store.SetKeyEntry("alias", new AsymmetricKeyEntry(privateKey), new[] { new X509CertificateEntry(certificate) });
            var pfx = new MemoryStream();
            store.Save(pfx, "secret".ToCharArray(), new SecureRandom());

            // A wrong password must raise InvalidDataException and write nothing: the next
            // assertion expects the token still to hold no certificate, public key or private key.
            Assert.Throws<InvalidDataException>(() => MainForm.ImportPkcs12(token, pfx.ToArray(), "wrong".ToCharArray()));
            Assert.Empty(Labels(token));
            MainForm.ImportPkcs12(token, pfx.ToArray(), "secret".ToCharArray());

            var form = fixture.NewMainForm();
            Handle(form, "refreshContainersMenuItem_Click");
            // Single() fails unless the imported key and certificate appear as exactly one
            // container node; its Tag carries both halves of the key pair, and the node has two
            // children.
            var node = Field<TreeView>(form, "tvContainers").Nodes.Cast<TreeNode>().Single();
            var container = (ContainerPresentation)node.Tag;
            Assert.Equal(2, node.Nodes.Count);
            Assert.NotNull(container.KeyPair.PrivateKey);
            Assert.NotNull(container.KeyPair.PublicKey);
            // Each of the three objects takes its label from the certificate's common name.
            Assert.Equal(new[] { "Иванов", "Иванов", "Иванов" }, Labels(token));

            // The label-edit handler is called directly with the new text; the rename must reach
            // the certificate and both keys, not only the tree node.
            Call(form, "tvContainers_AfterLabelEdit", form, new NodeLabelEditEventArgs(node, "Новое имя"));
            Assert.Equal(new[] { "Новое имя", "Новое имя", "Новое имя" }, Labels(token));

            // Deleting through the container must remove all three objects, leaving no labels.
            MainForm.DeleteContainer(token, container);
            Assert.Empty(Labels(token));
        }

        [Fact]
        public void CertificatesAddAsTrustedOrPersonalAndRejectOtherFiles()
        {
            var token = fixture.NewToken("certificates");
            var pem = new StringWriter();
            new PemWriter(pem).WriteObject(SelfSigned("Личный", out _));
            // The authority certificate goes in as DER bytes and the user certificate as PEM text,
            // so both input forms are covered; the boolean chooses the category, true for an
            // authority and false for the token user.
            MainForm.ImportCertificate(token, SelfSigned("Тестовый УЦ", out _).GetEncoded(), true);
            MainForm.ImportCertificate(token, System.Text.Encoding.ASCII.GetBytes(pem.ToString()), false);
            // Four arbitrary bytes are neither DER nor PEM and must be refused with
            // UnsupportedCertificateException.
            Assert.Throws<UnsupportedCertificateException>(() => MainForm.ImportCertificate(token, new byte[] { 1, 2, 3, 4 }, false));

            var form = fixture.NewMainForm();
            Handle(form, "refreshCertificatesMenuItem_Click");
            // Keys are the certificate labels, which match the common names given to SelfSigned;
            // ToDictionary throws on a repeated label, so the two certificates must also come out
            // with distinct labels.
            var categories = Field<TreeView>(form, "tvCertificates").Nodes.Cast<TreeNode>()
                .ToDictionary(n => ((CertificatePresentation)n.Tag).Certificate.Label.StringValue, n => ((CertificatePresentation)n.Tag).Certificate.CertificateCategory.Value);
            Assert.Equal(X509PublicKeyCertificate.CategoryAuthority, categories["Тестовый УЦ"]);
            Assert.Equal(X509PublicKeyCertificate.CategoryTokenUser, categories["Личный"]);
            // Both counts are 2: the refused bytes added neither a tree node nor an object on the
            // token.
            Assert.Equal(2, categories.Count);
            Assert.Equal(2, token.FindObjects(CKO.CERTIFICATE).Length);
        }

        [Fact]
        public void ReissueAddressIsFoundOnlyForListedIssuers()
        {
            // A known test issuer name must give an address, and an unknown name must give null.
            Assert.NotNull(MainForm.FindReissueAddress("Тестовый УЦ"));
            Assert.Null(MainForm.FindReissueAddress("Неизвестный УЦ"));
        }
    }
}
