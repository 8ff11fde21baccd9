/*
 * One dialog for three tasks chosen by Mode: generating a secret key, storing a secret key typed
 * as hex, or generating a key pair. The constructor offers only mechanisms found both in this
 * form's tables and in the token's list, and it selects the first one. For key pairs, that
 * selection fires cbMechanism_SelectedIndexChanged, which fills the parameter box. OK validates
 * according to the mode and then sets DialogResult. The caller reads Mechanism, KeyLabel and then
 * either KeyType with KeyValue, or ModulusBits or Parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DradaLor.Properties;
using Net.Sf.Pkcs11;
using Net.Sf.Pkcs11.Wrapper;

namespace DradaLor
{
    /// <summary>
    /// Окно генерации или сохранения секретного ключа и генерации ключевой пары
    /// </summary>
    public class GenerateOrStoreKeyForm : Form
    {
        public enum Mode { GenerateKey, StoreKey, GenerateKeyPair }

        /// <summary>Механизмы генерации секретных ключей, тип ключа и допустимые длины значения в байтах</summary>
        private static readonly Dictionary<CKM, Tuple<CKK, int[]>> SecretKeyMechanisms = new Dictionary<CKM, Tuple<CKK, int[]>>
        {
            { CKM.DES_KEY_GEN, Tuple.Create(CKK.DES, new[] { 8 }) },
            { CKM.DES2_KEY_GEN, Tuple.Create(CKK.DES2, new[] { 16 }) },
            { CKM.DES3_KEY_GEN, Tuple.Create(CKK.DES3, new[] { 24 }) },
            { CKM.AES_KEY_GEN, Tuple.Create(CKK.AES, new[] { 16, 24, 32 }) },
            { CKM.GOST28147_KEY_GEN, Tuple.Create(CKK.GOST28147, new[] { 32 }) }
        };

        private static readonly CKM[] KeyPairMechanisms =
        {
            CKM.RSA_PKCS_KEY_PAIR_GEN, CKM.ECDSA_KEY_PAIR_GEN, CKM.GOSTR3410_KEY_PAIR_GEN, CKM.GOSTR3410_2001_KEY_PAIR_GEN, CKM.GOSTR3410TC26_KEY_PAIR_GEN
        };

        /// <summary>
        /// These are boxed ulongs because ModulusBits pattern-matches on ulong; an int here would
        /// read back as 0.
        /// </summary>
        private static readonly object[] RsaModulusBits = { 1024UL, 2048UL, 4096UL };

        /// <summary>Кривая P-256 (prime256v1) в DER</summary>
        private static readonly DomainParametersPresentation P256 = new DomainParametersPresentation(new byte[] { 0x06, 0x08, 0x2A, 0x86, 0x48, 0xCE, 0x3D, 0x03, 0x01, 0x07 }, "P-256");

        private readonly Mode mode;
        private Label lbMechanism;
        private ComboBox cbMechanism;
        private Label lbParameter;
        private ComboBox cbParameter;
        private Label lbLabel;
        private TextBox tbLabel;
        private Label lbValue;
        private TextBox tbValue;
        private Label lbError;
        private Button btnOk;
        private Button btnCancel;

        public CKM Mechanism
        {
            // Throws when nothing is selected, which happens only when the list is empty and OK is
            // disabled.
            get { return ((MechanismPresentation)cbMechanism.SelectedItem).Mechanism; }
        }

        public CKK KeyType
        {
            // Valid only for secret-key mechanisms; for a key-pair mechanism the dictionary lookup
            // throws.
            get { return SecretKeyMechanisms[Mechanism].Item1; }
        }

        public string KeyLabel
        {
            get { return tbLabel.Text; }
        }

        /// <summary>Значение сохраняемого ключа, проверенное при нажатии OK</summary>
        public byte[] KeyValue { get; private set; }

        public ulong ModulusBits
        {
            // Returns 0 for EC and GOST choices, while Parameters is null for RSA sizes, so at
            // most one of the two carries a value.
            get { return cbParameter.SelectedItem is ulong bits ? bits : 0; }
        }

        public byte[] Parameters
        {
            get { return (cbParameter.SelectedItem as DomainParametersPresentation)?.Value; }
        }

        public GenerateOrStoreKeyForm(IEnumerable<CKM> tokenMechanisms, Mode mode)
        {
            // mode must be set before InitializeComponent, because selecting a mechanism in the
            // constructor runs the handler, which reads mode.
            this.mode = mode;
            InitializeComponent();
            Text = mode == Mode.GenerateKey ? "Генерация ключа" : mode == Mode.StoreKey ? "Сохранение ключа" : "Генерация ключевой пары";
            var mechanisms = mode == Mode.GenerateKeyPair ? KeyPairMechanisms : SecretKeyMechanisms.Keys.ToArray();
            cbMechanism.DisplayMember = MechanismPresentation.DisplayNamePropertyName;
            // The order follows this form's tables, not the token's. Setting SelectedIndex below
            // raises SelectedIndexChanged, so the parameter box is filled at that point.
            cbMechanism.Items.AddRange(mechanisms.Where(tokenMechanisms.Contains).Select(m => (object)new MechanismPresentation(m)).ToArray());
            if (cbMechanism.Items.Count > 0)
                cbMechanism.SelectedIndex = 0;
            // With an empty list OK stays disabled, because Mechanism would throw.
            btnOk.Enabled = cbMechanism.Items.Count > 0;
            lbParameter.Visible = cbParameter.Visible = mode == Mode.GenerateKeyPair;
            // The parameter controls and the value controls share one location. These lines keep
            // at most one pair visible, and in GenerateKey mode neither.
            lbValue.Visible = tbValue.Visible = mode == Mode.StoreKey;
        }

        /// <summary>
        /// Проверяет шестнадцатеричное значение ключа для механизма; возвращает текст ошибки или null
        /// </summary>
        internal static string CheckKeyValue(CKM mechanism, string hex, out byte[] value)
        {
            value = null;
            // Only spaces are stripped, so "0A 1B" becomes "0A1B"; any other separator makes the
            // value invalid.
            hex = hex.Replace(" ", string.Empty);
            if (hex.Length % 2 != 0 || !hex.All(Uri.IsHexDigit))
                return Resources.GenerateOrStoreKeyForm_wrongKey;
            var lengths = SecretKeyMechanisms[mechanism].Item2;
            var bytes = hex.StringToByteArray();
            // Example for AES, whose allowed lengths are 16, 24 and 32 bytes: 8 bytes gets the
            // too-short message, 20 bytes the wrong-key message, and 24 bytes passes.
            if (bytes.Length < lengths.Min())
                return Resources.GenerateOrStoreKeyForm_keyTooShort;
            if (!lengths.Contains(bytes.Length))
                return Resources.GenerateOrStoreKeyForm_wrongKey;
            // value stays null on every failure path and is set only when null is returned.
            value = bytes;
            return null;
        }

        private void cbMechanism_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mode != Mode.GenerateKeyPair)
                return;
            bool rsa = Mechanism == CKM.RSA_PKCS_KEY_PAIR_GEN;
            lbParameter.Text = rsa ? Resources.Key_KeySize : "Параметры ключа";
            cbParameter.Items.Clear();
            // RSA sizes are bare numbers shown through ToString, so DisplayMember is cleared for
            // them; the other items are shown through DisplayName.
            cbParameter.DisplayMember = rsa ? string.Empty : "DisplayName";
            // ECDSA offers only P-256. The TC26 mechanism gets the 512-bit sets, and the two other
            // GOST mechanisms share the 256-bit list.
            cbParameter.Items.AddRange(rsa ? RsaModulusBits
                : Mechanism == CKM.ECDSA_KEY_PAIR_GEN ? new object[] { P256 }
                : (Mechanism == CKM.GOSTR3410TC26_KEY_PAIR_GEN ? DomainParametersPresentation.Gost3410_2012_512_Parameters : DomainParametersPresentation.Gost3410Parameters).ToArray<object>());
            if (cbParameter.Items.Count > 0)
                cbParameter.SelectedIndex = rsa ? 1 : 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string error = null;
            if (mode == Mode.StoreKey)
            {
                error = CheckKeyValue(Mechanism, tbValue.Text, out var value);
                // KeyValue is overwritten on each OK, so a failed attempt resets it to null.
                KeyValue = value;
            }
            else if (mode == Mode.GenerateKeyPair && cbParameter.SelectedItem == null)
                error = Resources.Validating_RequiredField;
            // GenerateKey mode needs no check beyond a selected mechanism, and the label is not
            // validated in any mode.
            lbError.Text = error;
            if (error == null)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// lbParameter/cbParameter and lbValue/tbValue have identical coordinates and depend on the
        /// constructor's visibility settings not to overlap.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMechanism = new Label();
            this.cbMechanism = new ComboBox();
            this.lbParameter = new Label();
            this.cbParameter = new ComboBox();
            this.lbLabel = new Label();
            this.tbLabel = new TextBox();
            this.lbValue = new Label();
            this.tbValue = new TextBox();
            this.lbError = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lbMechanism.AutoSize = true;
            this.lbMechanism.Location = new Point(12, 15);
            this.lbMechanism.Text = "Тип ключа";
            this.cbMechanism.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbMechanism.Location = new Point(140, 12);
            this.cbMechanism.Size = new Size(248, 21);
            this.cbMechanism.Name = "cbMechanism";
            this.cbMechanism.SelectedIndexChanged += new EventHandler(this.cbMechanism_SelectedIndexChanged);
            this.lbParameter.AutoSize = true;
            this.lbParameter.Location = new Point(12, 69);
            this.cbParameter.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbParameter.Location = new Point(140, 66);
            this.cbParameter.Size = new Size(248, 21);
            this.cbParameter.Name = "cbParameter";
            this.lbLabel.AutoSize = true;
            this.lbLabel.Location = new Point(12, 42);
            this.lbLabel.Text = Resources.Label;
            this.tbLabel.Location = new Point(140, 39);
            this.tbLabel.Size = new Size(248, 20);
            this.tbLabel.Name = "tbLabel";
            this.lbValue.AutoSize = true;
            this.lbValue.Location = new Point(12, 69);
            this.lbValue.Text = "Значение (HEX)";
            this.tbValue.Location = new Point(140, 66);
            this.tbValue.Size = new Size(248, 20);
            this.tbValue.Name = "tbValue";
            this.lbError.ForeColor = Color.Red;
            this.lbError.Location = new Point(12, 94);
            this.lbError.Size = new Size(376, 30);
            this.btnOk.Location = new Point(232, 128);
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(313, 128);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Отмена";
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(400, 163);
            this.Controls.AddRange(new Control[] { this.lbMechanism, this.cbMechanism, this.lbParameter, this.cbParameter, this.lbLabel, this.tbLabel, this.lbValue, this.tbValue, this.lbError, this.btnOk, this.btnCancel });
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
