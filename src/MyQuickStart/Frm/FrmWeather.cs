using System.Drawing;
using System.Windows.Forms;
using WeatherComHelper;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// The fetched weather: the city, the sky, the temperatures and the day's and night's pictures.
    /// </summary>
    public class FrmWeather : Form
    {
        private readonly Label lblWeather = new Label
        {
            Location = new Point(20, 20),
            AutoSize = true,
            Font = new Font("微软雅黑", 14F),
            ForeColor = Color.White,
            BackColor = Color.Transparent
        };
        private readonly PictureBox picDay = new PictureBox { Location = new Point(20, 180), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly PictureBox picNight = new PictureBox { Location = new Point(100, 180), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };

        public FrmWeather()
        {
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.Black;
            StartPosition = FormStartPosition.Manual;
            Controls.AddRange(new Control[] { lblWeather, picDay, picNight });
        }

        public Weather Weather { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            // An empty Cityid marks a failed fetch. A null Weather gets the same message.
            lblWeather.Text = string.IsNullOrEmpty(Weather?.Cityid)
                ? "暂时无法获取天气"
                : string.Format("{0}\r\n{1}\r\n{2} ~ {3}\r\n{4} 发布", Weather.City, Weather.WeatherText, Weather.Temp2, Weather.Temp1, Weather.PTime);
            // A picture whose fetch failed is null, which leaves its box empty.
            picDay.Image = Weather?.ImgD1;
            picNight.Image = Weather?.ImgN1;
            // Called after the controls are filled, so Load handlers see them set.
            base.OnLoad(e);
        }
    }
}
