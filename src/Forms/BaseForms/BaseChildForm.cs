using System.Windows.Forms;

namespace DradaLor.Forms.BaseForms
{
    /// <summary>
    /// Дочернее окно главного окна, работающее с токенами через его TokenManager
    /// </summary>
    public class BaseChildForm : Form
    {
        protected readonly TokenManager tokenManager;

        protected readonly MainForm mainForm;

        /// <summary>For the designer only.</summary>
        public BaseChildForm()
        {
        }

        public BaseChildForm(TokenManager tokenManager, MainForm mainForm)
        {
            this.tokenManager = tokenManager;
            this.mainForm = mainForm;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
