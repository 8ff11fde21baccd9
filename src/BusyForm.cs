/*
 * Shows a white busy window with a preloader image and a label, and changes how its border is
 * drawn when not running on Windows.
 */
using System.Windows.Forms;
using DradaLor.Properties;

namespace DradaLor
{
    public partial class BusyForm : Form
    {
        public BusyForm()
        {
            InitializeComponent();

            TopLevel = true;

            // Off Windows the window frame is removed, so the panel draws its own single-line
            // border instead.
            if (!Net.Sf.Pkcs11.Wrapper.KernelUtil.IsWindows)
            {
                FormBorderStyle = FormBorderStyle.None;
                panel.BorderStyle = BorderStyle.FixedSingle;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
