using System;
using System.Windows.Forms;

namespace DradaLor
{
    public partial class MainForm
    {
        private void initTokenMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void clearTokenMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void changePinMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void unlockPinMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void enrollFingerprintsMenuItem_Click(object sender, EventArgs e)
        {
        }

    }
}
