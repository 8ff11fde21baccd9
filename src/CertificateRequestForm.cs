/*
 * Collects the subject of a certificate request through a column of labelled inputs and turns it
 * into an X509Name. AddField registers each input with its OID and caption. On OK, CheckField
 * checks the fields in that order, and the first error is shown and its control focused. Only when
 * all fields pass is Subject built by BuildSubject and the dialog closed with OK. INN, SNILS and
 * OGRN values are encoded as NumericString through a custom entry converter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DradaLor.Properties;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;

namespace DradaLor
{
    /// <summary>
    /// Окно ввода владельца (subject) запроса на сертификат
    /// </summary>
    public class CertificateRequestForm : Form
    {
        /// <summary>
        /// Shared by CheckField, BuildSubject, SubjectEntryConverter and the field list.
        /// </summary>
        internal static readonly DerObjectIdentifier InnOid = new DerObjectIdentifier("1.2.643.3.131.1.1");
        internal static readonly DerObjectIdentifier SnilsOid = new DerObjectIdentifier("1.2.643.100.3");
        internal static readonly DerObjectIdentifier OgrnOid = new DerObjectIdentifier("1.2.643.100.1");

        /// <summary>Допустимые длины числовых полей</summary>
        private static readonly Dictionary<DerObjectIdentifier, int[]> NumericFields = new Dictionary<DerObjectIdentifier, int[]>
        {
            { InnOid, new[] { 10, 12 } },
            { SnilsOid, new[] { 11 } },
            { OgrnOid, new[] { 13, 15 } }
        };

        /// <summary>
        /// Fields in display order: OID, caption used in error messages, input control. This order
        /// also sets the validation order and the RDN order of the built subject.
        /// </summary>
        private readonly List<Tuple<DerObjectIdentifier, string, Control>> fields = new List<Tuple<DerObjectIdentifier, string, Control>>();
        private Label lbError;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>Владелец, собранный из полей при нажатии OK</summary>
        public X509Name Subject { get; private set; }

        public CertificateRequestForm()
        {
            InitializeComponent();
        }

        /// <summary>Строки ресурса вида «код;название»</summary>
        private static IEnumerable<string[]> ReadList(string resource)
        {
            // A null or empty resource gives no rows, and lines without ';' are dropped; e.g.
            // "RU;Россия" gives ["RU", "Россия"].
            return (resource ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split(';')).Where(p => p.Length > 1);
        }

        /// <summary>Проверяет значение поля владельца; возвращает текст ошибки или null</summary>
        internal static string CheckField(DerObjectIdentifier oid, string value)
        {
            // A blank value is an error only for CN and C. Other empty fields are allowed, and
            // BuildSubject later leaves them out.
            if (string.IsNullOrWhiteSpace(value))
                return oid.Equals(X509Name.CN) || oid.Equals(X509Name.C) ? Resources.Validating_RequiredField : null;
            // The 64-character limit applies to every field before any format check.
            if (value.Length > 64)
                return Resources.Validating_MustBeLessEqual64;
            // The country must equal a code in the first column of the countries resource.
            if (oid.Equals(X509Name.C))
                return ReadList(Resources.countries).Any(c => c[0] == value) ? null : Resources.Validating_IncorrectCountryCode;
            if (oid.Equals(X509Name.E))
                return Regex.IsMatch(value, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? null : Resources.Validating_Incorrect_email;
            // Digits are checked before length: a 12-digit INN passes, an 11-digit INN gets
            // WrongFormat, and "12a" gets MustBeNumeric.
            if (NumericFields.TryGetValue(oid, out var lengths))
                return !value.All(char.IsDigit) ? Resources.Validating_MustBeNumeric : lengths.Contains(value.Length) ? null : Resources.Validating_WrongFormat;
            return null;
        }

        /// <summary>Владелец из непустых полей; ИНН, СНИЛС и ОГРН кодируются как NumericString</summary>
        internal static X509Name BuildSubject(IEnumerable<KeyValuePair<DerObjectIdentifier, string>> values)
        {
            // Blank values are dropped so the subject has no empty RDNs. The rest are trimmed, and
            // the OID and value lists stay aligned by index.
            var filled = values.Where(v => !string.IsNullOrWhiteSpace(v.Value)).ToList();
            return new X509Name(filled.Select(v => v.Key).ToList(), filled.Select(v => v.Value.Trim()).ToList(), new SubjectEntryConverter());
        }

        private class SubjectEntryConverter : X509DefaultEntryConverter
        {
            public override Asn1Object GetConvertedValue(DerObjectIdentifier oid, string value)
            {
                // All other OIDs use BouncyCastle's default encoding.
                return NumericFields.ContainsKey(oid) ? new DerNumericString(value) : base.GetConvertedValue(oid, value);
            }
        }

        private static string GetValue(Control control)
        {
            // The country list shows "code name", so only the code before the first space is kept;
            // e.g. "RU Россия" gives "RU". The name "C" is set in AddField.
            return control.Name == "C" ? control.Text.Split(' ')[0] : control.Text.Trim();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            foreach (var field in fields)
            {
                // Checking stops at the first failing field, so only one message is shown at a
                // time.
                var error = CheckField(field.Item1, GetValue(field.Item3));
                if (error == null)
                    continue;
                lbError.Text = field.Item2 + ": " + error;
                field.Item3.Focus();
                return;
            }
            Subject = BuildSubject(fields.Select(f => new KeyValuePair<DerObjectIdentifier, string>(f.Item1, GetValue(f.Item3))));
            // Setting DialogResult closes the modal form.
            DialogResult = DialogResult.OK;
        }

        private void AddField(DerObjectIdentifier oid, string caption, Control control)
        {
            // Rows are 27 px apart, e.g. the third field sits at 12 + 2 * 27 = 66.
            int top = 12 + fields.Count * 27;
            // The country control is named "C" so GetValue can pick it out; other controls get the
            // dotted OID.
            control.Name = oid.Equals(X509Name.C) ? "C" : oid.Id;
            control.Location = new Point(180, top);
            control.Size = new Size(260, 20);
            Controls.Add(new Label { Text = caption, AutoSize = true, Location = new Point(12, top + 3) });
            Controls.Add(control);
            fields.Add(Tuple.Create(oid, caption, control));
        }

        private static ComboBox NewList(string resource, string selectedCode)
        {
            var comboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            comboBox.Items.AddRange(ReadList(resource).Select(i => (object)(i[0] + " " + i[1])).ToArray());
            // If no item starts with the code followed by a space, SelectedItem becomes null and
            // the list starts with nothing selected.
            comboBox.SelectedItem = comboBox.Items.Cast<string>().FirstOrDefault(i => i.StartsWith(selectedCode + " "));
            return comboBox;
        }

        private void InitializeComponent()
        {
            this.lbError = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.AddField(X509Name.CN, Resources.CertificateRequestForm_Fio, new TextBox());
            this.AddField(X509Name.O, Resources.CertificateRequestForm_Name, new TextBox());
            this.AddField(X509Name.C, "Страна", NewList(Resources.countries, "RU"));
            this.AddField(X509Name.ST, "Регион", NewList(Resources.regions, null));
            this.AddField(X509Name.L, "Населённый пункт", new TextBox());
            this.AddField(X509Name.E, "Электронная почта", new TextBox());
            this.AddField(InnOid, "ИНН", new TextBox());
            this.AddField(SnilsOid, "СНИЛС", new TextBox());
            this.AddField(OgrnOid, "ОГРН", new TextBox());
            int top = 12 + this.fields.Count * 27 + 30;
            this.lbError.ForeColor = Color.Red;
            this.lbError.Location = new Point(12, top - 26);
            this.lbError.Size = new Size(428, 20);
            this.btnOk.Location = new Point(284, top);
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(365, top);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Отмена";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(470, top + 35);
            this.Controls.Add(this.lbError);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Text = "Запрос на сертификат";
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
