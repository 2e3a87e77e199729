using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using MyQuickStart.Class;

namespace WeatherComHelper
{
    /// <summary>
    /// One city's weather as the service gives it.
    /// </summary>
    public class Weather
    {
        /// <summary>The city's id; empty when the fetch failed.</summary>
        public string Cityid { get; set; } = "";

        public string City { get; set; } = "";

        public string WeatherText { get; set; } = "";

        public string Temp1 { get; set; } = "";

        public string Temp2 { get; set; } = "";

        /// <summary>When the service published it.</summary>
        public string PTime { get; set; } = "";

        /// <summary>The day's and the night's picture.</summary>
        public Image ImgD1 { get; set; }

        public Image ImgN1 { get; set; }
    }

    /// <summary>
    /// Answers of the services, read from the addresses in MQSConfig.ini [Weather].
    /// </summary>
    internal static class Service
    {
        public static string Address(string key, string defaultAddress)
        {
            return Share.WIniFiles.ReadString("Weather", key, defaultAddress);
        }

        public static byte[] Get(string address)
        {
            var request = WebRequest.Create(address);
            request.Timeout = 5000;
            using (WebResponse response = request.GetResponse())
            using (var data = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(data);
                return data.ToArray();
            }
        }

        /// <summary>The JSON object the address answers, or null when there is no answer.</summary>
        public static Dictionary<string, object> Json(string address, Encoding encoding)
        {
            try
            {
                return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(encoding.GetString(Get(address)));
            }
            catch (Exception exception)
            {
                Common.LogUtil.WriteError(exception, System.Windows.Forms.Application.StartupPath + "\\Log");
                return null;
            }
        }
    }

    /// <summary>
    /// The weather service: a city's weather by its id.
    /// </summary>
    public class WeatherHelper
    {
        private const string DefaultCity = "101010100";

        /// <summary>The weather of the service's own default city.</summary>
        public Weather GetWeather()
        {
            return GetWeather(DefaultCity);
        }

        public Weather GetWeather(string cityId)
        {
            var weather = new Weather();
            var answer = Service.Json(string.Format(Service.Address("WeatherUrl", "http://www.weather.com.cn/data/cityinfo/{0}.html"), cityId), Encoding.UTF8);
            if (answer == null || !(answer.TryGetValue("weatherinfo", out object found) && found is Dictionary<string, object> info))
            {
                return weather;
            }
            Func<string, string> field = name => info.TryGetValue(name, out object value) ? Convert.ToString(value) : "";
            weather.City = field("city");
            weather.WeatherText = field("weather");
            weather.Temp1 = field("temp1");
            weather.Temp2 = field("temp2");
            weather.PTime = field("ptime");
            string images = Service.Address("ImageUrl", "http://m.weather.com.cn/img/");
            weather.ImgD1 = Picture(images + field("img1"));
            weather.ImgN1 = Picture(images + field("img2"));
            weather.Cityid = field("cityid");
            return weather;
        }

        private static Image Picture(string address)
        {
            try
            {
                return new Bitmap(new MemoryStream(Service.Get(address)));
            }
            catch (Exception exception)
            {
                Common.LogUtil.WriteError(exception, System.Windows.Forms.Application.StartupPath + "\\Log");
                return null;
            }
        }
    }

    /// <summary>
    /// The city the IP-location service places this machine in; empty when it cannot tell.
    /// </summary>
    public class GetIpLocation
    {
        public string City = "";

        public GetIpLocation()
        {
            var answer = Service.Json(Service.Address("IpLocationUrl", "http://whois.pconline.com.cn/ipJson.jsp?json=true"), Encoding.GetEncoding("GB2312"));
            if (answer != null && answer.TryGetValue("city", out object city))
            {
                City = Convert.ToString(city);
            }
        }
    }

    /// <summary>
    /// City names and their ids at the weather service, from CityId.txt beside the program
    /// (one "name=id" a line).
    /// </summary>
    public class CityId
    {
        public Dictionary<string, string> CityDic = new Dictionary<string, string>();

        public CityId()
        {
            string file = Path.Combine(System.Windows.Forms.Application.StartupPath, "CityId.txt");
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] pair = line.Split('=');
                if (pair.Length == 2)
                {
                    CityDic[pair[0].Trim()] = pair[1].Trim();
                }
            }
        }
    }
}
