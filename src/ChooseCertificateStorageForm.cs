/*
 * Modal dialog that lets the user pick personal or trusted certificate storage. The combo box is
 * bound to (StorageType, label) tuples, and each selection change updates IsTrusted, which the
 * caller reads after OK or Cancel closes the dialog. Hovering over the combo shows a description
 * tooltip only while trusted is selected.
 */
using DradaLor.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DradaLor
{
    public class ChooseCertificateStorageForm : Form
    {
        private enum StorageType : byte
        {
            Personal, Trusted
        }

        private IContainer components;
        private ComboBox cmbxStorage;
        private Button btnOk;
        private Button button2;
        private ToolTip toolTip1;
        private Label label1;

        public bool IsTrusted { get; private set; }
        public ChooseCertificateStorageForm()
        {
            InitializeComponent();
            fillCmbxStorage();
            // Starts false, which matches the first bound item, Personal.
            this.IsTrusted = false;
        }

        private void fillCmbxStorage()
        {
            // The list order fixes the indexes: Personal is 0 and Trusted is 1. DisplayMember
            // Item2 shows the label, and ValueMember Item1 holds the enum.
            cmbxStorage.DataSource = new List<Tuple<StorageType, string>>(2) {
                new Tuple<StorageType,string>(StorageType.Personal,Resources.ChooseCertificateStorageForm_PersonalStorage ),
                new Tuple<StorageType,string>(StorageType.Trusted,Resources.ChooseCertificateStorageForm_TrustedStorage ),
                };
        }

        private void cmbxStorage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection the cast yields null, and IsTrusted keeps its last value.
            var tup = cmbxStorage.SelectedItem as Tuple<StorageType, string>;
            if (tup != null)
            {
                this.IsTrusted = (tup.Item1 == StorageType.Trusted);
            }
        }

        private void cmbxStorage_MouseHover(object sender, EventArgs e)
        {
            // Checked on every hover. RemoveAll clears any earlier trusted description, so
            // personal shows no tooltip.
            if (IsTrusted)
            {

                toolTip1.SetToolTip(this.cmbxStorage, DradaLor.Properties.Resources.ChooseCertificateStorageForm_TrustedStorageDesc);

            }
            else
            {
                this.toolTip1.RemoveAll();
            }
        }

        /// <summary>
        /// components owns toolTip1, so disposing it releases the tooltip too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseCertificateStorageForm));
            this.cmbxStorage = new ComboBox();
            this.btnOk = new Button();
            this.button2 = new Button();
            this.toolTip1 = new ToolTip(this.components);
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // cmbxStorage
            // 
            this.cmbxStorage.DisplayMember = "Item2";
            this.cmbxStorage.DropDownStyle = ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmbxStorage, "cmbxStorage");
            this.cmbxStorage.FormattingEnabled = true;
            this.cmbxStorage.Name = "cmbxStorage";
            this.cmbxStorage.ValueMember = "Item1";
            this.cmbxStorage.SelectedIndexChanged += new EventHandler(this.cmbxStorage_SelectedIndexChanged);
            this.cmbxStorage.MouseHover += new EventHandler(this.cmbxStorage_MouseHover);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ChooseCertificateStorageForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.cmbxStorage);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChooseCertificateStorageForm";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
