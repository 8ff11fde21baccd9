/*
 * Modal dialog that reads a PIN into a SecureString. The constructor picks the user or SO wording
 * and shows the final-try warning. The OK click stores the converted text in Pin, and the OK
 * dialog result then closes the form.
 */
using System;
using System.Drawing;
using System.Security;
using System.Windows.Forms;
using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Окно ввода PIN-кода пользователя или администратора (SO)
    /// </summary>
    public class PinForm : Form
    {
        private Label lbPrompt;
        private TextBox tbPin;
        private Label lbWarning;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>Введённый PIN-код; освобождает вызывающий</summary>
        public SecureString Pin { get; private set; }

        public PinForm(bool pinFinalTry, bool loginAsSo = false)
        {
            InitializeComponent();
            Text = loginAsSo ? Resources.PinForm_LoginAsSo : Resources.PinForm_LoginAsUser;
            lbPrompt.Text = Text;
            lbWarning.Text = Resources.PinTryCount;
            // The warning text is always set, but it is visible only when the caller says this is
            // the last try.
            lbWarning.Visible = pinFinalTry;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Runs only on OK. Closing with Cancel or Escape leaves Pin null, so callers should
            // check the dialog result first.
            Pin = DialogLayout.ToSecureString(tbPin);
        }

        private void InitializeComponent()
        {
            this.lbPrompt = new Label();
            this.tbPin = new TextBox();
            this.lbWarning = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbPrompt.AutoSize = true;
            this.lbPrompt.Location = new Point(12, 12);
            this.tbPin.Location = new Point(12, 34);
            this.tbPin.Size = new Size(276, 20);
            this.tbPin.UseSystemPasswordChar = true;
            this.tbPin.Name = "tbPin";
            this.lbWarning.ForeColor = Color.Red;
            this.lbWarning.Location = new Point(12, 60);
            this.lbWarning.Size = new Size(276, 30);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(132, 96);
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(213, 96);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Отмена";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 131);
            this.Controls.Add(this.lbPrompt);
            this.Controls.Add(this.tbPin);
            this.Controls.Add(this.lbWarning);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
