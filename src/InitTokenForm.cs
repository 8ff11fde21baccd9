/*
 * Dialog for token initialization that asks for the SO PIN, a new token label and a new user PIN
 * typed twice. OK runs Validate against the minimum lengths in AppSettings. Only when that passes
 * does it copy the label and turn both PINs into SecureStrings for the caller.
 */
using System;
using System.Security;
using System.Windows.Forms;
using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Окно инициализации токена: PIN-код администратора (SO), новая метка, новый PIN-код пользователя
    /// </summary>
    public class InitTokenForm : Form
    {
        private TextBox tbSoPin;
        private TextBox tbLabel;
        private TextBox tbUserPin;
        private TextBox tbRepeatPin;
        private Label lbError;
        private readonly AppSettings settings;

        /// <summary>Введённые PIN-коды; освобождает вызывающий</summary>
        public SecureString SoPin { get; private set; }
        public SecureString UserPin { get; private set; }
        public string TokenLabel { get; private set; }

        public InitTokenForm(AppSettings settings, string label)
        {
            this.settings = settings;
            InitializeComponent();
            tbLabel.Text = label;
        }

        /// <summary>Текст ошибки для введённых PIN-кодов или null, если они годятся</summary>
        internal static string Validate(string soPin, string userPin, string repeat, AppSettings settings)
        {
            // Only the first failure is reported, in this order: SO PIN length, PIN mismatch, user
            // PIN length. Example with MinPinLength 6: "1234" typed twice gets the length message,
            // while "123456" and "123457" get the mismatch message.
            if (soPin.Length < settings.MinSoPinLength)
                return string.Format(Resources.ChangePinForm_pinLengthIncorrect, settings.MinSoPinLength);
            if (userPin != repeat)
                return Resources.NewPinMismatch;
            if (userPin.Length < settings.MinPinLength)
                return string.Format(Resources.ChangePinForm_pinLengthIncorrect, settings.MinPinLength);
            return null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var error = Validate(tbSoPin.Text, tbUserPin.Text, tbRepeatPin.Text, settings);
            lbError.Text = error;
            if (error != null)
                return;
            // These properties stay null until validation passes, so a cancelled dialog hands back
            // no PINs.
            TokenLabel = tbLabel.Text;
            SoPin = DialogLayout.ToSecureString(tbSoPin);
            UserPin = DialogLayout.ToSecureString(tbUserPin);
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Text = "Инициализация токена";
            int top = 12;
            this.tbSoPin = DialogLayout.AddField(this, "PIN-код администратора:", ref top, true);
            this.tbLabel = DialogLayout.AddField(this, "Новая метка токена:", ref top, false);
            this.tbLabel.MaxLength = 32;
            this.tbUserPin = DialogLayout.AddField(this, "Новый PIN-код пользователя:", ref top, true);
            this.tbRepeatPin = DialogLayout.AddField(this, "Повторите PIN-код пользователя:", ref top, true);
            this.lbError = DialogLayout.Finish(this, top, new EventHandler(this.btnOk_Click));
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
