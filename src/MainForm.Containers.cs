/*
 * Partial MainForm code for the Containers and Certificates tabs of the selected token. The
 * refresh handlers read key and certificate objects from the token, group them through
 * ContainerHelper and fill tree views. The node Tags hold the presentation objects that the
 * selection, view, rename, delete and reissue handlers read back. Imports go through ImportPkcs12
 * or ImportCertificate, which turn BouncyCastle-parsed data into PKCS#11 objects. Every action
 * that changes the token ends by calling the matching refresh handler, and that handler re-runs
 * AfterSelect to reset which menu items are enabled.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using UnsupportedCertificateException = Net.Sf.UnsupportedCertificateException;
using BcCertificate = Org.BouncyCastle.X509.X509Certificate;

namespace DradaLor
{
    public partial class MainForm
    {
        #region Контейнеры

        /// <summary>
        /// Clears and rebuilds the container tree. A read failure is only logged and leaves the
        /// tree empty. The closing AfterSelect call, with null event args, recomputes menu state
        /// for the tree, which now has no selected node.
        /// </summary>
        private void refreshContainersMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            tvContainers.BeginUpdate();
            tvContainers.Nodes.Clear();
            try
            {
                if (token != null)
                    FillContainers(token);
            }
            catch (Exception excp)
            {
                logger.Error(excp, "Не удалось прочитать контейнеры токена");
            }
            // Reached on both paths because the catch above takes every exception, so drawing
            // always resumes.
            tvContainers.EndUpdate();
            tvContainers_AfterSelect(tvContainers, null);
        }

        /// <summary>
        /// Lists public, private and secret keys plus X.509 certificates and hands the certificates
        /// to tokenManager. ContainerHelper then pairs keys with certificates. Only the paired
        /// containers are shown here; the leftover keys and pairs are dropped through the out _
        /// arguments and appear on the Keys tab instead.
        /// </summary>
        private void FillContainers(Token token)
        {
            var keys = new[] { CKO.PUBLIC_KEY, CKO.PRIVATE_KEY, CKO.SECRET_KEY }.SelectMany(c => token.FindObjects(c)).OfType<Key>().ToList();
            var certificates = token.FindObjects(CKO.CERTIFICATE).OfType<X509PublicKeyCertificate>().ToList();
            tokenManager.RememberCertificates(token, certificates);
            ContainerHelper.SortKeysAndCertificates(keys, certificates, out var containers, out _, out _, out _);
            foreach (var container in containers)
                AddContainerNode(container, "box.png");
            // Containers found through the token's own list of container names get the box2 icon,
            // which sets them apart from containers built from paired objects.
            foreach (var container in ContainerHelper.GetCryptoProContainers(token, token.GetCryptoProContainerNames()))
                AddContainerNode(container, "box2.png");
        }

        /// <summary>
        /// The child nodes for the certificate and the key pair carry the same container as Tag.
        /// Selecting a child therefore still yields SelectedContainer, so view, reissue and delete
        /// work from a child too. Rename checks Parent and accepts only the top node.
        /// </summary>
        private void AddContainerNode(IContainerPresentation container, string imageKey)
        {
            var node = NewNode(container.DisplayName, imageKey, container);
            if (container.Certificate != null)
                node.Nodes.Add(NewNode(new CertificatePresentation(container.Certificate).DisplayName, "certificate.png", container));
            if (container.KeyPair != null)
                node.Nodes.Add(NewNode(PresentationHelper.GetKeyPairPresentation(container.KeyPair).DisplayName, "key_pair_v2.png", container));
            tvContainers.Nodes.Add(node);
        }

        private static TreeNode NewNode(string text, string imageKey, object tag)
        {
            return new TreeNode(text) { ImageKey = imageKey, SelectedImageKey = imageKey, Tag = tag };
        }

        private IContainerPresentation SelectedContainer
        {
            // Null when nothing is selected or when the selected node's Tag is not a container
            // presentation.
            get { return tvContainers.SelectedNode?.Tag as IContainerPresentation; }
        }

        /// <summary>
        /// Adding needs only a logged-in token, and view and reissue need any container. Rename and
        /// delete also require the presentation to be a ContainerPresentation, so containers of any
        /// other IContainerPresentation type stay read-only here.
        /// </summary>
        private void tvContainers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            bool loggedIn = IsSelectedTokenLoggedIn();
            var container = SelectedContainer;
            addContainerMenuItem.Enabled = loggedIn;
            viewContainerMenuItem.Enabled = extendContainerMenuItem.Enabled = container != null;
            renameContainerMenuItem.Enabled = deleteContainerMenuItem.Enabled = loggedIn && container is ContainerPresentation;
        }

        /// <summary>
        /// A right click selects the clicked node first, which fires AfterSelect, so menu actions
        /// and their enabled state follow that node rather than the earlier selection.
        /// </summary>
        private void tvContainers_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                tvContainers.SelectedNode = e.Node;
        }

        /// <summary>
        /// The flow is choose a file, ask for the password, import, then refresh. Cancelling either
        /// prompt returns before the refresh.
        /// </summary>
        private void addContainerMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            using (var dialog = new OpenFileDialog { Filter = "PKCS#12 (*.pfx;*.p12)|*.pfx;*.p12" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                var password = AskFilePassword();
                if (password == null)
                    return;
                try
                {
                    ImportPkcs12(token, File.ReadAllBytes(dialog.FileName), password);
                    logger.Info($"Контейнер из файла {dialog.FileName} записан на токен");
                }
                catch (Exception excp)
                {
                    ShowError(excp);
                }
                finally
                {
                    // The password characters are zeroed after the attempt, whether the import
                    // succeeded or failed.
                    Array.Clear(password, 0, password.Length);
                }
            }
            // The refresh also runs after a failed import, so the tree always matches what is on
            // the token.
            refreshContainersMenuItem_Click(this, EventArgs.Empty);
        }

        /// <summary>Спрашивает пароль файла PKCS#12; null, если пользователь отказался</summary>
        private char[] AskFilePassword()
        {
            // Builds a small modal dialog in code. AcceptButton and CancelButton map Enter and
            // Escape to OK and Cancel.
            using (var form = new Form { Text = "Пароль файла", ClientSize = new Size(300, 96), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.CenterParent })
            {
                var tbPassword = new TextBox { Location = new Point(12, 34), Size = new Size(276, 20), UseSystemPasswordChar = true };
                var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 64), Size = new Size(75, 23) };
                var btnCancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(213, 64), Size = new Size(75, 23) };
                form.Controls.AddRange(new Control[] { new Label { Text = "Введите пароль файла:", AutoSize = true, Location = new Point(12, 12) }, tbPassword, btnOk, btnCancel });
                form.AcceptButton = btnOk;
                form.CancelButton = btnCancel;
                // An empty entry still returns an empty array, not null; only Cancel or closing
                // the dialog yields null.
                return form.ShowDialog(this) == DialogResult.OK ? tbPassword.Text.ToCharArray() : null;
            }
        }

        /// <summary>Записывает ключевую пару и сертификат из файла PKCS#12 на токен с общими Id и меткой</summary>
        internal static void ImportPkcs12(Token token, byte[] pfx, char[] password)
        {
            Pkcs12Store store;
            try
            {
                // An IOException while parsing the store is rethrown as InvalidDataException with
                // the incorrect-password resource message, keeping the original as the inner
                // exception.
                store = new Pkcs12Store(new MemoryStream(pfx), password);
            }
            catch (IOException e)
            {
                throw new InvalidDataException(Resources.FilePasswordIncorrectMessage, e);
            }
            // Only the first alias that holds a private key is imported and other entries are
            // ignored. A key without a certificate, or a file without any key, is rejected.
            var alias = store.Aliases.Cast<string>().FirstOrDefault(store.IsKeyEntry);
            var certificate = alias == null ? null : store.GetCertificate(alias)?.Certificate;
            if (certificate == null)
                throw new UnsupportedCertificateException("В файле нет ключа с сертификатом");

            // The label is the subject's first CN, falling back to the alias when the subject has
            // none.
            var label = GetCommonName(certificate.SubjectDN) ?? alias;
            // The certificate and both keys share this id and the label, so the three can be
            // matched as one container.
            var id = GetCertificateId(certificate);
            var subject = certificate.SubjectDN.GetDerEncoded();
            PublicKey publicKey;
            PrivateKey privateKey;
            // The type of the key under the chosen alias decides which PKCS#11 key classes are
            // built below.
            switch (store.GetKey(alias).Key)
            {
                // RSA: the modulus and public exponent go to both objects, and every CRT component
                // goes to the private key as unsigned big-endian bytes. The public key may encrypt
                // and the private key may decrypt.
                case RsaPrivateCrtKeyParameters rsa:
                    publicKey = new RSAPublicKey { Modulus = { Value = rsa.Modulus.ToByteArrayUnsigned() }, PublicExponent = { Value = rsa.PublicExponent.ToByteArrayUnsigned() }, Encrypt = { Value = true } };
                    privateKey = new RSAPrivateKey
                    {
                        Modulus = { Value = rsa.Modulus.ToByteArrayUnsigned() },
                        PublicExponent = { Value = rsa.PublicExponent.ToByteArrayUnsigned() },
                        PrivateExponent = { Value = rsa.Exponent.ToByteArrayUnsigned() },
                        Prime1 = { Value = rsa.P.ToByteArrayUnsigned() },
                        Prime2 = { Value = rsa.Q.ToByteArrayUnsigned() },
                        Exponent1 = { Value = rsa.DP.ToByteArrayUnsigned() },
                        Exponent2 = { Value = rsa.DQ.ToByteArrayUnsigned() },
                        Coefficient = { Value = rsa.QInv.ToByteArrayUnsigned() },
                        Decrypt = { Value = true }
                    };
                    break;
                // An EC private key takes its curve parameters and public point from the
                // certificate, not from the key, and is written as GOST EC objects. The point is
                // encoded uncompressed and wrapped in a DER OCTET STRING for EcPoint, while the
                // private scalar D is stored as unsigned bytes.
                case ECPrivateKeyParameters ec:
                    var ecParams = certificate.CertificateStructure.SubjectPublicKeyInfo.AlgorithmID.Parameters.GetDerEncoded();
                    var point = ((ECPublicKeyParameters)certificate.GetPublicKey()).Q.GetEncoded(false);
                    publicKey = new GostEcDsaPublicKey { EcParams = { Value = ecParams }, EcPoint = { Value = new DerOctetString(point).GetDerEncoded() } };
                    privateKey = new GostEcDsaPrivateKey { EcParams = { Value = ecParams }, Value = { Value = ec.D.ToByteArrayUnsigned() } };
                    break;
                // Any other key type is rejected before anything is written to the token.
                default:
                    throw new UnsupportedCertificateException("Тип ключа не поддерживается");
            }
            // Both keys carry the certificate's DER-encoded subject.
            publicKey.Subject.Value = privateKey.Subject.Value = subject;
            // The private key is sensitive and private and may sign, the public key is public and
            // may verify. Token = true below makes all three objects persistent instead of
            // session-only.
            publicKey.Verify.Value = privateKey.Sign.Value = privateKey.Sensitive.Value = privateKey.Private.Value = true;
            publicKey.Private.Value = false;
            foreach (var key in new Key[] { publicKey, privateKey })
            {
                key.Token.Value = true;
                key.Id.Value = id;
                key.Label.StringValue = label;
            }
            // Objects are created in the order certificate, private key, public key. If any
            // creation fails, CreateObjects removes the objects already made.
            CreateObjects(token, NewCertificateObject(certificate, label, id, X509PublicKeyCertificate.CategoryTokenUser), privateKey, publicKey);
        }

        /// <summary>Создаёт объекты на токене; при ошибке удаляет уже созданные</summary>
        private static void CreateObjects(Token token, params P11Object[] objects)
        {
            try
            {
                foreach (var obj in objects)
                    token.CreateObject(obj);
            }
            catch
            {
                // Cleanup relies on Handle staying 0 until CreateObject succeeds, so only objects
                // that received a handle are destroyed. The original exception is then rethrown.
                foreach (var obj in objects.Where(o => o.Handle != 0))
                    token.DestroyObject(obj);
                throw;
            }
        }

        /// <summary>
        /// Builds a persistent, public certificate object whose category the caller chooses. The
        /// serial number is stored as a DER INTEGER, the encoding PKCS#11 uses for
        /// CKA_SERIAL_NUMBER.
        /// </summary>
        private static X509PublicKeyCertificate NewCertificateObject(BcCertificate certificate, string label, byte[] id, ulong category)
        {
            var result = new X509PublicKeyCertificate();
            result.Token.Value = true;
            result.Private.Value = false;
            result.Label.StringValue = label;
            result.Id.Value = id;
            result.CertificateCategory.Value = category;
            result.Value.Value = certificate.GetEncoded();
            result.Subject.Value = certificate.SubjectDN.GetDerEncoded();
            result.Issuer.Value = certificate.IssuerDN.GetDerEncoded();
            result.SerialNumber.Value = new DerInteger(certificate.SerialNumber).GetDerEncoded();
            return result;
        }

        /// <summary>Id объектов контейнера: SHA-1 открытого ключа сертификата</summary>
        private static byte[] GetCertificateId(BcCertificate certificate)
        {
            // Hashes only the contents of the subjectPublicKey bit string, not the whole
            // SubjectPublicKeyInfo, so the id is always 20 bytes.
            using (var sha1 = SHA1.Create())
                return sha1.ComputeHash(certificate.CertificateStructure.SubjectPublicKeyInfo.PublicKeyData.GetBytes());
        }

        private static string GetCommonName(X509Name name)
        {
            // Returns the first CN value, or null when the name has no CN; callers substitute the
            // alias or an empty string.
            return name.GetValueList(X509Name.CN).Cast<string>().FirstOrDefault();
        }

        private static IEnumerable<P11Object> GetContainerObjects(IContainerPresentation container)
        {
            // A missing certificate or a missing key half is skipped, so rename and delete touch
            // only the objects that are present.
            return new P11Object[] { container.Certificate, container.KeyPair?.PublicKey, container.KeyPair?.PrivateKey }.Where(o => o != null);
        }

        private void viewContainerMenuItem_Click(object sender, EventArgs e)
        {
            var container = SelectedContainer;
            if (container == null)
                return;
            try
            {
                // The viewer gets the container's key pair and certificate, with no secret key.
                using (var form = new ContainerContentForm(container.KeyPair, container.Certificate, null))
                    form.ShowDialog(this);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

        private void renameContainerMenuItem_Click(object sender, EventArgs e)
        {
            var node = tvContainers.SelectedNode;
            // Only top-level nodes tagged with a ContainerPresentation can be renamed.
            if (node == null || node.Parent != null || !(node.Tag is ContainerPresentation))
                return;
            // Правится метка контейнера, а не показанное имя владельца
            node.Text = ((ContainerPresentation)node.Tag).Certificate.Label.StringValue;
            // LabelEdit stays on after this call, so BeforeLabelEdit also guards edits started in
            // other ways on the wrong nodes or while renaming is disabled.
            tvContainers.LabelEdit = true;
            node.BeginEdit();
        }

        private void tvContainers_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Cancels an edit on child nodes, on other presentation types, or while the rename
            // menu item is disabled, for example when the token is not logged in.
            e.CancelEdit = e.Node.Parent != null || !(e.Node.Tag is ContainerPresentation) || !renameContainerMenuItem.Enabled;
        }

        private void tvContainers_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Дерево перестраивается после правки, показывая имя контейнера с новой меткой
            if (!string.IsNullOrWhiteSpace(e.Label))
            {
                try
                {
                    // e.Label is null when editing was cancelled, and the check above skips blank
                    // labels, so neither reaches the token.
                    RenameContainer(SelectedToken, (IContainerPresentation)e.Node.Tag, e.Label);
                    logger.Info($"Контейнер переименован в «{e.Label}»");
                }
                catch (Exception excp)
                {
                    ShowError(excp);
                }
            }
            // The refresh waits until the label-edit event has finished instead of clearing the
            // tree inside its own event. It runs even after a cancelled edit, which restores the
            // display name that renameContainerMenuItem_Click replaced with the label.
            BeginInvoke((Action)(() => refreshContainersMenuItem_Click(this, EventArgs.Empty)));
        }

        /// <summary>Записывает новую метку в сертификат и ключи контейнера</summary>
        internal static void RenameContainer(Token token, IContainerPresentation container, string label)
        {
            // Each object is updated separately, so a failure partway leaves the earlier objects
            // with the new label.
            foreach (var obj in GetContainerObjects(container))
            {
                obj.Label.StringValue = label;
                token.UpdateObject(obj);
            }
        }

        /// <summary>
        /// Deletion works only on a ContainerPresentation and only after confirmation, and the tree
        /// is refreshed even after an error.
        /// </summary>
        private void deleteContainerMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            var container = SelectedContainer as ContainerPresentation;
            if (token == null || container == null || !ConfirmAreYouSure())
                return;
            try
            {
                DeleteContainer(token, container);
                logger.Info("Контейнер удалён");
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            refreshContainersMenuItem_Click(this, EventArgs.Empty);
        }

        internal static void DeleteContainer(Token token, IContainerPresentation container)
        {
            // Objects are destroyed in the order GetContainerObjects yields them: certificate,
            // public key, private key. An exception stops the loop.
            foreach (var obj in GetContainerObjects(container))
                token.DestroyObject(obj);
        }

        /// <summary>
        /// Reissue looks up the issuer in the accredited list and passes the address found to
        /// Process.Start. An issuer missing from the list shows an information box instead.
        /// </summary>
        private void extendContainerMenuItem_Click(object sender, EventArgs e)
        {
            var certificate = SelectedContainer?.Certificate;
            if (certificate == null)
                return;
            try
            {
                // Only the issuer's first CN from the parsed certificate serves as the lookup key.
                var address = FindReissueAddress(GetCommonName(new CertificatePresentation(certificate).BouncyCertificate.IssuerDN));
                if (address == null)
                    MessageBox.Show(this, Resources.CaNonAvailable, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    Process.Start(address.AbsoluteUri);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

        /// <summary>Адрес перевыпуска сертификата у аккредитованного УЦ из списка list_accredited_ca; null, если УЦ нет в списке</summary>
        internal static Uri FindReissueAddress(string issuerName)
        {
            // Blank issuer names never match.
            if (string.IsNullOrWhiteSpace(issuerName))
                return null;
            // Each non-empty resource line is name;address. Because the last ';' is used, a line
            // A;B;X splits into the name A;B and the address X. The name is compared
            // case-insensitively after trimming, and X must parse as an absolute URI or the line
            // is skipped.
            foreach (var line in (Resources.list_accredited_ca ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // separator > 0 skips lines with no ';' and lines whose name before it is empty.
                int separator = line.LastIndexOf(';');
                if (separator > 0 && string.Equals(line.Substring(0, separator).Trim(), issuerName.Trim(), StringComparison.OrdinalIgnoreCase)
                    && Uri.TryCreate(line.Substring(separator + 1).Trim(), UriKind.Absolute, out var address))
                    return address;
            }
            return null;
        }

        #endregion

        #region Сертификаты

        /// <summary>
        /// Each certificate is wrapped on its own, so one that cannot be parsed is logged as a
        /// warning and skipped instead of aborting the whole list; any other read failure is logged
        /// and ends the listing.
        /// </summary>
        private void refreshCertificatesMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            tvCertificates.BeginUpdate();
            tvCertificates.Nodes.Clear();
            try
            {
                if (token != null)
                {
                    foreach (var certificate in token.FindObjects(CKO.CERTIFICATE).OfType<X509PublicKeyCertificate>())
                    {
                        try
                        {
                            var presentation = new CertificatePresentation(certificate);
                            tvCertificates.Nodes.Add(NewNode(presentation.DisplayName, "certificate.png", presentation));
                        }
                        catch (UnsupportedCertificateException excp)
                        {
                            logger.Warn(excp, $"Сертификат «{certificate.Label.StringValue}» не удалось разобрать");
                        }
                    }
                }
            }
            catch (Exception excp)
            {
                logger.Error(excp, "Не удалось прочитать сертификаты токена");
            }
            tvCertificates.EndUpdate();
            tvCertificates_AfterSelect(tvCertificates, null);
        }

        private CertificatePresentation SelectedCertificate
        {
            get { return tvCertificates.SelectedNode?.Tag as CertificatePresentation; }
        }

        /// <summary>
        /// Adding needs a selected token but, unlike on the container tab, no login. View and
        /// delete need a selected certificate.
        /// </summary>
        private void tvCertificates_AfterSelect(object sender, TreeViewEventArgs e)
        {
            addCertificateMenuItem.Enabled = SelectedToken != null;
            viewCertificateMenuItem.Enabled = deleteCertificateMenuItem.Enabled = SelectedCertificate != null;
        }

        /// <summary>
        /// The storage dialog decides between the trusted and the personal category. Cancelling
        /// either dialog returns without a refresh.
        /// </summary>
        private void addCertificateMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            using (var dialog = new OpenFileDialog { Filter = "Сертификаты (*.cer;*.crt;*.der;*.pem)|*.cer;*.crt;*.der;*.pem|Все файлы (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                bool trusted;
                using (var storage = new ChooseCertificateStorageForm())
                {
                    if (storage.ShowDialog(this) != DialogResult.OK)
                        return;
                    trusted = storage.IsTrusted;
                }
                try
                {
                    ImportCertificate(token, File.ReadAllBytes(dialog.FileName), trusted);
                    logger.Info($"Сертификат из файла {dialog.FileName} записан на токен");
                }
                catch (Exception excp)
                {
                    ShowError(excp);
                }
            }
            // Refreshes after every import attempt, successful or not.
            refreshCertificatesMenuItem_Click(this, EventArgs.Empty);
        }

        /// <summary>Записывает сертификат из файла DER или PEM в личное или доверенное хранилище токена</summary>
        internal static void ImportCertificate(Token token, byte[] file, bool trusted)
        {
            BcCertificate certificate;
            try
            {
                // The parser accepts DER or PEM input, and any parse error becomes
                // UnsupportedCertificateException. A null result means the file held no
                // certificate.
                certificate = new X509CertificateParser().ReadCertificate(file);
            }
            catch (Exception e)
            {
                throw new UnsupportedCertificateException(e.Message, e);
            }
            if (certificate == null)
                throw new UnsupportedCertificateException("Файл не содержит сертификата");

            // Trusted certificates get the authority category and personal ones the token-user
            // category. The label falls back to an empty string when the subject has no CN.
            var obj = NewCertificateObject(certificate, GetCommonName(certificate.SubjectDN) ?? string.Empty, GetCertificateId(certificate),
                trusted ? X509PublicKeyCertificate.CategoryAuthority : X509PublicKeyCertificate.CategoryTokenUser);
            // Признак доверия (CKA_TRUSTED) по PKCS#11 ставит только администратор
            if (trusted && token.IsSoLoggedIn)
                obj.Trusted.Value = true;
            // Without an SO login a trusted import is still written, with the authority category
            // but without the trusted flag.
            token.CreateObject(obj);
        }

        private void viewCertificateMenuItem_Click(object sender, EventArgs e)
        {
            var presentation = SelectedCertificate;
            if (presentation == null)
                return;
            try
            {
                using (var form = new ContainerContentForm(null, presentation.Certificate, null))
                    form.ShowDialog(this);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

        private void deleteCertificateMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            var presentation = SelectedCertificate;
            if (token == null || presentation == null || !ConfirmAreYouSure())
                return;
            try
            {
                // Only the certificate object is removed; keys sharing its id stay on the token.
                token.DestroyObject(presentation.Certificate);
                logger.Info("Сертификат удалён");
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            refreshCertificatesMenuItem_Click(this, EventArgs.Empty);
        }

        #endregion
    }
}
