using System.Drawing;

namespace WeatherComHelper
{
    /// <summary>
    /// One city's weather as the service gives it.
    /// </summary>
    public class Weather
    {
        /// <summary>The city's id; empty when the fetch failed.</summary>
        public string Cityid { get; set; } = "";

        public Image ImgD1 { get; set; }

        public Image ImgN1 { get; set; }
    }

    /// <summary>
    /// The program's client of the weather service ("Weather on the panel" fills it in).
    /// </summary>
    public class WeatherHelper
    {
        public Weather GetWeather()
        {
            return new Weather();
        }

        public Weather GetWeather(string cityId)
        {
            return new Weather();
        }
    }
}
