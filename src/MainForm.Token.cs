/*
 * Handles the token tab's maintenance commands: initializing a token, erasing its objects,
 * changing the user PIN, resetting it with the administrator PIN and enrolling fingerprints. Each
 * click handler takes SelectedToken, asks for confirmation or PINs through dialogs and hands the
 * work to an internal method. The internal methods (InitToken, ClearToken, ChangePin, UnlockPin)
 * log in, act and log out through Token. Failures from either layer are reported by ShowError.
 * UpdateTokenMenuItems, called from RefreshTokenInfo, enables these commands according to whether
 * a token is present and logged in.
 */
using System;
using System.Security;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Wrapper;

namespace DradaLor
{
    public partial class MainForm
    {
        /// <summary>
        /// Initializing and unlocking work through the administrator PIN, so they are offered only
        /// when a token is present and the user is not logged in. Erasing, changing the PIN and
        /// fingerprint enrollment need an active user login.
        /// </summary>
        partial void UpdateTokenMenuItems()
        {
            bool hasToken = SelectedToken != null;
            bool loggedIn = IsSelectedTokenLoggedIn();
            initTokenMenuItem.Enabled = hasToken && !loggedIn;
            unlockPinMenuItem.Enabled = hasToken && !loggedIn;
            clearTokenMenuItem.Enabled = loggedIn;
            changePinMenuItem.Enabled = loggedIn;
            enrollFingerprintsMenuItem.Enabled = loggedIn;
        }

        /// <summary>Предупреждение перед стиранием токена (с контейнерами КриптоПро — особое); true, если пользователь согласен</summary>
        private bool ConfirmErase(Token token, string message, string cryptoProMessage)
        {
            // The stronger warning replaces the ordinary one whenever GetCryptoProContainerNames
            // reports at least one container.
            if (token.GetCryptoProContainerNames().Length > 0)
                message = cryptoProMessage;
            return MessageBox.Show(this, message, Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// Cancelling the confirmation or the dialog returns from inside the try, which skips the
        /// refresh at the end. After a completed initialization, or a failure, the token manager
        /// and slot list are refreshed, because the label shown in the slot list may have changed.
        /// </summary>
        private void initTokenMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                if (!ConfirmErase(token, Resources.InitTokenAlertMessage, Resources.InitTokenIfCryptoProAlertMessage))
                    return;
                using (var dialog = new InitTokenForm(settings, token.TokenInfo.Label))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Both PINs are disposed as soon as InitToken returns or throws.
                    using (dialog.SoPin)
                    using (dialog.UserPin)
                        InitToken(token, dialog.SoPin, dialog.TokenLabel, dialog.UserPin);
                }
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            tokenManager.Refresh();
            RefreshSlots();
        }

        /// <summary>Инициализирует токен с новой меткой и задаёт PIN-код пользователя</summary>
        internal void InitToken(Token token, SecureString soPin, string label, SecureString userPin)
        {
            // The order matters: InitToken resets the token with the administrator PIN and the new
            // label, then an administrator session is opened just to set the user PIN with
            // InitPin. Logout runs even when InitPin fails, but not when InitToken or LoginAsSo
            // themselves fail.
            token.InitToken(soPin, label);
            token.LoginAsSo(soPin);
            try
            {
                token.InitPin(userPin);
            }
            finally
            {
                token.Logout();
            }
            logger.Info($"Токен инициализирован, метка {label}");
        }

        /// <summary>
        /// The slot list is not rebuilt here, only the current tab, since erasing does not change
        /// the label.
        /// </summary>
        private void clearTokenMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                if (ConfirmErase(token, Resources.ClearTokenAlertMessage, Resources.ClearTokenIfCryptoProAlertMessage))
                    ClearToken(token);
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            RefreshSelectedTab();
        }

        /// <summary>Удаляет с токена все объекты и контейнеры КриптоПро</summary>
        internal void ClearToken(Token token)
        {
            // Objects are destroyed class by class, each found with its own FindObjects call. If
            // one DestroyObject throws, the remaining objects and the container deletion are
            // skipped, and the exception reaches ShowError in the click handler.
            foreach (var objectClass in new[] { CKO.DATA, CKO.CERTIFICATE, CKO.PUBLIC_KEY, CKO.PRIVATE_KEY, CKO.SECRET_KEY })
            {
                foreach (var obj in token.FindObjects(objectClass))
                    token.DestroyObject(obj);
            }
            token.DeleteCryptoProContainers();
            logger.Info("Токен очищен");
        }

        private void changePinMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                using (var dialog = new ChangePinForm(settings))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    // Both PINs are disposed once ChangePin finishes, whether or not SetPin
                    // succeeded.
                    using (dialog.OldPin)
                    using (dialog.NewPin)
                        ChangePin(token, dialog.OldPin, dialog.NewPin);
                }
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

        internal void ChangePin(Token token, SecureString oldPin, SecureString newPin)
        {
            token.SetPin(oldPin, newPin);
            logger.Info("PIN-код пользователя изменён");
        }

        /// <summary>
        /// The administrator PIN is taken from the dialog before the dialog is disposed, then wiped
        /// by its own using block. The new-PIN dialog is shown only from inside UnlockPin, after
        /// the administrator login succeeds, so a wrong administrator PIN fails before the second
        /// dialog appears. Cancelling that dialog yields null.
        /// </summary>
        private void unlockPinMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                SecureString soPin;
                // The token's SoPinFinalTry flag is passed to the dialog together with loginAsSo.
                using (var dialog = new PinForm(token.TokenInfo.SoPinFinalTry, loginAsSo: true))
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    soPin = dialog.Pin;
                }
                using (soPin)
                {
                    UnlockPin(token, soPin, () =>
                    {
                        using (var dialog = new ChangePinForm(settings, askOldPin: false))
                            return dialog.ShowDialog(this) == DialogResult.OK ? dialog.NewPin : null;
                    });
                }
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
            lvSlots.Invalidate();
            RefreshSelectedTab();
        }

        /// <summary>Входит администратором и задаёт новый PIN-код пользователя, который спрашивает askNewPin (null — отказ)</summary>
        internal void UnlockPin(Token token, SecureString soPin, Func<SecureString> askNewPin)
        {
            // If LoginAsSo throws, askNewPin is never called. From here on the finally block
            // always logs out, including when the user cancels and askNewPin returns null. The
            // success message is logged only after InitPin.
            token.LoginAsSo(soPin);
            try
            {
                using (var newPin = askNewPin())
                {
                    if (newPin == null)
                        return;
                    token.InitPin(newPin);
                }
                logger.Info("PIN-код пользователя задан администратором");
            }
            finally
            {
                token.Logout();
            }
        }

        /// <summary>
        /// No tab or slot refresh follows enrollment, unlike the other commands.
        /// </summary>
        private void enrollFingerprintsMenuItem_Click(object sender, EventArgs e)
        {
            var token = SelectedToken;
            if (token == null)
                return;
            try
            {
                token.EnrollFingerprints();
            }
            catch (Exception excp)
            {
                ShowError(excp);
            }
        }

    }
}
