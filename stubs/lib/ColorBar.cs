// Stand-in for the ColorBar progress-bar control library (outside code): a bar that fills the
// part of its length that Value takes of Minimum..Maximum, in one colour, a gradient of its
// colour list, or blocks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ColorBar
{
    public class ColorBar : UserControl
    {
        public enum BarStyle
        {
            Block,
            Solid,
            Gradient
        }

        public enum enumOrientation
        {
            Horizontal,
            Vertical
        }

        private int _value;
        private int _minimum;
        private int _maximum = 100;

        public ColorBar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
        }

        public int Value
        {
            get { return _value; }
            set { _value = Math.Max(_minimum, Math.Min(_maximum, value)); Invalidate(); }
        }

        public int Minimum
        {
            get { return _minimum; }
            set { _minimum = value; Invalidate(); }
        }

        public int Maximum
        {
            get { return _maximum; }
            set { _maximum = value; Invalidate(); }
        }

        /// <summary>The width of one block in Block style.</summary>
        public int Smoothness { get; set; }

        public List<Color> ColorList { get; set; }

        public BarStyle Style { get; set; }

        public enumOrientation Orientation { get; set; }

        /// <summary>Fills from the right (or the bottom) end.</summary>
        public bool Reversed { get; set; }

        public float WidthThickness { get; set; }

        public float HeightThickness { get; set; }

        /// <summary>The filled part of the bar for the current value.</summary>
        public Rectangle FilledRectangle
        {
            get
            {
                double part = _maximum > _minimum ? (double)(_value - _minimum) / (_maximum - _minimum) : 0;
                bool horizontal = Orientation == enumOrientation.Horizontal;
                int length = (int)Math.Round((horizontal ? Width : Height) * part);
                if (horizontal)
                {
                    return new Rectangle(Reversed ? Width - length : 0, 0, length, Height);
                }
                return new Rectangle(0, Reversed ? 0 : Height - length, Width, length);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            Rectangle filled = FilledRectangle;
            if (filled.Width <= 0 || filled.Height <= 0)
            {
                return;
            }
            List<Color> colors = ColorList != null && ColorList.Count > 0 ? ColorList : new List<Color> { Color.LimeGreen, Color.Yellow, Color.Red };
            Rectangle whole = new Rectangle(0, 0, Math.Max(1, Width), Math.Max(1, Height));
            if (Style == BarStyle.Solid || colors.Count == 1)
            {
                using (var brush = new SolidBrush(colors[0]))
                {
                    FillBar(e.Graphics, brush, filled);
                }
                return;
            }
            using (var brush = new LinearGradientBrush(whole, colors[0], colors[colors.Count - 1],
                Orientation == enumOrientation.Horizontal ? 0f : 270f))
            {
                var blend = new ColorBlend { Colors = colors.ToArray(), Positions = new float[colors.Count] };
                for (int i = 0; i < colors.Count; i++)
                {
                    blend.Positions[i] = (float)i / (colors.Count - 1);
                }
                brush.InterpolationColors = blend;
                FillBar(e.Graphics, brush, filled);
            }
        }

        private void FillBar(Graphics g, Brush brush, Rectangle filled)
        {
            if (Style != BarStyle.Block || Smoothness <= 0)
            {
                g.FillRectangle(brush, filled);
                return;
            }
            bool horizontal = Orientation == enumOrientation.Horizontal;
            int end = horizontal ? filled.Right : filled.Bottom;
            for (int start = horizontal ? filled.Left : filled.Top; start < end; start += Smoothness + 1)
            {
                int size = Math.Min(Smoothness, end - start);
                g.FillRectangle(brush, horizontal
                    ? new Rectangle(start, filled.Top, size, filled.Height)
                    : new Rectangle(filled.Left, start, filled.Width, size));
            }
        }
    }
}
