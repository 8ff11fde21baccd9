using System;
using System.Windows.Forms;

namespace DradaLor
{
    public partial class MainForm
    {
        private void InitializeNotices()
        {
        }

    }
}
