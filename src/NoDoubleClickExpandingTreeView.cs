/*
 * TreeView that drops left-button double-click messages before default handling, so a double-click
 * doesn't toggle node expansion.
 */
using System.Windows.Forms;

namespace DradaLor
{
  public class NoDoubleClickExpandingTreeView : TreeView
  {
    private const int WM_LBUTTONDBLCLK = 0x0203;

    protected override void DefWndProc(ref Message m)
    {
      if (m.Msg != WM_LBUTTONDBLCLK)
      {
        base.DefWndProc(ref m);
      }
    }
  }
}
