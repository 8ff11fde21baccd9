/*
 * ListView that turns on DoubleBuffered in its constructor to reduce redraw flicker.
 */
using System.Windows.Forms;

namespace DradaLor
{
  public class DoubleBufferedListView : ListView
  {
    public DoubleBufferedListView()
    {
      this.DoubleBuffered = true;
    }
  }
}
