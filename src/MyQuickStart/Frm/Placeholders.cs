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
