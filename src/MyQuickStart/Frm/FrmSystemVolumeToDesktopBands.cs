using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CoreAudioApi;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// The sound device's level as bands on the desktop, in the screen's bottom-right corner.
    /// </summary>
    public class FrmSystemVolumeToDesktopBands : Form
    {
        private readonly ColorBar.ColorBar peakBand = new ColorBar.ColorBar();
        private readonly ColorBar.ColorBar volumeBand = new ColorBar.ColorBar();
        private readonly Timer tmrLevel = new Timer { Interval = 100 };
        /// <summary>
        /// The default playback device as found when the form is built.
        /// </summary>
        private readonly MMDevice device = new MMDeviceEnumerator().GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);

        public FrmSystemVolumeToDesktopBands()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            BackColor = Color.Black;
            ClientSize = new Size(24, 120);
            StartPosition = FormStartPosition.Manual;
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Ten pixels in from the working area's corner, an area that leaves out the taskbar.
            Location = new Point(area.Right - Width - 10, area.Bottom - Height - 10);
            // Bands sit at x 2 and 13. Each is 9 wide with 2-pixel gaps: 2+9+2+9+2 = 24, the
            // client width.
            int x = 2;
            foreach (ColorBar.ColorBar band in new[] { peakBand, volumeBand })
            {
                band.Orientation = ColorBar.ColorBar.enumOrientation.Vertical;
                band.Style = ColorBar.ColorBar.BarStyle.Block;
                band.Smoothness = 3;
                band.ColorList = new List<Color> { Color.LimeGreen, Color.Yellow, Color.Red };
                band.BackColor = Color.Black;
                band.Location = new Point(x, 2);
                band.Size = new Size(9, 116);
                Controls.Add(band);
                x += 11;
            }
            tmrLevel.Tick += tmrLevel_Tick;
            tmrLevel.Start();
        }

        private void tmrLevel_Tick(object sender, EventArgs e)
        {
            // The peak runs 0 to 1, so 0.37 shows as 37.
            peakBand.Value = (int)(device.AudioMeterInformation.MasterPeakValue * 100);
            // A muted device shows an empty band whatever its level.
            volumeBand.Value = device.AudioEndpointVolume.Mute ? 0 : (int)(device.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) tmrLevel.Dispose();
            base.Dispose(disposing);
        }
    }
}
