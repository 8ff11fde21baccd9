/*
 * Asks for a new user PIN twice, and optionally for the current one, and checks it against the
 * length and character-class rules in AppSettings. ValidateNewPin holds the rules and returns the
 * first error text. On OK, the PINs are moved into read-only SecureStrings, the text boxes are
 * cleared, and the caller owns those strings. DialogLayout builds the stacked password fields, the
 * error line and the OK/Cancel buttons.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Окно смены PIN-кода пользователя: текущий (если спрашивается), новый и его повтор
    /// </summary>
    public class ChangePinForm : Form
    {
        private TextBox tbOldPin;
        private TextBox tbNewPin;
        private TextBox tbRepeatPin;
        private Label lbError;
        private readonly AppSettings settings;

        /// <summary>Текущий PIN-код (null без него) и новый; освобождает вызывающий</summary>
        public SecureString OldPin { get; private set; }
        public SecureString NewPin { get; private set; }

        /// <summary>
        /// With askOldPin false, tbOldPin is never created and OldPin stays null.
        /// </summary>
        public ChangePinForm(AppSettings settings, bool askOldPin = true)
        {
            this.settings = settings;
            InitializeComponent(askOldPin);
        }

        /// <summary>Текст ошибки для нового PIN-кода или null, если он годится</summary>
        internal static string ValidateNewPin(string current, string newPin, string repeat, AppSettings settings)
        {
            // The checks run in order (match, length, differs from current, strength), and only
            // the first failure is reported.
            if (newPin != repeat)
                return Resources.NewPinMismatch;
            // Example: with MinPinLength 6, "12345" fails here even when it is repeated correctly.
            if (newPin.Length < settings.MinPinLength)
                return string.Format(Resources.ChangePinForm_pinLengthIncorrect, settings.MinPinLength);
            // Without a current-PIN field, current is null and this check never fires.
            if (newPin == current)
                return Resources.ChangePinForm_pinMustBeUnique;
            // Each enabled rule needs at least one character of its class. For the
            // non-alphanumeric rule, a PIN made only of letters and digits fails.
            if (settings.PinMustContainsLowercaseLetters && !newPin.Any(char.IsLower)
                || settings.PinMustContainsCapitalLetters && !newPin.Any(char.IsUpper)
                || settings.PinMustContainsDigits && !newPin.Any(char.IsDigit)
                || settings.PinMustContainsNonAlphaNumeric && newPin.All(char.IsLetterOrDigit))
                return Resources.Validating_WeakPassword;
            return null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var error = ValidateNewPin(tbOldPin?.Text, tbNewPin.Text, tbRepeatPin.Text, settings);
            // A null error clears any earlier message.
            lbError.Text = error;
            if (error != null)
                return;
            // Converted only after validation passes, so a rejected entry stays in the boxes to be
            // corrected; the conversion empties the boxes.
            OldPin = tbOldPin == null ? null : DialogLayout.ToSecureString(tbOldPin);
            NewPin = DialogLayout.ToSecureString(tbNewPin);
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent(bool askOldPin)
        {
            this.SuspendLayout();
            this.Text = askOldPin ? "Смена PIN-кода пользователя" : "Новый PIN-код пользователя";
            int top = 12;
            if (askOldPin)
                this.tbOldPin = DialogLayout.AddField(this, "Текущий PIN-код:", ref top, true);
            this.tbNewPin = DialogLayout.AddField(this, "Новый PIN-код:", ref top, true);
            this.tbRepeatPin = DialogLayout.AddField(this, "Повторите новый PIN-код:", ref top, true);
            this.lbError = DialogLayout.Finish(this, top, new EventHandler(this.btnOk_Click));
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>Общая раскладка простых диалогов: поля одно под другим, строка ошибки, OK и Отмена</summary>
    internal static class DialogLayout
    {
        /// <summary>
        /// Each field takes 50 px: the caption at top, the box 20 px below it, and top is advanced
        /// for the next call.
        /// </summary>
        internal static TextBox AddField(Form form, string caption, ref int top, bool password)
        {
            form.Controls.Add(new Label { AutoSize = true, Location = new Point(12, top), Text = caption });
            var textBox = new TextBox { Location = new Point(12, top + 20), Size = new Size(276, 20), UseSystemPasswordChar = password };
            form.Controls.Add(textBox);
            top += 50;
            return textBox;
        }

        /// <summary>
        /// Call after the last field, with top where the error label goes; the buttons sit 36 px
        /// lower. Three fields give top = 162 and a client height of 233.
        /// </summary>
        internal static Label Finish(Form form, int top, EventHandler okClick)
        {
            var lbError = new Label { ForeColor = Color.Red, Location = new Point(12, top), Size = new Size(276, 30) };
            var btnOk = new Button { Location = new Point(132, top + 36), Size = new Size(75, 23), Text = "OK", Name = "btnOk" };
            btnOk.Click += okClick;
            var btnCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(213, top + 36), Size = new Size(75, 23), Text = "Отмена" };
            form.Controls.AddRange(new Control[] { lbError, btnOk, btnCancel });
            // Enter runs the OK handler and Esc cancels.
            form.AcceptButton = btnOk;
            form.CancelButton = btnCancel;
            form.ClientSize = new Size(300, top + 71);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            return lbError;
        }

        /// <summary>Переносит текст поля в SecureString и очищает поле</summary>
        internal static SecureString ToSecureString(TextBox textBox)
        {
            // Characters are copied one at a time, the string is made read-only, and the box is
            // cleared so its text no longer holds the PIN.
            var result = new SecureString();
            foreach (var c in textBox.Text)
                result.AppendChar(c);
            result.MakeReadOnly();
            textBox.Clear();
            return result;
        }
    }
}
