/*
 * Checks the power menu and the daily timed power-off. The menu tests start the whole program in a
 * display of its own through Host.RunProgram and expect it to exit with 0 once an item is picked.
 * The other tests stay in this process, call the panel's private handlers through Host.Call, and
 * read what ran from the host log. Schedule must end with FrmMain.PowerOffEveryDayInitialize for
 * the panel to see the settings, and tests that switch the schedule on switch it off and
 * reinitialize before they end.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Power menu and daily timed power-off".</summary>
    public class PowerTests
    {
        /// <summary>Opens the shutdown button's menu (its arrow part) and picks the nth item.</summary>
        private static int PickShutdownMenuItem(int n)
        {
            // Each Down moves one item further, so n = 1 picks the first item of the menu.
            // RunProgram gives -1 if the program is still running 10 s later, so a 0 here also
            // means the pick ended the program.
            return Host.RunProgram("xdotool mousemove 330 781 click 1; sleep 1; " +
                string.Concat(Enumerable.Repeat("xdotool key Down; ", n)) + "xdotool key Return");
        }

        [Fact]
        public void ShutdownRestartAndHybridSendTheirCommandAndEndTheProgram()
        {
            Host.Reset();
            Assert.Equal(0, PickShutdownMenuItem(1));
            Assert.Contains("Shutdown -s -t 00 -hybrid", Host.Ran());
            Assert.Equal(0, PickShutdownMenuItem(2));
            // Host.Ran gives whole trimmed lines, and Contains on an array needs an equal element,
            // so the hybrid line above does not satisfy this check; the log is not reset between
            // picks.
            Assert.Contains("Shutdown -s -t 00", Host.Ran());
            Assert.Equal(0, PickShutdownMenuItem(3));
            Assert.Contains("Shutdown -r -t 00", Host.Ran());
        }

        [Fact]
        public void LogOffLockAndSwitchUserSendTheirCommand()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            foreach (string item in new[] { "注销ToolStripMenuItem_Click", "锁定ToolStripMenuItem_Click", "切换ToolStripMenuItem_Click" })
            {
                Host.Call(panel, item, panel, EventArgs.Empty);
            }
            // Pumps until the lock command shows up, for up to 5 s, and expects the other two
            // lines to be in the log by then.
            Assert.True(Host.Pump(() => Host.Ran().Contains("rundll32.exe user32.dll,LockWorkStation"), 5000));
            Assert.Contains("LogOff", Host.Ran());
            Assert.Contains("tsdiscon.exe", Host.Ran());
            Assert.False(panel.IsDisposed);
            Host.End(panel);
        }

        /// <summary>
        /// Exactly one of the three day rules is written as True, the one named by rule. The
        /// defaults are the 重启 type and a working-day range of 1 to 5, and the time keeps only
        /// hours, minutes and seconds.
        /// </summary>
        private static void Schedule(string rule, DateTime at, string start = "1", string end = "5", string type = "重启")
        {
            Share.WIniFiles.WriteString("PowerOffEveryDay", "chkPowerOffEveryDaySwitchChk", "True");
            Share.WIniFiles.WriteString("PowerOffEveryDay", "dtpPowerOffEveryDayValue", at.ToString("HH:mm:ss"));
            foreach (string key in new[] { "radPowerOffEveryDayChk", "radPowerOffWorkingDayChk", "radPowerOffWeekendChk" })
            {
                Share.WIniFiles.WriteString("PowerOffEveryDay", key, key == rule ? "True" : "False");
            }
            Share.WIniFiles.WriteString("PowerOffEveryDay", "PowerOffType", type);
            Share.WIniFiles.WriteString("PowerOffEveryDay", "WorkingDayStart", start);
            Share.WIniFiles.WriteString("PowerOffEveryDay", "WorkingDayEnd", end);
            FrmMain.PowerOffEveryDayInitialize();
        }

        private static FrmPowerOff Countdown()
        {
            // Null when no live FrmPowerOff is open, which the tests read as no countdown.
            return Application.OpenForms.OfType<FrmPowerOff>().FirstOrDefault(f => !f.IsDisposed);
        }

        [Fact]
        public void TheDailyPowerOffCountsDownAndRuns_取消StopsIt()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            try
            {
                Schedule("radPowerOffEveryDayChk", DateTime.Now.AddSeconds(2));
                Assert.True(Host.Pump(() => Countdown() != null, 5000), "opens");
                FrmPowerOff countdown = Countdown();
                Assert.True(countdown.TopMost);
                Assert.True(Host.Pump(() => countdown.Text.StartsWith("剩余2"), 3000), "counts");
                Assert.StartsWith("剩余2", Host.Field<Label>(countdown, "lblCountDown").Text);
                Assert.EndsWith("秒，系统将会[重启]", countdown.Text);
                Host.Call(countdown, "btnCancel_Click", countdown, EventArgs.Empty);
                Assert.True(countdown.IsDisposed);
                // Gives any pending timer 500 ms to run, so a cancel that did not hold would leave
                // a Shutdown line.
                Host.Pump(() => false, 500);
                Assert.DoesNotContain("Shutdown", Host.HostLog());

                Schedule("radPowerOffEveryDayChk", DateTime.Now.AddSeconds(2), type: "注销");
                Assert.True(Host.Pump(() => Countdown() != null, 5000), "opens again");
                // This countdown is left alone and must run out by itself, so the wait is long;
                // once it has run, its bar reads 300.
                Assert.True(Host.Pump(() => Host.Ran().Contains("LogOff"), 90000), "runs");
                Assert.Equal(300, Host.Field<ProgressBar>(Countdown(), "prgCountDown").Value);
                Countdown().Dispose();
            }
            finally
            {
                // Runs even when an assertion fails, so the schedule cannot fire during later
                // tests.
                Share.WIniFiles.WriteString("PowerOffEveryDay", "chkPowerOffEveryDaySwitchChk", "False");
                FrmMain.PowerOffEveryDayInitialize();
                Host.End(panel);
            }
        }

        [Fact]
        public void 立即执行RunsTheModesCommand()
        {
            Host.Reset();
            foreach (string[] mode in new[] { new[] { "关机", "Shutdown -s -f -t 00 -hybrid", "Shutdown -s -t 00" }, new[] { "重启", "Shutdown -r -f -t 00" }, new[] { "注销", "LogOff" }, new[] { "待定" } })
            {
                // Each row is a mode followed by the lines it must log, in order, with lines
                // starting with cmd.exe left out; 待定 must log nothing. Host.Reset clears the log
                // between modes.
                var countdown = new FrmPowerOff(mode[0]);
                Host.Call(countdown, "btnDoNow_Click", countdown, EventArgs.Empty);
                Assert.Equal(mode.Skip(1), Host.Ran().Where(l => !l.StartsWith("cmd.exe")));
                countdown.Dispose();
                Host.Reset();
            }
        }

        [Fact]
        public void TheDayRulesFollowTheWorkingDayRange()
        {
            // TimeSection(start, end, day) with start above end wraps past 6 back to 0, so 5..1
            // holds 6 and 0 but not 3.
            Assert.True(FrmPoinTimeShow.TimeSection("1", "5", "3"));
            Assert.False(FrmPoinTimeShow.TimeSection("1", "5", "0"));
            Assert.True(FrmPoinTimeShow.TimeSection("5", "1", "0"));
            Assert.True(FrmPoinTimeShow.TimeSection("5", "1", "6"));
            Assert.False(FrmPoinTimeShow.TimeSection("5", "1", "3"));

            Host.Reset();
            var panel = new FrmMain();
            int today = (int)DateTime.Now.DayOfWeek;
            string todayText = today.ToString(CultureInfo.InvariantCulture);
            // The next two days, mod 7, give a range that leaves today out: today 5 gives 6..0,
            // which holds only 6 and 0.
            string other = ((today + 1) % 7).ToString(CultureInfo.InvariantCulture), other2 = ((today + 2) % 7).ToString(CultureInfo.InvariantCulture);
            DateTime at = DateTime.Today.AddHours(12);
            Action tick = () =>
            {
                // Sets the panel's static now to the scheduled time, so each tick matches the
                // schedule to the second without waiting.
                typeof(FrmMain).GetField("now", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, at);
                Host.Call(panel, "PowerOffEveryDay");
            };
            Schedule("radPowerOffWorkingDayChk", at, todayText, todayText);
            tick();
            Assert.True(Countdown() != null, "step 1");
            Countdown().Dispose();
            Schedule("radPowerOffWorkingDayChk", at, other, other2);
            tick();
            Assert.True(Countdown() == null, "step 2");
            // A weekend rule fires on days outside the range, so the range that held back step 2
            // lets this one fire, and step 4 is the reverse.
            Schedule("radPowerOffWeekendChk", at, other, other2);
            tick();
            Assert.True(Countdown() != null, "step 3");
            Countdown().Dispose();
            Schedule("radPowerOffWeekendChk", at, todayText, todayText);
            tick();
            Assert.True(Countdown() == null, "step 4");
            // Set on a skipped day, the rule runs its own type when a working day comes.
            Schedule("radPowerOffWorkingDayChk", at, other, other2, "注销");
            // Overwrites the range the panel holds without reinitializing, so today becomes a
            // working day while the stored 注销 type stays.
            foreach (string day in new[] { "WorkingDayStart", "WorkingDayEnd" })
            {
                typeof(FrmMain).GetField(day, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, todayText);
            }
            tick();
            Assert.True(Host.Pump(() => Countdown() != null && Countdown().Text.EndsWith("[注销]"), 3000), "step 5");
            Countdown().Dispose();
            // One second after the panel's now, so the tick does not match and nothing opens.
            Schedule("radPowerOffEveryDayChk", at.AddSeconds(1));
            tick();
            Assert.True(Countdown() == null, "step 6");
            Share.WIniFiles.WriteString("PowerOffEveryDay", "chkPowerOffEveryDaySwitchChk", "False");
            FrmMain.PowerOffEveryDayInitialize();
            panel.Dispose();
        }
    }
}
