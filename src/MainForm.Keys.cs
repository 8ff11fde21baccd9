/*
 * Partial MainForm code for the Keys tab and certificate requests. The refresh groups token keys
 * with certificates through ContainerHelper and lists only the keys and key pairs not bound to a
 * container. Generation and import run through GenerateOrStoreKeyForm with the token's mechanism
 * list, and key-pair generation runs on a worker task behind a modal busy window. A selected key
 * pair whose private key is present can sign a PKCS#10 request that is saved as PEM.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.IO.Pem;

namespace DradaLor
{
    public partial class MainForm
    {
        #region Ключи

        private void refreshKeysMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            tvKeys.BeginUpdate();
            tvKeys.Nodes.Clear();
            try
            {
                if (token != null)
                {
                    // Uses the same grouping as the Containers tab; keys that belong to a
                    // certificate container are left out here.
                    var keys = new[] { CKO.PUBLIC_KEY, CKO.PRIVATE_KEY, CKO.SECRET_KEY }.SelectMany(c => token.FindObjects(c)).OfType<Key>().ToList();
                    var certificates = token.FindObjects(CKO.CERTIFICATE).OfType<X509PublicKeyCertificate>().ToList();
                    ContainerHelper.SortKeysAndCertificates(keys, certificates, out _, out var restOfKeys, out var restOfKeyPairs, out _);
                    foreach (var key in restOfKeys)
                        AddKeyNode(key.DisplayName, "key.png", key);
                    foreach (var keyPair in restOfKeyPairs)
                        AddKeyNode(keyPair.DisplayName, "key_pair_v2.png", keyPair);
                }
            }
            catch (Exception excp)
            {
                logger.Error(excp, "Не удалось прочитать ключи токена");
            }
            tvKeys.EndUpdate();
            tvKeys_AfterSelect(tvKeys, null);
        }

        private void AddKeyNode(string text, string imageKey, object presentation)
        {
            tvKeys.Nodes.Add(new TreeNode(text) { ImageKey = imageKey, SelectedImageKey = imageKey, Tag = presentation });
        }

        private void tvKeys_AfterSelect(object sender, TreeViewEventArgs e)
        {
            bool loggedIn = IsSelectedTokenLoggedIn();
            var tag = tvKeys.SelectedNode?.Tag;
            // Creating keys needs login, and view and delete need any selected node. A certificate
            // request needs a key pair whose private half is present.
            storeKeyMenuItem.Enabled = generateKeyMenuItem.Enabled = generateKeyPairMenuItem.Enabled = loggedIn;
            viewKeyMenuItem.Enabled = deleteKeyMenuItem.Enabled = tag != null;
            certificateRequestMenuItem.Enabled = (tag as KeyPairPresentation)?.KeyPair.PrivateKey != null;
        }

        /// <summary>
        /// Sixteen bytes from the system random generator become the id of every generated or
        /// stored key.
        /// </summary>
        private static byte[] NewKeyId()
        {
            var id = new byte[16];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(id);
            return id;
        }

        private void addKeyMenuItem_Click(object sender, EventArgs e)
        {
            GenerateOrStoreKey(GenerateOrStoreKeyForm.Mode.StoreKey);
        }

        private void generateKeyMenuItem_Click(object sender, EventArgs e)
        {
            GenerateOrStoreKey(GenerateOrStoreKeyForm.Mode.GenerateKey);
        }

        private void generateKeyPairMenuItem_Click(object sender, EventArgs e)
        {
            GenerateOrStoreKey(GenerateOrStoreKeyForm.Mode.GenerateKeyPair);
        }

        private void GenerateOrStoreKey(GenerateOrStoreKeyForm.Mode mode)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                // The mode chosen by the menu item decides which of the three token calls runs
                // after OK. A failure in GetMechanismList is shown like any other error.
                using (var dialog = new GenerateOrStoreKeyForm(token.GetMechanismList(), mode))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    if (mode == GenerateOrStoreKeyForm.Mode.GenerateKeyPair)
                        GenerateKeyPair(token, dialog.Mechanism, dialog.KeyLabel, dialog.ModulusBits, dialog.Parameters);
                    else if (mode == GenerateOrStoreKeyForm.Mode.StoreKey)
                        StoreSecretKey(token, dialog.KeyType, dialog.KeyLabel, dialog.KeyValue);
                    else
                        token.GenerateKey(dialog.Mechanism, dialog.KeyLabel, NewKeyId());
                    logger.Info($"Ключ «{dialog.KeyLabel}» ({dialog.Mechanism}) записан на токен");
                }
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            // Reached after success or error, but not after Cancel, which returns from inside the
            // try.
            refreshKeysMenuItem_Click(this, EventArgs.Empty);
        }

        /// <summary>Генерирует ключевую пару в фоне, пока показано окно ожидания</summary>
        internal KeyPair GenerateKeyPair(Token token, CKM mechanism, string label, ulong modulusBits, byte[] parameters)
        {
            Task<KeyPair> task = null;
            using (var busyForm = new BusyForm { StartPosition = FormStartPosition.CenterParent })
            {
                // The label is found by name through a recursive search of the busy window's child
                // controls.
                busyForm.Controls.Find("busyLabel", true)[0].Text = Resources.BusyMessage;
                busyForm.Shown += (s, e) =>
                {
                    // Окно рисуется до начала генерации: пока она идёт, обращения к токену из окна ждут её
                    busyForm.Refresh();
                    // Generation starts only after the window is painted. ShowDialog blocks until
                    // the continuation closes the window on the UI thread through BeginInvoke.
                    task = Task.Run(() => token.GenerateKeyPair(mechanism, label, NewKeyId(), modulusBits, parameters));
                    // The continuation runs after success and failure alike, so the window always
                    // closes.
                    task.ContinueWith(t => busyForm.BeginInvoke(new Action(busyForm.Close)));
                };
                busyForm.ShowDialog(this);
            }
            // GetResult rethrows the generation exception itself rather than an
            // AggregateException, so GenerateOrStoreKey shows the original error.
            return task.GetAwaiter().GetResult();
        }

        internal static SecretKey StoreSecretKey(Token token, CKK keyType, string label, byte[] value)
        {
            // GOST 28147 keys use their own class; every other type takes the generic SecretKey
            // with the given key type.
            var key = keyType == CKK.GOST28147 ? new GostSecretKey() : new SecretKey(keyType);
            // Stored keys are persistent and private, may encrypt and decrypt, get a fresh random
            // id, and keep the raw value exactly as given.
            key.Token.Value = key.Private.Value = key.Encrypt.Value = key.Decrypt.Value = true;
            key.Label.StringValue = label;
            key.Id.Value = NewKeyId();
            key.Value.Value = value;
            token.CreateObject(key);
            return key;
        }

        private void viewKeyMenuItem_Click(object sender, EventArgs e)
        {
            var tag = tvKeys.SelectedNode?.Tag;
            if (tag == null)
                return;
            // The viewer gets the pair for key-pair nodes or the key for secret-key nodes, and
            // null in the other argument.
            using (var form = new ContainerContentForm((tag as KeyPairPresentation)?.KeyPair, null, (tag as SecretKeyPresentation)?.Key))
                form.ShowDialog(this);
        }

        private void deleteKeyMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            var tag = tvKeys.SelectedNode?.Tag;
            if (token == null || tag == null || !ConfirmAreYouSure())
                return;
            try
            {
                var keyPair = (tag as KeyPairPresentation)?.KeyPair;
                // A pair deletes its private half first, then its public half, skipping a missing
                // half. Any tag that is not a pair is cast to SecretKeyPresentation.
                foreach (var key in keyPair == null ? new Key[] { ((SecretKeyPresentation)tag).Key } : new Key[] { keyPair.PrivateKey, keyPair.PublicKey })
                    if (key != null)
                        token.DestroyObject(key);
                logger.Info("Ключ удалён с токена");
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            refreshKeysMenuItem_Click(this, EventArgs.Empty);
        }

        #endregion

        #region Запрос на сертификат

        private void certificateRequestMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            var keyPair = (tvKeys.SelectedNode?.Tag as KeyPairPresentation)?.KeyPair;
            if (token == null || keyPair?.PrivateKey == null)
                return;
            using (var form = new CertificateRequestForm())
            using (var dialog = new SaveFileDialog { Filter = "Запрос на сертификат (*.req;*.csr)|*.req;*.csr|Все файлы (*.*)|*.*", FileName = "request.req" })
            {
                // Asks for the subject first, then the file name, and cancelling either writes
                // nothing.
                if (form.ShowDialog(this) != DialogResult.OK || dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    var request = BuildCertificateRequest(token, keyPair, form.Subject);
                    using (var writer = new StreamWriter(dialog.FileName))
                        new PemWriter(writer).WriteObject(new PemObject("CERTIFICATE REQUEST", request));
                    logger.Info($"Запрос на сертификат сохранён в файл {dialog.FileName}");
                    MessageBox.Show(this, Resources.Success, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception excp)
                {
                    ShowError(excp);
                }
            }
        }

        /// <summary>Запрос PKCS#10 (DER), подписанный на токене закрытым ключом пары</summary>
        internal static byte[] BuildCertificateRequest(Token token, KeyPair keyPair, X509Name subject)
        {
            SubjectPublicKeyInfo publicKeyInfo;
            AlgorithmIdentifier signatureAlgorithm;
            var ecKey = keyPair.PublicKey as GostEcDsaPublicKey;
            // RSA: the public key is rebuilt from modulus and exponent bytes read as positive
            // numbers, and the request declares sha256WithRSAEncryption.
            if (keyPair.PublicKey is RSAPublicKey rsaKey)
            {
                publicKeyInfo = new SubjectPublicKeyInfo(new AlgorithmIdentifier(PkcsObjectIdentifiers.RsaEncryption, DerNull.Instance),
                    new RsaPublicKeyStructure(new BigInteger(1, rsaKey.Modulus.Value), new BigInteger(1, rsaKey.PublicExponent.Value)));
                signatureAlgorithm = new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha256WithRsaEncryption, DerNull.Instance);
            }
            else if (ecKey != null)
            {
                // EC: the curve parameters come from the EcParams DER, and the point is unwrapped
                // from its OCTET STRING to become the raw subjectPublicKey. The request declares
                // ecdsa-with-SHA256.
                publicKeyInfo = new SubjectPublicKeyInfo(new AlgorithmIdentifier(X9ObjectIdentifiers.IdECPublicKey, Asn1Object.FromByteArray(ecKey.EcParams.Value)),
                    Asn1OctetString.GetInstance(ecKey.EcPoint.Value).GetOctets());
                signatureAlgorithm = new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha256);
            }
            else
                throw new NotSupportedException("Запрос на сертификат поддерживается только для ключей RSA и ECDSA");

            // The empty attribute set means the request carries only the subject and the public
            // key.
            var info = new CertificationRequestInfo(subject, publicKeyInfo, new DerSet());
            var data = info.GetDerEncoded();
            byte[] signature;
            // RSA signing uses the combined SHA256_RSA_PKCS mechanism, so the token hashes the
            // data itself.
            if (ecKey == null)
                signature = token.Sign(keyPair.PrivateKey, CKM.SHA256_RSA_PKCS, data);
            else
            {
                // CKM_ECDSA signs an already computed hash and returns r and s concatenated with
                // equal lengths. They are re-encoded as a DER SEQUENCE of two INTEGERs. Example:
                // 64 bytes from a 256-bit curve give half = 32, with r in bytes 0 to 31 and s in
                // bytes 32 to 63.
                var rs = token.Sign(keyPair.PrivateKey, CKM.ECDSA, DigestUtilities.CalculateDigest("SHA-256", data));
                int half = rs.Length / 2;
                signature = new DerSequence(new DerInteger(new BigInteger(1, rs, 0, half)), new DerInteger(new BigInteger(1, rs, half, half))).GetDerEncoded();
            }
            // The signature goes into a BIT STRING, and the whole request is returned DER-encoded
            // for the caller to wrap as PEM.
            return new CertificationRequest(info, signatureAlgorithm, new DerBitString(signature)).GetDerEncoded();
        }

        #endregion
    }
}
