using System;
using System.Windows.Forms;

namespace DradaLor
{
    public partial class MainForm
    {
        private void refreshContainersMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void addContainerMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void viewContainerMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void renameContainerMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void deleteContainerMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void extendContainerMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void tvContainers_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
        }

        private void tvContainers_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
        }

        private void tvContainers_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void tvContainers_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
        }

        private void refreshCertificatesMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void addCertificateMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void viewCertificateMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void deleteCertificateMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void tvCertificates_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

    }
}
