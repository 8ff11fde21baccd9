/*
 * Dialog that collects a label and a value for a data object. It is titled for adding when no
 * label is passed and for editing otherwise. OK closes it only after the label passes
 * ValidateLabel, and callers read both texts back through DataLabel and DataValue.
 */
using System;
using System.Windows.Forms;
using DradaLor.Properties;

namespace DradaLor
{
    /// <summary>
    /// Окно добавления и изменения объекта данных: метка и значение
    /// </summary>
    public class DataObjectForm : Form
    {
        private TextBox tbLabel;
        private TextBox tbValue;
        private Label lbError;

        public string DataLabel
        {
            get { return tbLabel.Text; }
        }

        public string DataValue
        {
            get { return tbValue.Text; }
        }

        public DataObjectForm(string label = null, string value = null)
        {
            // Only a null label selects the adding title; an existing label, even an empty one,
            // means editing.
            InitializeComponent(label == null);
            tbLabel.Text = label;
            tbValue.Text = value;
        }

        /// <summary>Текст ошибки для метки или null, если она годится</summary>
        internal static string ValidateLabel(string label)
        {
            if (string.IsNullOrEmpty(label))
                return Resources.Validating_RequiredField;
            // Example: a 65-character label gets the length message and a 64-character one passes;
            // the value box is not checked at all.
            return label.Length > 64 ? Resources.Validating_MustBeLessEqual64 : null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            var error = ValidateLabel(tbLabel.Text);
            // A null error also clears any earlier message, and on error the dialog stays open.
            lbError.Text = error;
            if (error == null)
                DialogResult = DialogResult.OK;
        }

        private void InitializeComponent(bool adding)
        {
            this.SuspendLayout();
            this.Text = adding ? "Новый объект данных" : "Изменение объекта данных";
            int top = 12;
            this.tbLabel = DialogLayout.AddField(this, "Метка:", ref top, false);
            this.tbValue = DialogLayout.AddField(this, "Значение:", ref top, false);
            this.lbError = DialogLayout.Finish(this, top, new EventHandler(this.btnOk_Click));
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
