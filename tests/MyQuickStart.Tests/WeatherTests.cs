/*
 * Runs the panel's weather display against a loopback Server standing in for the weather, picture
 * and IP-location services. Services points the three settings at the server and serves one-colour
 * pictures, Serve adds a city's answer, and Shown reads the top-left pixel of the panel's picture,
 * so its colour tells which picture was chosen. Expected turns the current time into the colour
 * that should appear, because day or night is decided through Share.DayOrNight. Private handlers
 * and timers of the panel are reached by name through Host.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using WeatherComHelper;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Weather on the panel", against the loopback server.</summary>
    public class WeatherTests
    {
        /// <summary>
        /// A 4 by 4 PNG filled with one colour, so any pixel of the loaded picture identifies it.
        /// </summary>
        private static byte[] Picture(Color color)
        {
            using (var bitmap = new Bitmap(4, 4))
            using (var data = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
                bitmap.Save(data, ImageFormat.Png);
                return data.ToArray();
            }
        }

        private static void Serve(Server server, string cityId, string city, string day = "d1.png")
        {
            // The answer's img1 is the day picture, d1 unless given, while img2 is always the blue
            // n1; temp1 is 9℃ and temp2 is -2℃.
            server.Put("data/cityinfo/" + cityId + ".html",
                "{\"weatherinfo\":{\"city\":\"" + city + "\",\"cityid\":\"" + cityId + "\",\"temp1\":\"9℃\",\"temp2\":\"-2℃\",\"weather\":\"晴\",\"img1\":\"" + day + "\",\"img2\":\"n1.png\",\"ptime\":\"08:00\"}}");
        }

        private static Server Services()
        {
            var server = new Server();
            server.Put("img/d1.png", Picture(Color.Red));
            server.Put("img/d2.png", Picture(Color.Green));
            server.Put("img/n1.png", Picture(Color.Blue));
            // The {0} in the weather address is filled with the city id.
            Host.Set("Weather", "WeatherUrl", server.Address + "data/cityinfo/{0}.html");
            Host.Set("Weather", "ImageUrl", server.Address + "img/");
            Host.Set("Weather", "IpLocationUrl", server.Address + "ip.json");
            return server;
        }

        private static Color Shown(FrmMain panel)
        {
            Image image = Host.Field<PictureBox>(panel, "picWeather").Image;
            // Color.Empty means no picture has been set, as after a failed fetch.
            return image == null ? Color.Empty : ((Bitmap)image).GetPixel(0, 0);
        }

        private static Color Expected(bool dayPicture)
        {
            // By day, red for d1 or green for d2; by night, blue from n1 whatever the day picture.
            return Share.DayOrNight(DateTime.Now) ? (dayPicture ? Color.Red : Color.Green) : Color.Blue;
        }

        [Fact]
        public void AtStartThePanelShowsTheWeatherOfTheSavedCity()
        {
            Host.Reset();
            using (Server server = Services())
            {
                Serve(server, "101010100", "北京");
                var panel = Host.StartPanel();
                // The city served under 101010100 is fetched at start, and after a success the
                // retry timer stays off.
                Assert.True(Host.Pump(() => Shown(panel).ToArgb() == Expected(true).ToArgb(), 5000));
                Assert.False(Host.Field<Timer>(panel, "tmrGetWeatherAgain").Enabled);
                Host.End(panel);
            }
        }

        [Fact]
        public void AutoLocationUsesTheIpServicesCity_OrFallsBack()
        {
            Host.Reset();
            using (Server server = Services())
            {
                Host.Set("Weather", "AutoLocation", "True");
                // The IP answer is GB2312-encoded; its city leads to id 101020100, whose answer
                // names d2, so green by day proves that city was used.
                server.Put("ip.json", System.Text.Encoding.GetEncoding("GB2312").GetBytes("{\"ip\":\"127.0.0.1\",\"city\":\"上海市\"}"));
                Serve(server, "101020100", "上海", "d2.png");
                Serve(server, "101010100", "北京");
                var panel = Host.StartPanel();
                Assert.True(Host.Pump(() => Shown(panel).ToArgb() == Expected(false).ToArgb(), 5000));
                Assert.Equal("上海", Host.Field<Weather>(panel, "weather").City);

                // A city the lookup does not know makes the fetch fall back to the city served
                // under 101010100.
                server.Put("ip.json", System.Text.Encoding.GetEncoding("GB2312").GetBytes("{\"ip\":\"127.0.0.1\",\"city\":\"无名市\"}"));
                Host.Call(panel, "GetWeather");
                Assert.Equal("北京", Host.Field<Weather>(panel, "weather").City);
                Host.End(panel);
            }
        }

        [Fact]
        public void RestingOnThePictureShowsTheWeather_LeavingClosesIt()
        {
            Host.Reset();
            Host.Pointer(1279, 0);
            using (Server server = Services())
            {
                Serve(server, "101010100", "北京");
                var panel = Host.StartPanel();
                Host.Pump(() => Shown(panel) != Color.Empty, 5000);
                Host.Call(panel, "picWeather_MouseHover", panel, EventArgs.Empty);
                Assert.True(Host.Pump(() => Application.OpenForms.OfType<FrmWeather>().Any(f => f.Visible), 3000));
                var shown = Application.OpenForms.OfType<FrmWeather>().Single();
                // The label starts with the city, the weather and the range from low to high:
                // temp2, then temp1.
                Assert.StartsWith("北京\r\n晴\r\n-2℃ ~ 9℃", shown.Controls.OfType<Label>().Single().Text);
                var shade = Application.OpenForms.OfType<TranslucenceForm>().Single();
                Host.Call(panel, "picWeather_MouseLeave", panel, EventArgs.Empty);
                // Moving from the picture onto the shade keeps both forms open; the one-second
                // pump gives any close the time to happen.
                Host.Call(panel, "translucenceWeather_MouseEnter", shade, EventArgs.Empty);
                Host.Pump(() => false, 1000);
                Assert.False(shade.IsDisposed);
                Host.Call(panel, "translucenceWeather_MouseLeave", shade, EventArgs.Empty);
                // Leaving the shade must dispose both the shade and the weather form.
                Assert.True(Host.Pump(() => shade.IsDisposed && shown.IsDisposed, 3000));
                Host.End(panel);
            }
        }

        [Fact]
        public void AFailedFetchLeavesThePanelWorkingAndRetriesUntilOneSucceeds()
        {
            Host.Reset();
            using (Server server = Services())
            {
                Serve(server, "101010100", "北京");
                // The server stops before the panel starts, so the first fetch fails.
                server.Stop();
                var panel = Host.StartPanel();
                var retry = Host.Field<Timer>(panel, "tmrGetWeatherAgain");
                Assert.True(Host.Pump(() => retry.Enabled, 5000));
                // A failed fetch starts a retry every 30000 ms and leaves no picture.
                Assert.Equal(30000, retry.Interval);
                Assert.Equal(Color.Empty, Shown(panel));
                server.Start();
                // One tick after the server restarts fetches again, stops the retry timer and
                // shows the picture.
                Host.Call(panel, "tmrGetWeatherAgain_Tick", retry, EventArgs.Empty);
                Assert.False(retry.Enabled);
                Assert.Equal(Expected(true).ToArgb(), Shown(panel).ToArgb());

                // The regular update tick fetches anew, so the newly served d2 shows green by day.
                Serve(server, "101010100", "北京", "d2.png");
                Host.Call(panel, "tmrUpdateWeather_Tick", panel, EventArgs.Empty);
                Assert.Equal(Expected(false).ToArgb(), Shown(panel).ToArgb());
                Host.End(panel);
            }
        }

        [Fact]
        public void ChangingTheCityInTheSettingsFetchesItsWeather()
        {
            Host.Reset();
            using (Server server = Services())
            {
                Serve(server, "101010100", "北京");
                Serve(server, "101280101", "广州", "d2.png");
                var panel = Host.StartPanel();
                Host.Call(panel, "lblSet_Click", panel, EventArgs.Empty);
                var settings = Application.OpenForms.OfType<FrmSet>().Single(f => !f.IsDisposed);
                var city = settings.Controls.Find("CityAreaId", true).Single();
                city.Text = "101280101";
                // Validating the CityAreaId control fetches the weather of the new id, so the
                // panel's city becomes 广州.
                Host.Call(city, "OnValidated", EventArgs.Empty);
                Assert.Equal("广州", Host.Field<Weather>(panel, "weather").City);
                settings.Close();
                Host.End(panel);
            }
        }

        [Fact]
        public void TheServicesAnswerIsRead_AnUnknownAnswerIsAFailedFetch()
        {
            Host.Reset();
            using (Server server = Services())
            {
                Serve(server, "101010100", "北京");
                // Id "1" gets an answer of unknown shape and "2" is not served at all; both give
                // an empty Cityid, as does the IP lookup with no ip.json served.
                server.Put("data/cityinfo/1.html", "{\"error\":1}");
                Weather weather = new WeatherHelper().GetWeather("101010100");
                Assert.Equal(new[] { "101010100", "北京", "晴", "9℃", "-2℃", "08:00" },
                    new[] { weather.Cityid, weather.City, weather.WeatherText, weather.Temp1, weather.Temp2, weather.PTime });
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)weather.ImgD1).GetPixel(0, 0).ToArgb());
                Assert.Equal("", new WeatherHelper().GetWeather("1").Cityid);
                Assert.Equal("", new WeatherHelper().GetWeather("2").Cityid);
                Assert.Equal("", new GetIpLocation().City);
                // CityDic maps city names to ids, here 深圳 to 101280601.
                Assert.Equal("101280601", new CityId().CityDic["深圳"]);
                // Noon counts as day and 22:00 as night.
                Assert.True(Share.DayOrNight(DateTime.Today.AddHours(12)));
                Assert.False(Share.DayOrNight(DateTime.Today.AddHours(22)));
            }
        }
    }
}
