using System;
using System.Windows.Forms;

namespace DradaLor
{
    public partial class MainForm
    {
        private void refreshKeysMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void addKeyMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void generateKeyMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void generateKeyPairMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void viewKeyMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void deleteKeyMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void certificateRequestMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void tvKeys_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

    }
}
