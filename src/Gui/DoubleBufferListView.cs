using System.Drawing;
using System.Windows.Forms;

namespace Gui
{
    /// <summary>
    /// A ListView that paints through a buffer, so redrawing over a background picture does not
    /// flicker. Its large image list gives the 48-pixel icon size the panel lays out by.
    /// </summary>
    public class DoubleBufferListView : ListView
    {
        public DoubleBufferListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            UpdateStyles();
            LargeImageList = new ImageList { ImageSize = new Size(48, 48) };
        }
    }
}
