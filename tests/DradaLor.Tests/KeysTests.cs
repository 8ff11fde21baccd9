/*
 * Checks key handling on the Keys tab and the certificate request path against SoftHSM tokens from
 * the shared fixture. Each token test takes a new token logged in as the user and creates keys
 * either through MainForm or directly through Token. It then reads them back by running the
 * refresh handler and inspecting the tree nodes' tags. The request test builds a subject with
 * CertificateRequestForm, has MainForm produce a PKCS#10 request signed on the token for an RSA
 * and an EC key pair, and parses it with BouncyCastle. The last test calls the static validators
 * of the key and request forms without any token, matching their results against resource strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using Xunit;
using static DradaLor.Tests.Reflect;

namespace DradaLor.Tests
{
    [Collection("SoftHSM")]
    public class KeysTests
    {
        /// <summary>
        /// DER-encoded object identifier handed as the EC parameters when the request test
        /// generates its ECDSA key pair; the RSA pair gets null there instead.
        /// </summary>
        private static readonly byte[] P256 = { 0x06, 0x08, 0x2A, 0x86, 0x48, 0xCE, 0x3D, 0x03, 0x01, 0x07 };

        private readonly SoftHsmFixture fixture;

        public KeysTests(SoftHsmFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Each label names a new token, so the tests never see each other's keys.
        /// </summary>
        private Token LoggedInToken(string label)
        {
            var token = fixture.NewToken(label);
            token.Login(SoftHsmFixture.Secure(SoftHsmFixture.UserPin));
            return token;
        }

        /// <summary>
        /// Runs the Keys tab refresh handler and returns only the top-level nodes of the tree; each
        /// key pair or secret key is expected as one such node.
        /// </summary>
        private static List<TreeNode> RefreshKeys(MainForm form)
        {
            Handle(form, "refreshKeysMenuItem_Click");
            return Field<TreeView>(form, "tvKeys").Nodes.Cast<TreeNode>().ToList();
        }

        [Fact]
        public void GeneratedRsaKeyPairIsListed()
        {
            var token = LoggedInToken("keys-pair");
            using (var form = fixture.NewMainForm())
            {
                // Generates a 1024-bit RSA pair labelled "rsa" through the form. The single listed
                // node should show the key-pair icon, contain "(rsa)" and end in "1024", the key
                // size.
                form.GenerateKeyPair(token, CKM.RSA_PKCS_KEY_PAIR_GEN, "rsa", 1024, null);
                var node = Assert.Single(RefreshKeys(form));
                Assert.IsType<RsaKeyPairPresentation>(node.Tag);
                Assert.Equal("key_pair_v2.png", node.ImageKey);
                Assert.Contains("(rsa)", node.Text);
                Assert.EndsWith("1024", node.Text);
            }
        }

        [Fact]
        public void StoredAndGeneratedSecretKeysAreListed()
        {
            var token = LoggedInToken("keys-secret");
            // The DES3 key is stored from 24 given bytes (1 to 24), while the AES key is generated
            // on the token, so one secret key of each origin is listed.
            MainForm.StoreSecretKey(token, CKK.DES3, "des3", Enumerable.Range(1, 24).Select(i => (byte)i).ToArray());
            token.GenerateKey(CKM.AES_KEY_GEN, "aes", new byte[] { 1 });
            using (var form = fixture.NewMainForm())
            {
                var keys = RefreshKeys(form).Select(n => (SecretKeyPresentation)n.Tag).ToList();
                // Types are sorted by enum value before comparing, DES3 (0x15) ahead of AES
                // (0x1F), so the tree's listing order does not matter.
                Assert.Equal(new[] { CKK.DES3, CKK.AES }, keys.Select(k => k.Key.KeyType.KeyType).OrderBy(k => k).ToArray());
                Assert.NotEmpty(keys.Single(k => k.Label == "des3").CheckValue);
                Assert.Contains(keys, k => k.Label == "aes");
            }
        }

        [Fact]
        public void CertificateRequestIsSignedOnTokenAndCarriesSubject()
        {
            var token = LoggedInToken("keys-request");
            // The e-mail is a single space; the request must leave that attribute out entirely,
            // while the INN value is kept.
            var subject = CertificateRequestForm.BuildSubject(new Dictionary<DerObjectIdentifier, string>
            {
                { X509Name.CN, "Иванов Иван Иванович" },
                { X509Name.C, "RU" },
                { CertificateRequestForm.InnOid, "123456789012" },
                { X509Name.E, " " }
            });
            // The RSA pair takes a size of 1024 and no parameters, while the EC pair takes size 0
            // and its curve from P256, so the same request code runs for both key types.
            foreach (var keyPair in new[]
            {
                token.GenerateKeyPair(CKM.RSA_PKCS_KEY_PAIR_GEN, "rsa", new byte[] { 2 }, 1024, null),
                token.GenerateKeyPair(CKM.ECDSA_KEY_PAIR_GEN, "ec", new byte[] { 3 }, 0, P256)
            })
            {
                var request = new Pkcs10CertificationRequest(MainForm.BuildCertificateRequest(token, keyPair, subject));
                // Verify checks the request's signature with the public key inside it, so it
                // passes only if the token signed with the matching private key.
                Assert.True(request.Verify());
                var name = request.GetCertificationRequestInfo().Subject;
                Assert.Equal(new[] { "Иванов Иван Иванович" }, name.GetValueList(X509Name.CN).Cast<string>());
                Assert.Empty(name.GetValueList(X509Name.E));
                var rdns = (Asn1Sequence)name.ToAsn1Object();
                // The INN is read from the last RDN: that RDN's set holds one attribute sequence,
                // whose second element is the value. That value must be a NumericString holding
                // exactly the twelve digits given.
                var inn = ((Asn1Sequence)((Asn1Set)rdns[rdns.Count - 1])[0])[1];
                Assert.Equal("123456789012", Assert.IsType<DerNumericString>(inn).GetString());
            }
        }

        [Fact]
        public void KeyValueAndSubjectChecks()
        {
            // "01020304050607zz" has 16 characters, but two are not hex digits, and 15 characters
            // cannot form whole bytes, so both give wrongKey.
            Assert.Equal(Resources.GenerateOrStoreKeyForm_wrongKey, GenerateOrStoreKeyForm.CheckKeyValue(CKM.DES_KEY_GEN, "01020304050607zz", out _));
            Assert.Equal(Resources.GenerateOrStoreKeyForm_wrongKey, GenerateOrStoreKeyForm.CheckKeyValue(CKM.DES_KEY_GEN, "010203040506070", out _));
            // For DES3, 32 hex characters are only 16 bytes, fewer than a 24-byte triple-length
            // key, giving keyTooShort; for AES, 40 characters are 20 bytes, no AES key size,
            // giving wrongKey.
            Assert.Equal(Resources.GenerateOrStoreKeyForm_keyTooShort, GenerateOrStoreKeyForm.CheckKeyValue(CKM.DES3_KEY_GEN, new string('A', 32), out _));
            Assert.Equal(Resources.GenerateOrStoreKeyForm_wrongKey, GenerateOrStoreKeyForm.CheckKeyValue(CKM.AES_KEY_GEN, new string('A', 40), out _));
            // Spaces are dropped before decoding: "00 11" plus 44 characters leaves 48 hex digits,
            // which decode to the 24 bytes checked next; null means the value was accepted.
            Assert.Null(GenerateOrStoreKeyForm.CheckKeyValue(CKM.AES_KEY_GEN, "00 11" + new string('a', 44), out var value));
            Assert.Equal(24, value.Length);

            // CheckField returns null for an accepted value and a resource message otherwise: a
            // blank common name counts as missing, while an empty locality is allowed.
            Assert.Equal(Resources.Validating_RequiredField, CertificateRequestForm.CheckField(X509Name.CN, " "));
            Assert.Null(CertificateRequestForm.CheckField(X509Name.L, ""));
            // An organization of 65 characters is one over the 64 limit; "XX" is refused as a
            // country code while "RU" passes, and "a@b" is refused as an e-mail.
            Assert.Equal(Resources.Validating_MustBeLessEqual64, CertificateRequestForm.CheckField(X509Name.O, new string('a', 65)));
            Assert.Equal(Resources.Validating_IncorrectCountryCode, CertificateRequestForm.CheckField(X509Name.C, "XX"));
            Assert.Null(CertificateRequestForm.CheckField(X509Name.C, "RU"));
            Assert.Equal(Resources.Validating_Incorrect_email, CertificateRequestForm.CheckField(X509Name.E, "a@b"));
            Assert.Null(CertificateRequestForm.CheckField(X509Name.E, "ivanov@example.ru"));
            // A SNILS with a letter is not numeric, a 14-digit OGRN has the wrong format, and a
            // 10-digit INN is accepted.
            Assert.Equal(Resources.Validating_MustBeNumeric, CertificateRequestForm.CheckField(CertificateRequestForm.SnilsOid, "1234567890a"));
            Assert.Equal(Resources.Validating_WrongFormat, CertificateRequestForm.CheckField(CertificateRequestForm.OgrnOid, "12345678901234"));
            Assert.Null(CertificateRequestForm.CheckField(CertificateRequestForm.InnOid, "1234567890"));
        }
    }
}
