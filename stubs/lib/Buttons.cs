// Stand-ins for two outside button controls: CrystalGlassButton's GlassButtonStyle (a flat button
// that shows a shared glass picture while the pointer is on it) and SplitButtonDemo's SplitButton
// (a button whose arrow part opens its menu).
using System.Drawing;
using System.Windows.Forms;

namespace CrystalGlassButton
{
    public class GlassButtonStyle : Button
    {
        private bool _hover;

        /// <summary>The picture drawn behind every glass button's text while it is hovered.</summary>
        public static Image DrawBg { get; set; }

        public Icon Icon { get; set; }

        public GlassButtonStyle()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
        }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            _hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            _hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null && BackColor == Color.Transparent)
            {
                InvokePaintBackground(this, e);
            }
            else
            {
                e.Graphics.Clear(BackColor);
            }
            if (_hover && DrawBg != null)
            {
                e.Graphics.DrawImage(DrawBg, ClientRectangle);
            }
            int left = 0;
            if (Icon != null)
            {
                e.Graphics.DrawIcon(Icon, new Rectangle(2, (Height - 16) / 2, 16, 16));
                left = 18;
            }
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(left, 0, Width - left, Height), ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}

namespace SplitButtonDemo
{
    public class SplitButton : Button
    {
        private const int SplitWidth = 18;

        public string NormalImage { get; set; }
        public string HoverImage { get; set; }
        public string FocusedImage { get; set; }
        public string ClickedImage { get; set; }
        public string DisabledImage { get; set; }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            ImageKey = HoverImage;
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            ImageKey = Focused ? FocusedImage : NormalImage;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ImageKey = ClickedImage;
            base.OnMouseDown(e);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            ImageKey = Enabled ? NormalImage : DisabledImage;
            base.OnEnabledChanged(e);
        }

        /// <summary>A click on the arrow part opens the menu under the button instead of clicking.</summary>
        protected override void OnClick(System.EventArgs e)
        {
            Point p = PointToClient(Cursor.Position);
            if (ContextMenuStrip != null && p.X >= Width - SplitWidth)
            {
                ContextMenuStrip.Show(this, new Point(0, Height));
                return;
            }
            base.OnClick(e);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - SplitWidth / 2, y = Height / 2;
            pevent.Graphics.FillPolygon(new SolidBrush(ForeColor),
                new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) });
        }
    }
}
