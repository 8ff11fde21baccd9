/*
 * Warns about token certificates that are close to expiring and offers program updates, both
 * through small NoticeForm windows. When the token manager reports a connected token,
 * FindExpiringCertificates parses each X.509 object on it and keeps those expiring within
 * ExpirationWarningDays. It skips certificates the user chose to ignore and those whose notice is
 * already open. Each result becomes a stacked notice whose buttons can silence the certificate for
 * good or open a reissue address. Update checking runs only when enabled: the Updater raises
 * events, and each handler asks the user through AskNotice and then downloads, retries, records a
 * skipped version or launches the installer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DradaLor.CertificateExpiration;
using DradaLor.Helpers;
using DradaLor.Properties;
using DradaLor.Updating;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Objects;
using Net.Sf.Pkcs11.Wrapper;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace DradaLor
{
    public partial class MainForm
    {
        /// <summary>За сколько дней до окончания срока сертификата предупреждать</summary>
        private const int ExpirationWarningDays = 30;

        /// <summary>
        /// Holds the thumbprints the user chose never to be reminded about; it is loaded from
        /// settings.IgnoredCertNotifies at start and written back whenever the list grows.
        /// </summary>
        private readonly ExpirationManager expirationManager = new ExpirationManager();

        /// <summary>Отпечатки сертификатов, уведомления о которых открыты</summary>
        private readonly HashSet<string> shownExpiringCerts = new HashSet<string>();

        /// <summary>
        /// Open expiring-certificate notices in opening order; the count sets where the next notice
        /// is stacked and whether the tray icon shows the pending state.
        /// </summary>
        private readonly List<NoticeForm> expiringCertNotices = new List<NoticeForm>();

        /// <summary>
        /// Stays null when update checking is switched off in settings, because it is only created
        /// in InitializeNotices.
        /// </summary>
        private Updater updater;

        /// <summary>Предложенный пользователю дистрибутив обновления</summary>
        private Distribution offeredDistribution;

        /// <summary>
        /// Ignored certificates are imported before TokenConnected is subscribed, so the first
        /// connected token is already filtered against them. The update handlers are attached
        /// before CheckUpdates so the result of the first check is not missed.
        /// </summary>
        private void InitializeNotices()
        {
            expirationManager.ImportIgnoredCerts(settings.IgnoredCertNotifies);
            tokenManager.TokenConnected += tokenManager_TokenConnected;
            if (!settings.CheckUpdates)
                return;
            updater = new Updater(settings.UpdateManifestUrl);
            updater.CheckingCompleted += updater_CheckingCompleted;
            updater.CheckingFailed += updater_CheckingFailed;
            updater.Downloaded += updater_Downloaded;
            updater.DownloadFailed += updater_DownloadFailed;
            CheckUpdates();
        }

        #region Сертификаты с истекающим сроком

        /// <summary>
        /// Runs for each connected token. The alert setting is read on every call, so changing it
        /// takes effect for the next connection. Any failure is only logged, never shown to the
        /// user.
        /// </summary>
        private void tokenManager_TokenConnected(object sender, SlotEventArgs e)
        {
            if (!settings.AlertAboutExpiringCertificates)
                return;
            try
            {
                foreach (var certificate in FindExpiringCertificates(e.Slot.Token, expirationManager, shownExpiringCerts))
                    ShowExpiringCertificateNotice(certificate);
            }
            catch (Exception excp)
            {
                logger.Error(excp, "Не удалось проверить сроки действия сертификатов токена");
            }
        }

        /// <summary>
        /// Сертификаты токена, срок которых истекает в ближайшие дни, кроме отклонённых пользователем
        /// и уже показанных (их отпечатки добавляются в shown)
        /// </summary>
        internal static List<ExpiringCertificate> FindExpiringCertificates(Token token, ExpirationManager manager, ISet<string> shown)
        {
            // The token serial number is read once and copied into every result.
            var result = new List<ExpiringCertificate>();
            var serialNumber = token.TokenInfo.SerialNumber;
            foreach (var tokenCertificate in token.FindObjects(CKO.CERTIFICATE).OfType<X509PublicKeyCertificate>())
            {
                // Raw DER bytes of the certificate; both the parser and the SHA-1 thumbprint work
                // on them.
                var der = tokenCertificate.Value.Value;
                X509Certificate certificate;
                try
                {
                    certificate = new X509CertificateParser().ReadCertificate(der);
                }
                catch (Exception e)
                {
                    // A certificate that cannot be parsed is logged and skipped, so one bad object
                    // does not hide the others.
                    logger.Warn(e, "Не удалось разобрать сертификат токена");
                    continue;
                }
                if (certificate == null)
                    continue;
                // Whole days from today to the local calendar date of NotAfter. If that date is
                // three days after today, days is 3; for a certificate ending later today it is 0;
                // for one that ended yesterday it is -1.
                var days = (certificate.NotAfter.ToLocalTime().Date - DateTime.Today).Days;
                // The same SHA-1 digest serves as the key for the ignore list (raw bytes) and for
                // the set of open notices (hex string).
                var thumbprint = DigestUtilities.CalculateDigest("SHA1", der);
                // Expired certificates (negative days) and those more than 30 days away are
                // skipped, as are ignored ones. shown.Add comes last, so a thumbprint is recorded
                // only for a certificate that passed every other check; it returns false when a
                // notice for it is already open.
                if (days < 0 || days > ExpirationWarningDays || manager.IsIgnoredCert(thumbprint) || !shown.Add(thumbprint.ToHexString()))
                    continue;
                // The display name falls back to the whole subject DN when GetCommonName yields
                // null. The issuer value is passed as is, even when null.
                result.Add(new ExpiringCertificate(serialNumber, GetCommonName(certificate.SubjectDN) ?? certificate.SubjectDN.ToString(),
                    GetCommonName(certificate.IssuerDN), days, thumbprint));
            }
            return result;
        }

        private void ShowExpiringCertificateNotice(ExpiringCertificate certificate)
        {
            // 0 days selects the "today" text, 1 selects "tomorrow", and any other count is
            // formatted with trailing dots trimmed before being inserted into
            // ExpiringCertificatesMessage.
            var days = certificate.RemainingDays == 0 ? Resources.ExpiringCertificates_Today
                : certificate.RemainingDays == 1 ? Resources.ExpiringCertificates_Tomorrow
                : string.Format(Resources.ExpiringCertificates_AfterDays, certificate.RemainingDays).TrimEnd('.');
            // Buttons are indexed in the order given: 0 is remind later, 1 is don't remind, 2 is
            // reissue; the FormClosed handler below relies on this order.
            var notice = new NoticeForm(string.Format(Resources.ExpiringCertificatesMessage, certificate.Name, days),
                Resources.ExpiringCertificates_Remind, Resources.ExpiringCertificates_DontRemind, Resources.ExpiringCertificates_Reissue);
            var area = Screen.PrimaryScreen.WorkingArea;
            notice.StartPosition = FormStartPosition.Manual;
            // Notices stack upward from the bottom-right corner of the working area with an
            // 8-pixel gap. With a notice height of 100 and a working-area bottom of 1040, the
            // first notice sits at y=932 and the second at y=824. Positions come from the count at
            // opening time, so closing one notice does not move the others.
            notice.Location = new System.Drawing.Point(area.Right - notice.Width - 8, area.Bottom - (notice.Height + 8) * (expiringCertNotices.Count + 1));
            // On close, the thumbprint leaves the open set so a later connection can warn again
            // unless the user ignored it. The tray icon goes back to normal only after the last
            // notice closes. Then the chosen button is acted on; button 0 does nothing more.
            notice.FormClosed += (sender, e) =>
            {
                shownExpiringCerts.Remove(certificate.Thumbprint.ToHexString());
                expiringCertNotices.Remove(notice);
                if (expiringCertNotices.Count == 0)
                    notifyIcon.Icon = Resources.notifyIcon;
                if (notice.ChosenButton == 1)
                    IgnoreExpiringCertificate(certificate);
                else if (notice.ChosenButton == 2)
                    OpenReissueAddress(certificate.Issuer);
            };
            // The notice is added before it is shown, so a notice opened next counts this one when
            // picking its position.
            expiringCertNotices.Add(notice);
            notifyIcon.Icon = Resources.hasNotifyIcon;
            logger.Info($"Срок действия сертификата {certificate.Name} истекает через {certificate.RemainingDays} дн.");
            notice.Show();
        }

        /// <summary>
        /// Stores the thumbprint with the current time, then exports the whole ignore list into
        /// settings and saves it. This way InitializeNotices restores the list on the next start.
        /// </summary>
        private void IgnoreExpiringCertificate(ExpiringCertificate certificate)
        {
            expirationManager.Add(new IgnoredCert(certificate.Thumbprint, DateTime.Now));
            settings.IgnoredCertNotifies = expirationManager.ExportIgnoredCerts();
            settings.Save();
        }

        /// <summary>
        /// A null address from FindReissueAddress leads to an informational message instead.
        /// Otherwise the address is opened through Process.Start, and a failure is reported with
        /// ShowError.
        /// </summary>
        private void OpenReissueAddress(string issuerName)
        {
            var address = FindReissueAddress(issuerName);
            try
            {
                if (address == null)
                    MessageBox.Show(Resources.CaNonAvailable, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    Process.Start(address.AbsoluteUri);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

        #endregion

        #region Обновления

        /// <summary>
        /// Starts the check without awaiting it; the outcome arrives only through the Updater
        /// events wired in InitializeNotices. It passes the running assembly version and the
        /// version the user asked not to be offered again.
        /// </summary>
        private void CheckUpdates()
        {
            _ = updater.CheckAsync(AssemblyInfoHelper.GetAssemblyVersion(), settings.LastVersionForUpdate);
        }

        /// <summary>Окно уведомления с выбором; возвращает номер нажатой кнопки</summary>
        private static int AskNotice(string message, params string[] buttons)
        {
            // Blocks until the user picks a button; the form is disposed after its ChosenButton is
            // read.
            using (var form = new NoticeForm(message, buttons))
            {
                form.ShowDialog();
                return form.ChosenButton;
            }
        }

        /// <summary>
        /// The offered distribution is kept in a field so updater_DownloadFailed can retry the same
        /// download. A null distribution means there is nothing to offer. Choice 0 starts the
        /// download, choice 1 (not now) does nothing, and choice 2 saves this version's raw string
        /// as the one to skip.
        /// </summary>
        private void updater_CheckingCompleted(object sender, UpdateCheckingCompletedEventArgs e)
        {
            offeredDistribution = e.UpdatesDistribution;
            if (offeredDistribution == null)
                return;
            switch (AskNotice(string.Format(Resources.Updating_DescriptionFormat, offeredDistribution.Version),
                Resources.Updating_Update, Resources.Updating_NotNow, Resources.Updating_DontAskCurrentVersion))
            {
                case 0:
                    _ = updater.DownloadAsync(offeredDistribution);
                    break;
                case 2:
                    settings.LastVersionForUpdate = offeredDistribution.VersionRawString;
                    settings.Save();
                    break;
            }
        }

        /// <summary>
        /// Choosing retry (button 0) runs the whole check again; hide leaves the failure
        /// unreported.
        /// </summary>
        private void updater_CheckingFailed(object sender, UpdateErrorEventArgs e)
        {
            if (AskNotice(Resources.Updating_CheckingUpdateFailed, Resources.Updating_Retry, Resources.Updating_Hide) == 0)
                CheckUpdates();
        }

        /// <summary>
        /// Retries with the distribution stored by updater_CheckingCompleted.
        /// </summary>
        private void updater_DownloadFailed(object sender, UpdateErrorEventArgs e)
        {
            if (AskNotice(Resources.Updating_DownloadFailed, Resources.Updating_Retry, Resources.Updating_Hide) == 0)
            {
                _ = updater.DownloadAsync(offeredDistribution);
            }
        }

        /// <summary>
        /// Takes the first file whose name starts with "setup" anywhere under the download folder,
        /// in whatever order the file system lists them. Choice 0 runs it through /bin/sh when not
        /// on Windows, or else opens it, or the folder when none was found. Choice 1 opens the
        /// folder, and choice 2 does nothing.
        /// </summary>
        private void updater_Downloaded(object sender, UpdateDownloadedEventArgs e)
        {
            var setup = Directory.GetFiles(e.InstallDirectoryPath, "setup*", SearchOption.AllDirectories).FirstOrDefault();
            var choice = AskNotice(Resources.Updating_Ready, Resources.Updating_Update, Resources.Updating_ManualExecute, Resources.Updating_Hide);
            try
            {
                if (choice == 0 && setup != null && !KernelUtil.IsWindows)
                    Process.Start("/bin/sh", $"\"{setup}\"");
                else if (choice == 0)
                    Process.Start(setup ?? e.InstallDirectoryPath);
                else if (choice == 1)
                    Process.Start(e.InstallDirectoryPath);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

        #endregion
    }
}
