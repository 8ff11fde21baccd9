using System;
using System.Windows.Forms;

namespace DradaLor
{
    public partial class MainForm
    {
        private void refreshDataMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void addNewDataMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void editDataMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void deleteDataMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void lvData_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void miHistoryUpdate_Click(object sender, EventArgs e)
        {
        }

    }
}
