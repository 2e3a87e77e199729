using System;
using System.Drawing;
using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// A shade that fades in behind a panel (the calendar, the weather) and carries it: the panel
    /// shows over it at the same place, the pointer's coming and going is the shade's, and closing
    /// the shade closes the panel.
    /// </summary>
    public class TranslucenceForm : Form
    {
        private readonly Form _form;
        private readonly Timer _fade = new Timer { Interval = 30 };

        public TranslucenceForm(Form form)
        {
            _form = form;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Opacity = 0;
            _fade.Tick += Fade_Tick;
        }

        /// <summary>The opacity the shade fades in to.</summary>
        public double TFOpacity { get; set; } = 0.6;

        public Color TFBackColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>How much opacity, in hundredths, each step of the fade adds.</summary>
        public int TFShadowSpeed { get; set; } = 10;

        protected override void OnLoad(EventArgs e)
        {
            Bounds = _form.Bounds;
            base.OnLoad(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            _form.StartPosition = FormStartPosition.Manual;
            _form.Show(this);
            _fade.Start();
        }

        private void Fade_Tick(object sender, EventArgs e)
        {
            Opacity = Math.Min(TFOpacity, Opacity + TFShadowSpeed / 100.0);
            if (Opacity >= TFOpacity)
            {
                _fade.Stop();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _fade.Dispose();
            _form.Close();
            base.OnFormClosed(e);
        }
    }
}
