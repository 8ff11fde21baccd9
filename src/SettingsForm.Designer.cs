namespace DradaLor
{
    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.cbAutorun = new System.Windows.Forms.CheckBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.cbRemoveCertificates = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbExpiringCertificatesAlert = new System.Windows.Forms.CheckBox();
            this.numPinLen = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numSoPinLen = new System.Windows.Forms.NumericUpDown();
            this.cbDigits = new System.Windows.Forms.CheckBox();
            this.cbLowerLetters = new System.Windows.Forms.CheckBox();
            this.cbNonAlphaNumeric = new System.Windows.Forms.CheckBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cbCapitalLetters = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lnkMailTo = new System.Windows.Forms.LinkLabel();
            this.lnkFaq = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.lbVersion = new System.Windows.Forms.Label();
            this.cbCheckUpdates = new System.Windows.Forms.CheckBox();
            this.utmGroupBox = new System.Windows.Forms.GroupBox();
            this.utmDescLabel = new System.Windows.Forms.Label();
            this.utmTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.resetUtmButton = new System.Windows.Forms.Button();
            this.setupUtmButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numPinLen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoPinLen)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.utmGroupBox.SuspendLayout();
            this.utmTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbAutorun
            // 
            resources.ApplyResources(this.cbAutorun, "cbAutorun");
            this.cbAutorun.Name = "cbAutorun";
            this.cbAutorun.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.CausesValidation = false;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // cbRemoveCertificates
            // 
            resources.ApplyResources(this.cbRemoveCertificates, "cbRemoveCertificates");
            this.cbRemoveCertificates.Name = "cbRemoveCertificates";
            this.cbRemoveCertificates.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbExpiringCertificatesAlert
            // 
            resources.ApplyResources(this.cbExpiringCertificatesAlert, "cbExpiringCertificatesAlert");
            this.cbExpiringCertificatesAlert.Name = "cbExpiringCertificatesAlert";
            this.cbExpiringCertificatesAlert.UseVisualStyleBackColor = true;
            // 
            // numPinLen
            // 
            resources.ApplyResources(this.numPinLen, "numPinLen");
            this.numPinLen.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numPinLen.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
            this.numPinLen.Name = "numPinLen";
            this.numPinLen.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numSoPinLen
            // 
            resources.ApplyResources(this.numSoPinLen, "numSoPinLen");
            this.numSoPinLen.Maximum = new decimal(new int[] { 8, 0, 0, 0 });
            this.numSoPinLen.Minimum = new decimal(new int[] { 4, 0, 0, 0 });
            this.numSoPinLen.Name = "numSoPinLen";
            this.numSoPinLen.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // cbDigits
            // 
            resources.ApplyResources(this.cbDigits, "cbDigits");
            this.cbDigits.Name = "cbDigits";
            this.cbDigits.UseVisualStyleBackColor = true;
            // 
            // cbLowerLetters
            // 
            resources.ApplyResources(this.cbLowerLetters, "cbLowerLetters");
            this.cbLowerLetters.Name = "cbLowerLetters";
            this.cbLowerLetters.UseVisualStyleBackColor = true;
            // 
            // cbNonAlphaNumeric
            // 
            resources.ApplyResources(this.cbNonAlphaNumeric, "cbNonAlphaNumeric");
            this.cbNonAlphaNumeric.Name = "cbNonAlphaNumeric";
            this.cbNonAlphaNumeric.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.CausesValidation = false;
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cbCapitalLetters);
            this.groupBox1.Controls.Add(this.cbLowerLetters);
            this.groupBox1.Controls.Add(this.cbDigits);
            this.groupBox1.Controls.Add(this.cbNonAlphaNumeric);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // cbCapitalLetters
            // 
            resources.ApplyResources(this.cbCapitalLetters, "cbCapitalLetters");
            this.cbCapitalLetters.Name = "cbCapitalLetters";
            this.cbCapitalLetters.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.lnkMailTo);
            this.groupBox2.Controls.Add(this.lnkFaq);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.lbVersion);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // lnkMailTo
            // 
            resources.ApplyResources(this.lnkMailTo, "lnkMailTo");
            this.lnkMailTo.Name = "lnkMailTo";
            this.lnkMailTo.TabStop = true;
            this.lnkMailTo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.MailTo_LinkClicked);
            // 
            // lnkFaq
            // 
            resources.ApplyResources(this.lnkFaq, "lnkFaq");
            this.lnkFaq.Name = "lnkFaq";
            this.lnkFaq.TabStop = true;
            this.lnkFaq.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Faq_LinkClicked);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lbVersion
            // 
            resources.ApplyResources(this.lbVersion, "lbVersion");
            this.lbVersion.Name = "lbVersion";
            // 
            // cbCheckUpdates
            // 
            resources.ApplyResources(this.cbCheckUpdates, "cbCheckUpdates");
            this.cbCheckUpdates.Name = "cbCheckUpdates";
            this.cbCheckUpdates.UseVisualStyleBackColor = true;
            // 
            // utmGroupBox
            // 
            this.utmGroupBox.Controls.Add(this.utmDescLabel);
            this.utmGroupBox.Controls.Add(this.utmTableLayoutPanel);
            resources.ApplyResources(this.utmGroupBox, "utmGroupBox");
            this.utmGroupBox.Name = "utmGroupBox";
            this.utmGroupBox.TabStop = false;
            // 
            // utmDescLabel
            // 
            this.utmDescLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.utmDescLabel, "utmDescLabel");
            this.utmDescLabel.Name = "utmDescLabel";
            // 
            // utmTableLayoutPanel
            // 
            resources.ApplyResources(this.utmTableLayoutPanel, "utmTableLayoutPanel");
            this.utmTableLayoutPanel.Controls.Add(this.resetUtmButton, 0, 0);
            this.utmTableLayoutPanel.Controls.Add(this.setupUtmButton, 0, 0);
            this.utmTableLayoutPanel.Name = "utmTableLayoutPanel";
            // 
            // resetUtmButton
            // 
            resources.ApplyResources(this.resetUtmButton, "resetUtmButton");
            this.resetUtmButton.Name = "resetUtmButton";
            this.resetUtmButton.UseVisualStyleBackColor = true;
            this.resetUtmButton.Click += new System.EventHandler(this.resetUtmButton_Click);
            // 
            // setupUtmButton
            // 
            resources.ApplyResources(this.setupUtmButton, "setupUtmButton");
            this.setupUtmButton.Name = "setupUtmButton";
            this.setupUtmButton.UseVisualStyleBackColor = true;
            this.setupUtmButton.Click += new System.EventHandler(this.setupUtmButton_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.utmGroupBox);
            this.Controls.Add(this.cbCheckUpdates);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.numSoPinLen);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numPinLen);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.cbExpiringCertificatesAlert);
            this.Controls.Add(this.cbRemoveCertificates);
            this.Controls.Add(this.cbAutorun);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numPinLen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSoPinLen)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.utmGroupBox.ResumeLayout(false);
            this.utmTableLayoutPanel.ResumeLayout(false);
            this.utmTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbAutorun;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox cbRemoveCertificates;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbExpiringCertificatesAlert;
        private System.Windows.Forms.NumericUpDown numPinLen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numSoPinLen;
        private System.Windows.Forms.CheckBox cbDigits;
        private System.Windows.Forms.CheckBox cbLowerLetters;
        private System.Windows.Forms.CheckBox cbNonAlphaNumeric;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox cbCapitalLetters;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.LinkLabel lnkMailTo;
        private System.Windows.Forms.LinkLabel lnkFaq;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbVersion;
        private System.Windows.Forms.CheckBox cbCheckUpdates;
        private System.Windows.Forms.GroupBox utmGroupBox;
        private System.Windows.Forms.TableLayoutPanel utmTableLayoutPanel;
        private System.Windows.Forms.Button resetUtmButton;
        private System.Windows.Forms.Button setupUtmButton;
        private System.Windows.Forms.Label utmDescLabel;
    }
}
