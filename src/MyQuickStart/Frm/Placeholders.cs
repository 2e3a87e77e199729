using System;
using System.Drawing;
using System.Windows.Forms;
using WeatherComHelper;

namespace MyQuickStart.Frm
{
    public class FrmWeather : Form
    {
        public Weather Weather { get; set; }
    }

    public class FrmUpdate : Form
    {
    }

    public class TranslucenceForm : Form
    {
        public TranslucenceForm(Form form)
        {
        }

        public double TFOpacity { get; set; }
        public Color TFBackColor { get; set; }
        public int TFShadowSpeed { get; set; }
    }

    public static class FrmSetTime
    {
        public static string CalendarPlan;
        public static Label labelCalen;
    }

    public static class DesktopLyrics
    {
        public static void DrawBP(Form form, Bitmap bitmap, byte opacity)
        {
        }

        public static bool ReleaseCapture()
        {
            return true;
        }

        public static int SendMessage(int hWnd, int msg, int wParam, int lParam)
        {
            return 0;
        }
    }

    public class MP3Player
    {
        public string FilePath { get; set; }

        public void Play()
        {
        }
    }
}

namespace WeatherComHelper
{
    public class CityId
    {
        public System.Collections.Generic.Dictionary<string, string> CityDic = new System.Collections.Generic.Dictionary<string, string>();
    }

    public class GetIpLocation
    {
        public string City = "";
    }
}
