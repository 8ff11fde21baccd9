using System.Windows.Forms;

namespace DradaLor.Controls
{
    public class ToolsTabControl : UserControl
    {
        public TokenManager TokenManager { get; set; }

        public void RefreshContent()
        {
        }
    }
}
