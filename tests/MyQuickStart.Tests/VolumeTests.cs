/*
 * Checks the panel's volume features against the default audio endpoint: the taskbar bar, the
 * desktop bands, the hotkeys and muting on session lock. Settings are written with Host.Set before
 * Host.StartPanel so the panel reads them at start, and a peak set on the endpoint's meter then
 * shows in the forms' ColorBar controls. Hotkeys are pressed by finding the id the panel
 * registered in the host log and sending the hotkey message straight to its WndProc. Device is
 * shared by every test, so tests that read level or mute set them first.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CoreAudioApi;
using Microsoft.Win32;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Volume: taskbar bar, desktop bands, hotkeys and mute on lock".</summary>
    public class VolumeTests
    {
        /// <summary>
        /// One endpoint volume object, fetched once for the class, on which tests set and read
        /// level and mute directly.
        /// </summary>
        private static readonly AudioEndpointVolume Device =
            new MMDeviceEnumerator().GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia).AudioEndpointVolume;

        /// <summary>
        /// Returns the first open form of type T that is not disposed, or null.
        /// </summary>
        private static T Shown<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().FirstOrDefault(f => !f.IsDisposed);
        }

        [Fact]
        public void TheTaskbarBarShowsAtStartAlongTheBottomEdgeAndFollowsThePeak()
        {
            Host.Reset();
            Host.Set("SystemRelated", "chkShowVolumeTaskBar", "True");
            Host.Set("SystemRelated", "chkTopmostVolumeTaskBar", "True");
            Host.Set("SystemRelated", "VolumeBarHeight", "5");
            Host.Set("SystemRelated", "VolumeBarColor", "FF0000");
            var panel = Host.StartPanel();
            var bar = Shown<FrmSystemVolumeTaskBar>();
            Assert.NotNull(bar);
            Assert.True(FrmSystemVolumeTaskBar.TopmostBo);
            Assert.Equal(5, FrmSystemVolumeTaskBar._Height);
            // The bar overhangs each screen edge by one pixel: on a 1280-pixel screen it starts at
            // -1 and is 1282 wide.
            Assert.Equal(-1, bar.Left);
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width + 2, bar.Width);
            var meter = Host.Field<ColorBar.ColorBar>(bar, "VolumeBar");
            // The colour "FF0000", written without '#', reads as red and is the bar's only colour.
            Assert.Equal(Color.Red.ToArgb(), meter.ColorList.Single().ToArgb());
            // A peak of 0.42 must show as 42, so the peak is scaled by 100; the pump allows 3000
            // ms for the meter to catch up.
            new MMDeviceEnumerator().GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia).AudioMeterInformation.MasterPeakValue = 0.42f;
            Assert.True(Host.Pump(() => meter.Value == 42, 3000));
            Assert.Contains("SHAppBarMessage 0", Host.HostLog());
            bar.Dispose();
            // The static show flag is cleared after disposing, so a later panel does not treat the
            // bar as still open.
            FrmMain.FrmSystemVolumTaskBarShow = false;
            Host.End(panel);
        }

        [Fact]
        public void TheBarsHeightAndColourRules()
        {
            Host.Reset();
            var bar = new FrmSystemVolumeTaskBar();
            // Writes both settings, reapplies them through the static delegate, and returns the
            // height that results.
            Func<string, string, int> height = (h, c) =>
            {
                Share.WIniFiles.WriteString("SystemRelated", "VolumeBarHeight", h);
                Share.WIniFiles.WriteString("SystemRelated", "VolumeBarColor", c);
                FrmSystemVolumeTaskBar.volumeTaskbarDelegate();
                return FrmSystemVolumeTaskBar._Height;
            };
            // Empty settings give height 3 and Aqua, while "12" and "#00FF00" give 12 and Lime.
            Assert.Equal(3, height("", ""));
            Assert.Equal(Color.Aqua.ToArgb(), Host.Field<ColorBar.ColorBar>(bar, "VolumeBar").ColorList.Single().ToArgb());
            Assert.Equal(12, height("12", "#00FF00"));
            Assert.Equal(Color.Lime.ToArgb(), Host.Field<ColorBar.ColorBar>(bar, "VolumeBar").ColorList.Single().ToArgb());
            // This setting text makes the height the taskbar's height plus 2.
            Assert.Equal(TaskbarLocationAndSize.getCurTaskbarSize().Height + 2, height("任务栏大小", ""));
            // With chkVolumeTaskBarColor on, the colour list is emptied and the style becomes
            // Gradient, whatever colour text is set.
            Share.WIniFiles.WriteString("SystemRelated", "chkVolumeTaskBarColor", "True");
            height("3", "");
            Assert.Empty(Host.Field<ColorBar.ColorBar>(bar, "VolumeBar").ColorList);
            Assert.Equal(ColorBar.ColorBar.BarStyle.Gradient, Host.Field<ColorBar.ColorBar>(bar, "VolumeBar").Style);

            // Beside a taskbar on the left, the bar runs the form's new height at once.
            var position = typeof(FrmSystemVolumeTaskBar).GetField("tskbrPos", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // tskbrPos is private, so reflection sets it to the enum member named Left.
            position.SetValue(bar, Enum.Parse(position.FieldType, "Left"));
            height("3", "");
            // Beside a left taskbar the form spans the screen height plus 2, and the meter takes
            // the same height.
            Assert.Equal(Screen.PrimaryScreen.Bounds.Height + 2, bar.Height);
            Assert.Equal(bar.Height, Host.Field<ColorBar.ColorBar>(bar, "VolumeBar").Height);
            bar.Dispose();
        }

        [Fact]
        public void TheDesktopBandsShowTheLevel()
        {
            Host.Reset();
            Host.Set("SystemRelated", "chkShowFrmSystemVolumeToDesktop", "True");
            var panel = Host.StartPanel();
            var bands = Shown<FrmSystemVolumeToDesktopBands>();
            Assert.NotNull(bands);
            Assert.True(FrmMain.FrmSystemVolumeToDesktopShow);
            new MMDeviceEnumerator().GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia).AudioMeterInformation.MasterPeakValue = 0.3f;
            // A peak of 0.3 must show as 30 on the peakBand meter.
            Assert.True(Host.Pump(() => Host.Field<ColorBar.ColorBar>(bands, "peakBand").Value == 30, 3000));
            bands.Dispose();
            FrmMain.FrmSystemVolumeToDesktopShow = false;
            Host.End(panel);
        }

        private static void Hotkey(FrmMain panel, string key)
        {
            // Last() takes the newest registration with these modifiers and key code, so a hotkey
            // registered again is pressed with its new id from the first capture group.
            Match registered = Regex.Matches(Host.HostLog(), @"RegisterHotKey (\d+) " + key).Cast<Match>().Last();
            // 0x0312 is the Windows hotkey message, whose wParam carries the id; WndProc is
            // protected, so it is invoked by reflection.
            Message m = Message.Create(panel.Handle, 0x0312, (IntPtr)int.Parse(registered.Groups[1].Value), IntPtr.Zero);
            typeof(FrmMain).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(panel, new object[] { m });
        }

        [Fact]
        public void HotkeysRaiseLowerAndMuteTheVolumeAndShowSuperrun()
        {
            Host.Reset();
            foreach (string key in new[] { "chkSystemeVolumeAddHotkey", "chkSystemeVolumeReduceHotkey", "chkSystemMuteHotKeyHotkey", "chkSuperrunHotKey" })
            {
                Host.Set("SystemRelated", key, "True");
            }
            // The log records modifiers as Ctrl+Alt 3, Alt 1, Ctrl+Shift 6 and none 0, which the
            // Hotkey calls below rely on.
            Host.Set("SystemRelated", "txtSystemeVolumeAddHotkey", "Ctrl+Alt+F1");
            Host.Set("SystemRelated", "txtSystemeVolumeReduceHotkey", "Alt+F2");
            Host.Set("SystemRelated", "txtSystemMuteHotKeyHotkey", "Ctrl+Shift+F3");
            Host.Set("SystemRelated", "txtSuperrunHotKey", "F4");
            var panel = Host.StartPanel();
            Device.MasterVolumeLevelScalar = 0.5f;
            Device.Mute = false;
            Hotkey(panel, "3 " + (int)Keys.F1);
            // One raise from 0.5 gives 0.52 and two lowers from there give 0.48, so each step is
            // 0.02, checked to three decimals.
            Assert.Equal(0.52f, Device.MasterVolumeLevelScalar, 3);
            Hotkey(panel, "1 " + (int)Keys.F2);
            Hotkey(panel, "1 " + (int)Keys.F2);
            Assert.Equal(0.48f, Device.MasterVolumeLevelScalar, 3);
            // The mute hotkey toggles mute, here from off to on.
            Hotkey(panel, "6 " + (int)Keys.F3);
            Assert.True(Device.Mute);
            Hotkey(panel, "0 " + (int)Keys.F4);
            Assert.True(Shown<FrmSuperRun>().Visible);
            Shown<FrmSuperRun>().Dispose();

            // Only the mute hotkey is registered again with the new text, so Ctrl+F5 (modifier 2)
            // must now toggle mute back off.
            Share.WIniFiles.WriteString("SystemRelated", "txtSystemMuteHotKeyHotkey", "Ctrl+F5");
            Host.Call(panel, "RegSystemVolumeHotkeys", "chkSystemMuteHotKeyHotkey");
            Hotkey(panel, "2 " + (int)Keys.F5);
            Assert.False(Device.Mute);
            Host.End(panel);
        }

        /// <summary>
        /// Empty target for the hotkey callback; the test checks only what gets registered.
        /// </summary>
        private void Pressed()
        {
        }

        [Fact]
        public void HotkeyTextsOfTwoAndThreeParts()
        {
            Host.Reset();
            var form = new Form();
            Type hotKey = typeof(FrmMain).Assembly.GetType("RegisteredHotkey.HotKey");
            foreach (string text in new[] { "Ctrl+K", "Ctrl+Shift+K", "Foo+K", "K" })
            {
                // HotKey and its nested delegate type are not public, so both are found by name
                // and the callback is bound to Pressed.
                Host.Call(hotKey, "RegistFromStr", form.Handle, text, Delegate.CreateDelegate(hotKey.GetNestedType("HotKeyCallBackHanlder"), this, nameof(Pressed)));
            }
            // Keys.K is 75; "Ctrl+K" gives 2, "Ctrl+Shift+K" gives 6, and an unknown part like
            // "Foo", or none at all, adds no modifier; Substring keeps the text from the first
            // space at index 15 or later.
            Assert.Equal(new[] { " 2 75", " 6 75", " 0 75", " 0 75" }, Host.Ran().Select(l => l.Substring(l.IndexOf(' ', 15))));
            form.Dispose();
        }

        [Fact]
        public void LockingMutesAndUnlockingRestoresOnlyWhatWasOn()
        {
            Host.Reset();
            Host.Set("SystemRelated", "ScreenLockMute", "True");
            var panel = Host.StartPanel();
            // The handler is static, so it is called with a null sender and a made-up switch
            // reason.
            Action<SessionSwitchReason> switchTo = reason => Host.Call(typeof(ScreenLockLog), "SystemEvents_SessionSwitch", null, new SessionSwitchEventArgs(reason));
            Device.Mute = false;
            switchTo(SessionSwitchReason.SessionLock);
            Assert.True(Device.Mute);
            switchTo(SessionSwitchReason.SessionUnlock);
            Assert.False(Device.Mute);
            // When mute was already on before the lock, unlocking must leave it on, so only a mute
            // the lock set is undone.
            Device.Mute = true;
            switchTo(SessionSwitchReason.SessionLock);
            switchTo(SessionSwitchReason.SessionUnlock);
            Assert.True(Device.Mute);
            // Mute is cleared so later tests start unmuted.
            Device.Mute = false;
            Host.End(panel);
        }
    }
}
