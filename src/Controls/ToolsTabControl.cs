/*
 * Offers two pages: one signs a chosen file with a token certificate and its private key, writing
 * a detached CMS signature next to the file; the other verifies a file against such a signature
 * using the certificates inside it. RefreshContent fills the certificate list from the selected,
 * logged-in token, keeping certificates that have a key with the same Id. Signing runs
 * BouncyCastle's CMS generator with TokenSigner, which buffers what the generator writes and signs
 * it on the token with SHA-256 RSA or ECDSA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using NLog;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;

namespace DradaLor.Controls
{
    /// <summary>Вкладка «Инструменты»: подпись файла на токене и проверка подписи</summary>
    public class ToolsTabControl : UserControl
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private TextBox tbSignFile;
        private TextBox tbVerifyFile;
        private TextBox tbSignature;
        private ComboBox cbCertificates;
        private Button btnSign;
        private ListView lvSignInfo;
        private ListView lvVerifyInfo;

        /// <summary>
        /// Read on each use, so the slot selected at that moment is used.
        /// </summary>
        public TokenManager TokenManager { get; set; }

        public ToolsTabControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both pages use the same table: caption, stretching input and button per row, with the
        /// result list filling the last row.
        /// </summary>
        private void InitializeComponent()
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var sign = AddPage(tabs, "Подписать файл");
            tbSignFile = AddFileRow(sign, 0, Resources.SignForm_FileToSign, "Все файлы (*.*)|*.*");
            cbCertificates = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "DisplayName" };
            sign.Controls.Add(new Label { Text = Resources.SignForm_Certificate, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            sign.Controls.Add(cbCertificates, 1, 1);
            btnSign = AddButton(sign, 2, "Подписать", btnSign_Click);
            lvSignInfo = AddInfoList(sign, 3);

            var verify = AddPage(tabs, "Проверить подпись");
            tbVerifyFile = AddFileRow(verify, 0, Resources.FileToBeSigned, "Все файлы (*.*)|*.*");
            tbSignature = AddFileRow(verify, 1, Resources.VerifySignatureForm_Signature, "Подпись (*.sig;*.p7s)|*.sig;*.p7s|Все файлы (*.*)|*.*");
            AddButton(verify, 2, "Проверить", btnVerify_Click);
            lvVerifyInfo = AddInfoList(verify, 3);

            Controls.Add(tabs);
            Name = "ToolsTabControl";
            Size = new System.Drawing.Size(600, 400);
        }

        private static TableLayoutPanel AddPage(TabControl tabs, string text)
        {
            var page = new TabPage(text) { UseVisualStyleBackColor = true };
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 4, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            // The first three rows size to their content; the fourth takes the remaining height
            // for the list.
            for (int i = 0; i < 3; i++)
                table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            page.Controls.Add(table);
            tabs.TabPages.Add(page);
            return table;
        }

        private static TextBox AddFileRow(TableLayoutPanel table, int row, string caption, string filter)
        {
            // Read-only: a path can only be set through the file dialog.
            var textBox = new TextBox { ReadOnly = true, Dock = DockStyle.Fill };
            var button = new Button { Text = "Обзор...", AutoSize = true };
            button.Click += (sender, e) =>
            {
                // The dialog is disposed after each use; cancelling keeps the previous path.
                using (var dialog = new OpenFileDialog { Filter = filter })
                    if (dialog.ShowDialog() == DialogResult.OK)
                        textBox.Text = dialog.FileName;
            };
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(textBox, 1, row);
            table.Controls.Add(button, 2, row);
            return textBox;
        }

        private static Button AddButton(TableLayoutPanel table, int row, string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
            button.Click += click;
            table.Controls.Add(button, 1, row);
            return button;
        }

        private static ListView AddInfoList(TableLayoutPanel table, int row)
        {
            var listView = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill, HeaderStyle = ColumnHeaderStyle.Nonclickable };
            listView.Columns.Add("Параметр", 200);
            listView.Columns.Add("Значение", 380);
            table.Controls.Add(listView, 0, row);
            // The list spans all three columns.
            table.SetColumnSpan(listView, 3);
            return listView;
        }

        /// <summary>Заполняет список парами «параметр, значение»</summary>
        private static void ShowInfo(ListView listView, params object[] rows)
        {
            listView.Items.Clear();
            // rows alternates caption and value, so it needs an even count; e.g. ("Имя", "a.txt",
            // "Размер", 10) gives two rows. Convert.ToString shows null as empty and formats
            // numbers and dates in the current culture.
            for (int i = 0; i < rows.Length; i += 2)
                listView.Items.Add(new ListViewItem(new[] { (string)rows[i], Convert.ToString(rows[i + 1]) }));
            listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        public void RefreshContent()
        {
            // Cleared first, so an absent or logged-out token leaves the list empty and signing
            // disabled.
            cbCertificates.Items.Clear();
            var token = TokenManager?.SelectedSlot?.Token;
            try
            {
                if (token != null && token.IsLoggedIn)
                {
                    // Keys are read once and matched against every certificate.
                    var keys = token.FindObjects(CKO.PRIVATE_KEY);
                    foreach (var certificate in token.FindObjects(CKO.CERTIFICATE).OfType<X509PublicKeyCertificate>())
                        if (FindPrivateKey(keys, certificate) != null)
                            cbCertificates.Items.Add(new CertificatePresentation(certificate));
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Ошибка чтения сертификатов токена");
            }
            if (cbCertificates.Items.Count > 0)
                cbCertificates.SelectedIndex = 0;
            // Signing is enabled only when at least one certificate has a key.
            btnSign.Enabled = cbCertificates.Items.Count > 0;
        }

        /// <summary>Закрытый ключ с тем же идентификатором, что у сертификата</summary>
        internal static PrivateKey FindPrivateKey(IEnumerable<P11Object> keys, X509PublicKeyCertificate certificate)
        {
            // Matching is by exact CKA_ID bytes; an object without an Id never matches, and the
            // first matching key wins.
            return keys.OfType<PrivateKey>().FirstOrDefault(k => k.Id.Value != null && certificate.Id.Value != null && k.Id.Value.SequenceEqual(certificate.Id.Value));
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            // Only the file choice is checked here; other problems surface as exceptions handled
            // by the catch below.
            if (tbSignFile.Text.Length == 0)
            {
                MessageBox.Show(this, Resources.SelectFileMessage, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var token = TokenManager.SelectedSlot?.Token;
            var certificate = (CertificatePresentation)cbCertificates.SelectedItem;
            try
            {
                // The key is looked up again on the token at signing time rather than kept from
                // RefreshContent.
                var signaturePath = SignFile(token, certificate.Certificate, FindPrivateKey(token.FindObjects(CKO.PRIVATE_KEY), certificate.Certificate), tbSignFile.Text);
                // This hash is computed separately on the token over the whole file, read fully
                // into memory. It is only displayed and is not part of the signature.
                var hash = token.Digest(CKM.SHA256, File.ReadAllBytes(tbSignFile.Text)).ToHexString();
                var info = new SignFileInfo(new FileInfo(tbSignFile.Text), CKM.SHA256, hash, certificate);
                ShowInfo(lvSignInfo, Resources.FileName, info.FileName, Resources.FilePath, info.FilePath, Resources.FileSize, info.FileSize,
                    Resources.FileCreatedTime, info.FileCreatedTime, Resources.FileModifiedTime, info.FileModifiedTime,
                    "Алгоритм хеширования", info.FileHashAlgorythm, Resources.SignForm_FileHash, info.FileHash,
                    Resources.Certificate_Subject, info.CertificateSubject, Resources.Certificate_SerialNumber, info.CertificateSerial,
                    Resources.Certificate_Thumbprint, info.CertificateHash, "Файл подписи", signaturePath);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Ошибка подписи файла");
                MessageBox.Show(this, ErrorMessagesHelper.GetErrorMessage(ex), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnVerify_Click(object sender, EventArgs e)
        {
            if (tbVerifyFile.Text.Length == 0 || tbSignature.Text.Length == 0)
            {
                MessageBox.Show(this, tbVerifyFile.Text.Length == 0 ? Resources.SelectFileMessage : Resources.SelectSignatureFileMessage,
                    Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Old results are cleared first, so a failure leaves the list empty.
            lvVerifyInfo.Items.Clear();
            try
            {
                var info = VerifyFile(tbVerifyFile.Text, tbSignature.Text);
                var message = info.IsValidSignature ? Resources.ValidSignatureMessage : Resources.InvalidSignatureMessage;
                ShowInfo(lvVerifyInfo, Resources.VerifySignatureForm_Validity, message, Resources.Certificate_Owner, info.CertificateOwner,
                    Resources.Certificate_Subject, info.CertificateSubject, Resources.Certificate_Issuer, info.CertificateIssuer,
                    Resources.Certificate_SerialNumber, info.CertificateSerial, Resources.Certificate_NotBefore, info.CertificateNotBefore.ToLocalTime(),
                    Resources.Certificate_NotAfter, info.CertificateNotAfter.ToLocalTime());
                MessageBox.Show(this, message, info.IsValidSignature ? Resources.Success : Resources.Warning, MessageBoxButtons.OK,
                    info.IsValidSignature ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Ошибка проверки подписи");
                MessageBox.Show(this, ErrorMessagesHelper.GetErrorMessage(ex), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>Подписывает файл на токене; кладёт рядом отсоединённую подпись CMS (.sig) и возвращает её путь</summary>
        internal static string SignFile(Token token, X509PublicKeyCertificate certificate, PrivateKey key, string filePath)
        {
            var cert = new X509CertificateParser().ReadCertificate(certificate.Value.Value);
            // Expiry is checked against UTC now before anything is sent to the token.
            if (cert.NotAfter < DateTime.UtcNow)
                throw new InvalidOperationException(Resources.ToolsTabControl_SignCertExpired);
            var generator = new CmsSignedDataGenerator();
            // The builder adds signed attributes, including the content digest, and passes their
            // encoding to TokenSigner, so the token signs those attributes rather than the file
            // bytes.
            generator.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder().Build(new TokenSigner(token, key), cert));
            // The signing certificate is embedded so that VerifyFile can find it inside the
            // signature.
            generator.AddCertificates(X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new[] { cert })));
            // false makes the signature detached: the file content is not included, so
            // verification needs the original file.
            var signedData = generator.Generate(new CmsProcessableFile(new FileInfo(filePath)), false);
            // An existing .sig file at this path is overwritten.
            var signaturePath = filePath + ".sig";
            File.WriteAllBytes(signaturePath, signedData.ContentInfo.GetEncoded(Asn1Encodable.Der));
            logger.Info("Файл {0} подписан, подпись {1}", filePath, signaturePath);
            return signaturePath;
        }

        /// <summary>Проверяет отсоединённую подпись CMS файла по сертификатам из самой подписи</summary>
        internal static SignFileInfo VerifyFile(string filePath, string signaturePath)
        {
            var data = File.ReadAllBytes(signaturePath);
            CmsSignedData signedData;
            List<SignerInformation> signers;
            IX509Store certificates;
            try
            {
                signedData = new CmsSignedData(new CmsProcessableFile(new FileInfo(filePath)), data);
                signers = signedData.GetSignerInfos().GetSigners().Cast<SignerInformation>().ToList();
                certificates = signedData.GetCertificates("Collection");
                // Having no signers is reported like an unreadable signature: any failure in this
                // block becomes an InvalidDataException with the localized message.
                if (signers.Count == 0)
                    throw new CmsException("Нет подписей");
            }
            catch (Exception e)
            {
                throw new InvalidDataException(Resources.Error_Pkcs7DataRead, e);
            }
            SignFileInfo result = null;
            foreach (var signer in signers)
            {
                // The signer's certificate must be carried in the signature. First throws
                // InvalidOperationException if none matches, and that reaches the caller's catch.
                var cert = certificates.GetMatches(signer.SignerID).Cast<X509Certificate>().First();
                bool valid;
                try
                {
                    // A CmsException from verification counts as an invalid signature instead of
                    // failing the whole check.
                    valid = signer.Verify(cert);
                }
                catch (CmsException e)
                {
                    logger.Warn(e, "Подпись не прошла проверку");
                    valid = false;
                }
                // The first signer's result is kept unless a later signer is invalid, so the last
                // invalid signer is reported if there is one; with all signers valid, the first
                // signer's certificate is shown.
                if (result == null || !valid)
                    result = new SignFileInfo(cert, valid);
            }
            return result;
        }

        /// <summary>Подпись на токене для генератора CMS: копит подписываемые атрибуты и подписывает их ключом токена</summary>
        private class TokenSigner : ISignatureFactory, IStreamCalculator, IBlockResult
        {
            private readonly Token token;
            private readonly PrivateKey key;
            private MemoryStream stream;

            public TokenSigner(Token token, PrivateKey key)
            {
                this.token = token;
                this.key = key;
            }

            /// <summary>
            /// Chooses the CMS algorithm and token mechanism: EC keys use ECDSA with SHA-256, and
            /// every other key type uses RSA PKCS#1 with SHA-256.
            /// </summary>
            private bool IsEc
            {
                get { return key.KeyType.KeyType == CKK.EC; }
            }

            public object AlgorithmDetails
            {
                // The RSA identifier carries explicit NULL parameters; the ECDSA identifier has
                // none.
                get { return IsEc ? new AlgorithmIdentifier(X9ObjectIdentifiers.ECDsaWithSha256) : new AlgorithmIdentifier(PkcsObjectIdentifiers.Sha256WithRsaEncryption, DerNull.Instance); }
            }

            public Stream Stream
            {
                get { return stream; }
            }

            /// <summary>
            /// Creates a fresh buffer for each signature; Stream is null until this is called. The
            /// generator writes the data to be signed into Stream, then calls GetResult and
            /// Collect.
            /// </summary>
            public IStreamCalculator CreateCalculator()
            {
                stream = new MemoryStream();
                return this;
            }

            public object GetResult()
            {
                // This same object acts as the result, so Collect reads the buffer filled through
                // Stream.
                return this;
            }

            public byte[] Collect()
            {
                var data = stream.ToArray();
                // For RSA, the token hashes and signs the raw buffered bytes in one mechanism.
                if (!IsEc)
                    return token.Sign(key, CKM.SHA256_RSA_PKCS, data);
                // ECDSA токена отдаёт r||s, в CMS нужна DER-последовательность {r, s}
                var rs = token.Sign(key, CKM.ECDSA, DigestUtilities.CalculateDigest("SHA-256", data));
                // For EC, the digest is computed here and only it is signed. r and s are the two
                // equal halves, each read as unsigned; a 64-byte result gives 32-byte r and s.
                int half = rs.Length / 2;
                return new DerSequence(new DerInteger(new BigInteger(1, rs, 0, half)), new DerInteger(new BigInteger(1, rs, half, half))).GetDerEncoded();
            }

            /// <summary>
            /// Copies into the caller's buffer, which needs room for the whole signature from
            /// offset, and returns its length.
            /// </summary>
            public int Collect(byte[] destination, int offset)
            {
                var result = Collect();
                result.CopyTo(destination, offset);
                return result.Length;
            }
        }
    }
}
