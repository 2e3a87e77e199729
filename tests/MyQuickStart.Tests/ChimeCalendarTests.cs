/*
 * These tests cover the panel's date label and the calendar that opens when the pointer rests on
 * it, the lunar values of ChineseCalendar and ChineseAlmanac for fixed days, and FrmPoinTimeShow,
 * the hourly chime window. The chime tests check that it starts a drag, that it closes itself, and
 * which sound file it plays under each INI setting. One test runs the whole program under faketime
 * just before 9:00, so the real hourly path plays that hour's file. TimeSection's hour ranges,
 * including one that wraps past midnight, are checked at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CNDate;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Hourly chime, and the date and lunar calendar panel".</summary>
    public class ChimeCalendarTests
    {
        /// <summary>
        /// Disposed forms can still be listed in OpenForms, so they are skipped; null means none of
        /// that type is showing.
        /// </summary>
        private static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed);
        }

        [Fact]
        public void TheDateAndTimeAreShownAndUpdatedEachSecond()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            var label = Host.Field<Label>(panel, "lblDateAndTime");
            // The label is compared with the current time's own format, e.g. "2024-02-10" then the
            // weekday in the current culture, then "12:00:00". The second wait is longer than one
            // second, so at least one tick has to change the text.
            Assert.True(Host.Pump(() => label.Text == DateTime.Now.ToString("yyyy-MM-dd dddd HH:mm:ss"), 3000));
            string first = label.Text;
            Assert.True(Host.Pump(() => label.Text != first, 2500));
            Host.End(panel);
        }

        [Fact]
        public void RestingOnTheDateOpensTheCalendar_LeavingClosesItUnlessThePointerIsOnIt()
        {
            Host.Reset();
            Host.Pointer(1279, 0);
            var panel = Host.StartPanel();
            Host.Call(panel, "lblDateAndTime_MouseHover", panel, EventArgs.Empty);
            Assert.True(Host.Pump(() => Shown<FrmDateAndTime>() != null && Shown<FrmDateAndTime>().Visible, 3000));
            var shade = Shown<TranslucenceForm>();
            // The translucent shade must cover exactly the calendar's bounds. BoDeactivate stays
            // false while the calendar is open and turns true once both have closed.
            Assert.Equal(Shown<FrmDateAndTime>().Bounds, shade.Bounds);
            Assert.NotNull(Shown<FrmDateAndTime>().BackgroundImage);
            Assert.False(FrmMain.BoDeactivate);

            Host.Call(panel, "lblDateAndTime_MouseLeave", panel, EventArgs.Empty);
            // Leaving the label but entering the shade keeps the calendar open; 1.5 s later the
            // shade is still there, and only leaving the shade closes both within 3 s.
            Host.Call(panel, "translucence_MouseEnter", shade, EventArgs.Empty);
            Host.Pump(() => false, 1500);
            Assert.False(shade.IsDisposed);
            Host.Call(panel, "translucence_MouseLeave", shade, EventArgs.Empty);
            Assert.True(Host.Pump(() => shade.IsDisposed && Shown<FrmDateAndTime>() == null, 3000));
            Assert.True(FrmMain.BoDeactivate);

            // A hover and leave with no shade entry in between must leave no shade behind after
            // 1.5 s.
            Host.Call(panel, "lblDateAndTime_MouseHover", panel, EventArgs.Empty);
            Host.Call(panel, "lblDateAndTime_MouseLeave", panel, EventArgs.Empty);
            Host.Pump(() => false, 1500);
            Assert.Null(Shown<TranslucenceForm>());
            Host.End(panel);
        }

        [Fact]
        public void TheLunarDateOfKnownDays()
        {
            // Noon on 2024-02-10 is the first day of the first lunar month of 甲辰 and falls in 午时.
            // No solar term falls on that day, so ChineseTwentyFourDay is "", while the previous
            // and next terms come with their dates in brackets.
            var newYear = new ChineseCalendar(new DateTime(2024, 2, 10, 12, 0, 0));
            Assert.Equal("2024年2月10日", newYear.DateString);
            Assert.Equal("甲辰年正月初一", newYear.ChineseDateString);
            Assert.Equal("甲辰年丙寅月甲辰日", newYear.GanZhiDateString);
            Assert.Equal("龙", newYear.AnimalString);
            Assert.Equal("星期六", newYear.WeekDayStr);
            Assert.Equal("水瓶座", newYear.Constellation);
            Assert.Equal("午时", newYear.ChineseHour);
            Assert.Equal("", newYear.ChineseTwentyFourDay);
            Assert.Equal("立春[2024-02-04]", newYear.ChineseTwentyFourPrevDay);
            Assert.Equal("雨水[2024-02-19]", newYear.ChineseTwentyFourNextDay);
            Assert.Equal("春节", new ChineseAlmanac(new DateTime(2024, 2, 10)).ChineseHoliday);
            Assert.Equal("除夕", new ChineseAlmanac(new DateTime(2024, 2, 9)).ChineseHoliday);
            Assert.Equal("元宵节[2024-02-24]", new ChineseAlmanac(new DateTime(2024, 2, 10)).ChineseHolidayFourNextDay);
            Assert.Equal("情人节[2024-02-14]", new ChineseAlmanac(new DateTime(2024, 2, 10)).HolidayFourNextDay);

            Assert.Equal("冬至", new ChineseCalendar(new DateTime(2023, 12, 22)).ChineseTwentyFourDay);
            // From 2023-12-25 the next term is found across the year's end, on 2024-01-06.
            Assert.Equal("小寒[2024-01-06]", new ChineseCalendar(new DateTime(2023, 12, 25)).ChineseTwentyFourNextDay);
            var leap = new ChineseCalendar(new DateTime(2023, 3, 22));
            // 2023-03-22 opens a leap second month, written with 闰.
            Assert.Equal("癸卯年闰二月初一", leap.ChineseDateString);
            Assert.Equal("兔", leap.AnimalString);
            // 23:30 already counts as 子时 and does not belong to the hour before it.
            Assert.Equal("子时", new ChineseCalendar(new DateTime(2024, 1, 1, 23, 30, 0)).ChineseHour);
            var almanac = new ChineseAlmanac(new DateTime(2024, 2, 10));
            Assert.Equal("冲狗(戌)", almanac.XiangChong);
            Assert.Equal("煞南", almanac.SuiSha);
            Assert.Equal("甲禄在寅", almanac.RiLu);
            Assert.Equal("孟春", almanac.ChineseMonthPronoun);
            Assert.Equal("朔月", almanac.MoonName);
        }

        [Fact]
        public void TheChimeShowsTheTimeAndClosesItself_DraggingMovesIt()
        {
            Host.Reset();
            var chime = new FrmPoinTimeShow();
            chime.Show();
            Assert.NotNull(chime.BackgroundImage);
            // A left press is expected to start the drag through a WM_SYSCOMMAND message and not
            // by moving the form in code.
            Host.Call(chime, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            Assert.Contains("SendMessage WM_SYSCOMMAND " + 0xF012, Host.HostLog());
            // One the user closes first is left alone when its time is up.
            var closed = new FrmPoinTimeShow();
            closed.Show();
            closed.Close();
            Assert.True(Host.Pump(() => chime.IsDisposed, 20000));
            Host.Pump(() => false, 1500);
        }

        [Fact]
        public void OnTheHourTheVoiceFileOfThatHourIsPlayed()
        {
            Host.Reset();
            // The copy's INI turns the chime and its voice on, and an empty 9.mp3 stands where the
            // hour-9 voice is looked for.
            string program = Host.CopyProgram("[TimePoint]", "TimePoint=True", "checkBoxTimeHumanSound=True");
            Directory.CreateDirectory(Path.Combine(program, "Background", "TimeBar"));
            File.WriteAllText(Path.Combine(program, "Background", "TimeBar", "9.mp3"), "");
            // faketime starts the clock at 08:59:40, so 9:00 comes 20 s into the 30 s run, with
            // the monotonic clock left real. Afterwards the app's child processes and the app
            // itself are killed.
            Host.RunDisplay("FAKETIME_DONT_FAKE_MONOTONIC=1 faketime -f \"@2026-12-13 08:59:40\" mono MyQuickStart.exe & app=$!; sleep 30; kill $(ps -o pid= --ppid $app) $app", program);
            Assert.Contains("\\Background\\TimeBar\\9.mp3\"", Host.HostLog());
            Directory.Delete(program, true);
        }

        [Fact]
        public void TheHoursSoundIsPlayedUnlessTheSoundIsOff()
        {
            Host.Reset();
            string timeBar = Path.Combine(Host.AppDir, "Background", "TimeBar");
            Directory.CreateDirectory(timeBar);
            File.WriteAllText(Path.Combine(timeBar, "9.mp3"), "");
            var chime = new FrmPoinTimeShow();
            Share.WIniFiles.WriteString("TimePoint", "checkBoxTimeHumanSound", "True");
            Host.Call(chime, "TimeModer", "9");
            // With the voice on, hour "9" opens 9.mp3 under AppDir, whose trailing '/' is trimmed
            // before the backslash path is appended. The file is then played under the alias
            // "media".
            Assert.Contains("mciSendString open \"" + Host.AppDir.TrimEnd('/') + "\\Background\\TimeBar\\9.mp3\"", Host.HostLog());
            Assert.Contains("mciSendString play media", Host.HostLog());
            Host.Reset();
            Share.WIniFiles.WriteString("TimePoint", "checkBoxTimeHumanSound", "False");
            // With the voice off and the ring on, Ring.wav is played. The test never creates that
            // file, so the chime must write it.
            Share.WIniFiles.WriteString("TimePoint", "checkBoxTimeSound", "True");
            Host.Call(chime, "TimeModer", "9");
            Assert.Contains("\\Background\\Ring.wav\"", Host.HostLog());
            Assert.True(File.Exists(Path.Combine(Host.AppDir, "Background", "Ring.wav")));
            Host.Reset();
            // Nothing is written to the INI after this Reset, and the call is expected to leave
            // the log empty.
            Host.Call(chime, "TimeModer", "9");
            Assert.Equal("", Host.HostLog());
            chime.Dispose();
            Directory.Delete(timeBar, true);

            // TimeSection(start, end, hour): 22 to 7 wraps past midnight, so 23 and 07 are inside
            // and 12 is not. A leading zero ("07", "09") makes no difference.
            Assert.True(FrmPoinTimeShow.TimeSection("22", "7", "23"));
            Assert.True(FrmPoinTimeShow.TimeSection("22", "7", "07"));
            Assert.False(FrmPoinTimeShow.TimeSection("22", "7", "12"));
            Assert.True(FrmPoinTimeShow.TimeSection("9", "17", "09"));
        }
    }
}
