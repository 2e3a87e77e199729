/*
 * Tests for the settings window that the panel's 设置 label opens. Each test resets the host, starts
 * a panel, opens the window through the click handler and changes controls the way a user would.
 * It then checks three things: the INI values written through Share.WIniFiles, the static fields
 * on FrmMain, and the panel's own controls. Static flags that a test changes are set back before
 * Host.End, because they outlive the panel and would otherwise leak into later tests.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Settings window (FrmSet)", as the panel's 设置 opens it.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Raises the panel's click handler by reflection, then returns the one undisposed FrmSet.
        /// Single throws if the click opened no window or left two live ones, so every caller also
        /// checks that only one window is open.
        /// </summary>
        private static FrmSet Open(FrmMain panel)
        {
            Host.Call(panel, "lblSet_Click", panel, EventArgs.Empty);
            return Application.OpenForms.OfType<FrmSet>().Single(f => !f.IsDisposed);
        }

        /// <summary>
        /// Searches the whole control tree by name; Single throws on a missing or duplicated name
        /// instead of returning null.
        /// </summary>
        private static T Control<T>(FrmSet settings, string key) where T : Control
        {
            return (T)settings.Controls.Find(key, true).Single();
        }

        /// <summary>
        /// Sets a control the way its type expects: "True" or anything else for check and radio
        /// buttons, a time of day added to today for pickers, and the item itself for drop-down
        /// lists. Check, radio, picker and list changes raise their own change events.
        /// </summary>
        private static void Change(FrmSet settings, string key, string value)
        {
            Control control = settings.Controls.Find(key, true).Single();
            if (control is CheckBox box) box.Checked = value == "True";
            else if (control is RadioButton radio) radio.Checked = value == "True";
            else if (control is DateTimePicker picker) picker.Value = DateTime.Today.Add(TimeSpan.Parse(value));
            else if (control is ComboBox combo && combo.DropDownStyle == ComboBoxStyle.DropDownList) combo.SelectedItem = value;
            else
            {
                // Plain text controls only save in their Validated handler, so the text is set
                // first and the validation event is raised by hand afterwards.
                control.Text = value;
                Host.Call(control, "OnValidated", EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opening twice must return the same instance, closing must set the panel's closeFrm flag,
        /// and the next open must build a fresh window.
        /// </summary>
        [Fact]
        public void 设置OpensOneWindow_ClosingLetsTheNextOneBeNew()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            Assert.Same(settings, Open(panel));
            // The tab captions are compared in order, and each caption matches an INI section name
            // used below.
            Assert.Equal(new[] { "QuickStartSet", "SystemRelated", "SystemChange", "TimePoint", "PowerOffEveryDay", "Weather" },
                settings.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text));
            settings.Close();
            Assert.True(Host.Field<bool>(panel, "closeFrm"));
            Assert.NotSame(settings, Open(panel));
            Open(panel).Close();
            Host.End(panel);
        }

        /// <summary>
        /// Each change is checked in three places: on the panel's list, in the FrmMain statics, and
        /// in the QuickStartSet section of the INI file.
        /// </summary>
        [Fact]
        public void ListSettingsAreWrittenAndApplied()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            Assert.Equal("10", Control<ComboBox>(settings, "ProgramListFontSize").Text);
            Change(settings, "ProgramListFontSize", "14");
            Change(settings, "ProgramListMode", "LargeIcon");
            Change(settings, "SkinForeColor", "Black");
            Change(settings, "UseSuperrun", "False");
            Change(settings, "LvwQuickStartMouseClick", "True");
            var list = Host.Field<ListView>(panel, "lvwQuickStart");
            Assert.Equal(14f, list.Font.Size);
            Assert.Equal(View.LargeIcon, list.View);
            Assert.Equal(Color.Black.ToArgb(), panel.ForeColor.ToArgb());
            // With a black font colour, the glass button background is expected to start with a
            // white pixel, so the button picture follows the font colour.
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)CrystalGlassButton.GlassButtonStyle.DrawBg).GetPixel(0, 0).ToArgb());
            Assert.False(FrmMain.UseSuperrun);
            Assert.True(FrmMain.lvwQuickStartMouseClick);
            Assert.Equal("14", Share.WIniFiles.ReadString("QuickStartSet", "ProgramListFontSize", ""));
            Assert.Equal("LargeIcon", Share.WIniFiles.ReadString("QuickStartSet", "ProgramListMode", ""));
            Assert.Equal("False", Share.WIniFiles.ReadString("QuickStartSet", "UseSuperrun", ""));
            // The volume bar height box is a drop-down list, and the test leaves it alone; its
            // stored value must still read "3".
            Assert.Equal(ComboBoxStyle.DropDownList, Control<ComboBox>(settings, "VolumeBarHeight").DropDownStyle);
            Assert.Equal("3", Share.WIniFiles.ReadString("SystemRelated", "VolumeBarHeight", ""));
            settings.Close();
            // These statics are shared by every panel, so they are put back to the values the
            // other tests expect.
            FrmMain.UseSuperrun = true;
            FrmMain.lvwQuickStartMouseClick = false;
            Host.End(panel);
        }

        /// <summary>
        /// An empty stored font size must fall back to 10, both in the settings box and on the
        /// list's font.
        /// </summary>
        [Fact]
        public void AnEmptyFontSizeKeepsItsHandling()
        {
            Host.Reset();
            Host.Set("QuickStartSet", "ProgramListFontSize", "");
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            Assert.Equal("10", Control<ComboBox>(settings, "ProgramListFontSize").Text);
            Assert.Equal(10f, Host.Field<ListView>(panel, "lvwQuickStart").Font.Size);
            settings.Close();
            Host.End(panel);
        }

        [Fact]
        public void PowerOffAndTimePointSettingsReachTheirStatics()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            // The time goes in before the switch is turned on, so the schedule that starts already
            // has 21:30:00 and the type string 重启.
            Change(settings, "dtpPowerOffEveryDayValue", "21:30:00");
            Change(settings, "radPowerOffEveryDayChk", "True");
            Change(settings, "PowerOffType", "重启");
            Change(settings, "chkPowerOffEveryDaySwitchChk", "True");
            Change(settings, "TimePoint", "True");
            Assert.Equal("21:30:00", Share.WIniFiles.ReadString("PowerOffEveryDay", "dtpPowerOffEveryDayValue", ""));
            Assert.True(Host.Field<bool>(typeof(FrmMain), "PowerOffEveryDayStart"));
            Assert.Equal("21:30:00", Host.Field<string>(typeof(FrmMain), "dtpPowerOffEveryDayValue"));
            Assert.Equal("重启", Host.Field<string>(typeof(FrmMain), "powerOffType"));
            Assert.True(FrmMain.TimePoint);
            Change(settings, "chkPowerOffEveryDaySwitchChk", "False");
            Change(settings, "TimePoint", "False");
            // Turning the switch off clears the start flag but leaves the stored time, which the
            // reopened window below must show.
            Assert.False(Host.Field<bool>(typeof(FrmMain), "PowerOffEveryDayStart"));
            settings.Close();
            Assert.Equal("21:30:00", Control<DateTimePicker>(Open(panel), "dtpPowerOffEveryDayValue").Value.ToString("HH:mm:ss"));
            Open(panel).Close();
            Host.End(panel);
        }

        [Fact]
        public void TheDailyPowerOffSetByItsSwitchAndTimeRunsTheShownOperation()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            try
            {
                Change(settings, "chkPowerOffEveryDaySwitchChk", "True");
                Change(settings, "radPowerOffWorkingDayChk", "True");
                Change(settings, "radPowerOffEveryDayChk", "True");
                // The time is set three seconds from now, and the Pump below waits up to 90
                // seconds for the scheduled shutdown command to appear in the host log.
                Change(settings, "dtpPowerOffEveryDayValue", DateTime.Now.AddSeconds(3).ToString("HH:mm:ss"));
                settings.Close();
                Assert.True(Host.Pump(() => Host.Ran().Contains("Shutdown -s -t 00"), 90000));
                // Once the command runs, a FrmPowerOff window must be open with [关机] in its title;
                // it is disposed so it cannot linger into later tests.
                Assert.Contains("[关机]", Application.OpenForms.OfType<FrmPowerOff>().Single().Text);
                Application.OpenForms.OfType<FrmPowerOff>().Single().Dispose();
            }
            finally
            {
                // The finally block turns the INI switch off and re-reads it, so the daily timer
                // cannot fire during other tests even if an assertion failed.
                Share.WIniFiles.WriteString("PowerOffEveryDay", "chkPowerOffEveryDaySwitchChk", "False");
                FrmMain.PowerOffEveryDayInitialize();
                Host.End(panel);
            }
        }

        [Fact]
        public void AnEmptyHotkeyShowsItsMessageAndTheProgramGoesOn()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            Change(settings, "chkSystemMuteHotKeyHotkey", "True");
            // Host.Answer replies to the message box the empty hotkey raises. Exactly one ":OK"
            // message is recorded, and only the checkbox's RegisterHotKey call is logged.
            Host.Answer(() => Change(settings, "txtSystemMuteHotKeyHotkey", ""));
            Assert.Equal(":OK", Host.Messages.Single());
            Assert.Single(Host.Ran(), l => l.StartsWith("RegisterHotKey"));
            Assert.False(panel.IsDisposed);
            settings.Close();
            Host.End(panel);
        }

        [Fact]
        public void SystemSettingsReachTheTaskbarProgressAndTheHotkeys()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmSet settings = Open(panel);
            Change(settings, "chkProgressTaskbar", "False");
            Assert.False(FrmMain.windows7ProgressBarShowInTaskbar);
            Change(settings, "chkProgressTaskbar", "True");
            Change(settings, "radProgressTaskbarMemory", "True");
            Assert.True(FrmMain.windows7MemoryUsageProgressBarShowInTaskbar);
            Assert.False(FrmMain.windows7CpuUsageProgressBarShowInTaskbar);
            // The text is set before the box is ticked so registration uses Ctrl+Alt+F9. The last
            // logged call ends with " 3 " and the F9 key code, and 3 is the RegisterHotKey
            // modifier sum of Alt (1) and Control (2).
            Change(settings, "txtSystemMuteHotKeyHotkey", "Ctrl+Alt+F9");
            Change(settings, "chkSystemMuteHotKeyHotkey", "True");
            Assert.Contains("RegisterHotKey", Host.HostLog());
            Assert.EndsWith(" 3 " + (int)Keys.F9, Host.Ran().Last());
            settings.Close();
            Host.End(panel);
        }
    }
}
