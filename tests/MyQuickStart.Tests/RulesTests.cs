/*
 * Checks the rules the start rests on: the settings file and data store, the machine-id check,
 * when a rescan is due, how stored records split into tables, hot-key names, the command runner,
 * and that closing the panel ends the program. Most tests call Share or private members directly
 * through Host.Call. The last test runs the whole program in a display of its own.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using MyQuickStart.Class;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Build and start": the rules the start rests on.</summary>
    public class RulesTests
    {
        [Fact]
        public void SettingsAndDataRoundTrip_TheFlagEncryptsTheStoredValue()
        {
            Host.Reset();
            Share.WIniFiles.WriteString("QuickStartSet", "SkinType", "Zoom");
            Share.WIniFiles.WriteBool("SystemRelated", "ScreenLockMute", true);
            Assert.Equal("Zoom", Share.WIniFiles.ReadString("QuickStartSet", "SkinType", ""));
            Assert.True(Share.WIniFiles.ReadBool("SystemRelated", "ScreenLockMute", false));
            Assert.Equal("none", Share.WIniFiles.ReadString("QuickStartSet", "Missing", "none"));
            // With a size of 3, only two characters come back.
            Assert.Equal("Zo", Share.WIniFiles.ReadString("QuickStartSet", "SkinType", "", 3));

            Share.WriteData.WriteString("Data", "QuickStart", "记事本^a.exe|", true);
            Share.WriteData.WriteString("Data", "Plain", "记事本^a.exe|");
            // Written with the true flag, the value reads back changed without the flag and whole
            // with it. The Plain key, written without the flag, reads back as written.
            Assert.NotEqual("记事本^a.exe|", Share.WriteData.ReadString("Data", "QuickStart", ""));
            Assert.Equal("记事本^a.exe|", Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));
            Assert.Equal("记事本^a.exe|", Share.WriteData.ReadString("Data", "Plain", ""));
            // The settings file itself holds plain key=value text.
            Assert.Contains("SkinType=Zoom", File.ReadAllText(Path.Combine(Host.AppDir, "MQSConfig.ini")));
        }

        [Fact]
        public void AnotherMachinesSettingsAreDeletedAndItsListRebuilt()
        {
            Host.Reset();
            // A settings file carrying an id other than this machine's, with a marker key that
            // shows whether the file survives.
            File.WriteAllText(Path.Combine(Host.AppDir, "MQSConfig.ini"), "[System]\nHDID=DEADBEEF\n[Marker]\nKept=1\n");
            Share.WriteData.WriteString("Initialization", "Complete", "True");
            Share.WriteData.WriteBool("Encryption", "Encryption", true);
            Share.WriteData.WriteString("Data", "QuickStart", "Old^" + Path.Combine(Host.System32, "calc.exe") + "|", true);
            var panel = Host.StartPanel();
            // The marker is gone, so the file was deleted. The id is then written anew, and the
            // list is built again without Old.
            Assert.Equal("", Share.WIniFiles.ReadString("Marker", "Kept", ""));
            Assert.True(Host.Pump(() => Share.WIniFiles.ReadString("System", "HDID", "") == Share.GetMNum()));
            Assert.DoesNotContain("Old^", Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));
            Host.End(panel);
        }

        [Fact]
        public void JudgmentTimeAsksForARescanWhenTheLastIsMissingOrThreeHoursAway()
        {
            Host.Reset();
            var panel = new Frm.FrmMain();
            Func<DateTime, bool> judge = time =>
            {
                // LastTime is kept in the form yyyy-MM-dd-HH-mm-ss.
                Share.WIniFiles.WriteString("ShellLinkUpdateTime", "LastTime", time.ToString("yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture));
                return (bool)Host.Call(panel, "JudgmentTime");
            };
            // No LastTime at all asks for a rescan. A time 2 h ago does not, 3 h 1 min ago does,
            // and so does 4 h ahead.
            Assert.True((bool)Host.Call(panel, "JudgmentTime"));
            Assert.False(judge(DateTime.Now.AddHours(-2)));
            Assert.True(judge(DateTime.Now.AddHours(-3).AddMinutes(-1)));
            Assert.True(judge(DateTime.Now.AddHours(4)));
            panel.Dispose();
        }

        [Fact]
        public void HistoryAndShortcutRecordsAreSplitIntoTheTables()
        {
            Host.Reset();
            var panel = new Frm.FrmMain();
            // The empty record between || is skipped, and the later a^z replaces a^x, which leaves
            // two entries with a = z.
            Share.WriteData.WriteString("Data", "History", "a^x|b^y||a^z|", true);
            Share.WriteData.WriteString("Data", "AppShellLink", "Editor^/p/Editor.lnk|Calc^/p/Calc.lnk|", true);
            Share.WriteData.WriteString("Data", "AppPath", "calc.exe^/w/calc.exe|", true);
            Host.Call(panel, "ReadHistory");
            Host.Call(panel, "ReadShellLinkTxt");
            Assert.Equal("z", Share.AppHistory["a"]);
            Assert.Equal("y", Share.AppHistory["b"]);
            Assert.Equal(2, Share.AppHistory.Count);
            Assert.Equal("/p/Calc.lnk", Share.AppShellLink["Calc"]);
            Assert.Equal(2, Share.AppShellLink.Count);
            Assert.Equal("/w/calc.exe", Share.AppPath["calc.exe"]);
            panel.Dispose();
        }

        [Fact]
        public void HotKeyModifierNamesIgnoreCaseAndUnknownNamesGiveNone()
        {
            Type hotKey = typeof(Frm.FrmMain).Assembly.GetType("RegisteredHotkey.HotKey");
            // Names match without regard to case, and ControlKey counts as Ctrl. A leading space
            // is not trimmed, so " Ctrl" gives 0.
            Assert.Equal(1, Host.Call(hotKey, "getkeycode", "alt"));
            Assert.Equal(2, Host.Call(hotKey, "getkeycode", "CTRL"));
            Assert.Equal(2, Host.Call(hotKey, "getkeycode", "ControlKey"));
            Assert.Equal(4, Host.Call(hotKey, "getkeycode", "Shift"));
            Assert.Equal(8, Host.Call(hotKey, "getkeycode", "Windows"));
            Assert.Equal(0, Host.Call(hotKey, "getkeycode", " Ctrl"));
        }

        [Fact]
        public void CmdKeepsWhatACommandPrints_AndAnErrorOutputSetsCmdError()
        {
            var cmd = new RunCmd.Cmd();
            // The instance form returns the output without a trailing line break. Error output
            // sets CmdError, and both streams come back joined by Environment.NewLine, out before
            // err.
            Assert.Equal("hello", cmd.RunCmd("echo hello", Application.StartupPath));
            Assert.False(cmd.CmdError);
            Assert.Contains("nosuchcommand", cmd.RunCmd("nosuchcommand", Application.StartupPath));
            Assert.True(cmd.CmdError);
            string error;
            // The static form returns only standard output and hands the error text back through
            // error.
            Assert.Equal("", RunCmd.Cmd.RunCmd("nosuchcommand", Application.StartupPath, out error));
            Assert.Contains("not found", error);
            Assert.Equal("out" + Environment.NewLine + "err", cmd.RunCmd("echo out; echo err >&2", Application.StartupPath));
            Assert.True(cmd.CmdError);

            // More error output than a pipe holds: both forms still return it whole.
            string flood = "head -c 100000 /dev/zero | tr '\\0' e >&2";
            // The flood command writes 100000 bytes of e to standard error. Each form runs in a
            // task with a 20 s wait, so a hang fails the test instead of blocking it.
            var instance = Task.Run(() => cmd.RunCmd(flood, Application.StartupPath));
            Assert.True(instance.Wait(20000), "the instance form returns");
            Assert.Equal(100000, instance.Result.Length);
            var shared = Task.Run(() => { RunCmd.Cmd.RunCmd(flood, Application.StartupPath, out string floodError); return floodError; });
            Assert.True(shared.Wait(20000), "the static form returns");
            Assert.Equal(100000, shared.Result.Length);
        }

        [Fact]
        public void ClosingThePanelEndsTheProgram()
        {
            // wmctrl closes the window titled QuickStart; 0 means the program exited by itself,
            // within 10 s, with that code.
            Assert.Equal(0, Host.RunProgram("wmctrl -c QuickStart"));
        }
    }
}
