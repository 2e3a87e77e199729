/*
 * Tests for starting the panel as Program does and for its main list. The first start scans the
 * shortcut folders and a default program set, drops blocked names and missing programs, and writes
 * the list to the data file. Later starts read that stored list. Further tests cover launching and
 * dropping a dead entry, the CPU and memory meters, watching the shortcut folders, and hiding on
 * lost focus.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Build and start": the panel as Program starts it.</summary>
    public class StartTests
    {
        private static string[] Names(Frm.FrmMain panel)
        {
            return Host.Items(panel).Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void FirstStartScansWritesAndShowsTheDefaultList_SecondStartUsesTheCache()
        {
            Host.Reset();
            Host.Link(Path.Combine(Host.System32, "calc.exe"), Host.CommonPrograms, "Calculator");
            // The Uninstall prefix is expected to keep this shortcut out of the list even though
            // its target exists.
            Host.Link(Path.Combine(Host.System32, "notepad.exe"), Host.UserPrograms, "Uninstall Editor");
            string paint = Path.Combine(Host.System32, "mspaint.exe");
            // Moving mspaint.exe aside during the first start means its default entry 画图 is not
            // added; the finally block restores the file even if the start throws.
            File.Move(paint, paint + ".away");
            Frm.FrmMain panel;
            try
            {
                panel = Host.StartPanel();
            }
            finally
            {
                File.Move(paint + ".away", paint);
            }
            string[] first = Names(panel);

            Assert.Contains("记事本", first);
            Assert.Contains("Calculator", first);
            Assert.DoesNotContain("画图", first);
            Assert.DoesNotContain("Uninstall Editor", first);
            Assert.NotNull(Frm.FrmMain.Image);
            // The first start records GetMNum's value as HDID in the System section of the
            // settings file.
            Assert.Equal(Share.GetMNum(), Share.WIniFiles.ReadString("System", "HDID", ""));
            string stored = Share.WriteData.ReadString("Data", "QuickStart", "");
            // A plain read of the stored list must not show the entry names, while the read with
            // 50000 and true must show 记事本 followed by "^".
            Assert.DoesNotContain("记事本", stored);
            Assert.Contains("记事本^", Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));
            Assert.Equal("True", Share.WriteData.ReadString("Initialization", "Complete", ""));
            Host.End(panel);

            // The second start reads the list that the first start stored, so the names must match
            // in the same order.
            var again = Host.StartPanel();
            Assert.Equal(first, Names(again));
            Host.End(again);
        }

        [Fact]
        public void AFirstStartWithoutAQuickLaunchFolderStillScans()
        {
            Host.Reset();
            string quickLaunch = Path.Combine(Host.Root, "Users/user/AppData/Roaming/Microsoft/Internet Explorer/Quick Launch");
            // The Quick Launch folder is deleted only for this run and recreated in finally, so
            // later tests find it again.
            Directory.Delete(quickLaunch, true);
            try
            {
                // Runs the program entry with "true" and expects -1. The scan must still finish
                // and write the Complete flag.
                Assert.Equal(-1, Host.RunProgram("true"));
            }
            finally
            {
                Directory.CreateDirectory(quickLaunch);
            }
            Assert.Equal("True", Share.WriteData.ReadString("Initialization", "Complete", ""));
        }

        private static ListViewItem Select(Frm.FrmMain panel, string name)
        {
            // First throws if no list item has that exact caption.
            ListViewItem item = Host.Items(panel).Cast<ListViewItem>().First(i => i.Text == name);
            item.Selected = true;
            return item;
        }

        [Fact]
        public void LaunchStartsTheTargetAndMinimizes_AMissingTargetIsDropped()
        {
            Host.Reset();
            Host.Link(Path.Combine(Host.System32, "calc.exe"), Host.CommonPrograms, "Calculator");
            var panel = Host.StartPanel();
            panel.WindowState = FormWindowState.Normal;
            Select(panel, "计算器");
            // The click handler is called with a null sender, so it acts on the selection rather
            // than on the sender.
            Host.Call(panel, "打开ToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.True(Host.Pump(() => Host.HostLog().Contains("calc.exe"), 5000));

            string calc = Path.Combine(Host.System32, "calc.exe");
            File.Move(calc, calc + ".away");
            try
            {
                Select(panel, "计算器");
                // With calc.exe moved away, the double-click must raise a message containing
                // 文件不存在, which Host.Answer closes.
                Host.Answer(() => Host.Call(panel, "lvwQuickStart_MouseDoubleClick", null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
            }
            finally
            {
                File.Move(calc + ".away", calc);
            }
            Assert.Contains(Host.Messages, m => m.Contains("文件不存在"));
            Assert.DoesNotContain("计算器", Names(panel));
            // The dead entry must also leave the stored list, not only the visible one.
            Assert.DoesNotContain("计算器^", Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));
            Host.End(panel);
        }

        [Fact]
        public void MetersShowThisMachinesCpuAndMemory()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            var memory = new Microsoft.VisualBasic.Devices.ComputerInfo();
            // Expects the used memory fraction, for example 1 − 3/8 = 0.625, to give a shown value
            // of 62 ± 5, so anything from 57 to 67.
            double used = 1 - (double)memory.AvailablePhysicalMemory / memory.TotalPhysicalMemory;
            Assert.True(Host.Pump(() => Host.Field<Label>(panel, "lblMemoryUsage").Text.EndsWith("%"), 5000));
            int shown = int.Parse(Host.Field<Label>(panel, "lblMemoryUsage").Text.TrimEnd('%'));
            Assert.InRange(shown, (int)(used * 100) - 5, (int)(used * 100) + 5);
            // The colour bar must hold the same number as the label.
            Assert.Equal(shown, Host.Field<ColorBar.ColorBar>(panel, "cBMemoryUsage").Value);
            // The CPU label must show at least two digits followed by %.
            Assert.Matches(@"^\d\d+%$", Host.Field<Label>(panel, "lblCpuUsage").Text);
            Assert.Contains("GB", Host.Field<Label>(panel, "lblMemory").Text);
            Host.End(panel);
        }

        [Fact]
        public void ANewShortcutInAWatchedFolderJoinsTheList_UnlessItsNameIsBlocked()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            Directory.CreateDirectory(Path.Combine(Host.UserPrograms, "Tools"));
            Host.Link(Path.Combine(Host.System32, "calc.exe"), Path.Combine(Host.UserPrograms, "Tools"), "Uninstall Calc");
            Host.Link(Path.Combine(Host.System32, "calc.exe"), Path.Combine(Host.UserPrograms, "Tools"), "Sums");
            // A shortcut added after start must appear within ten seconds, while the
            // Uninstall-named one added beside it must stay out.
            Assert.True(Host.Pump(() => Names(panel).Contains("Sums"), 10000));
            Assert.DoesNotContain("Uninstall Calc", Names(panel));
            ListView list = Host.Field<ListView>(panel, "lvwQuickStart");
            // The list must stay visible and keep a height after the refresh.
            Assert.True(list.Visible && list.Height > 0);
            Host.End(panel);
        }

        [Fact]
        public void LosingFocusHidesThePanel()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            panel.WindowState = FormWindowState.Normal;
            panel.Opacity = 1;
            // Deactivation while BoDeactivate is at its default hides the panel by setting its
            // opacity to zero rather than minimizing it.
            Host.Call(panel, "FrmMain_Deactivate", panel, EventArgs.Empty);
            Assert.Equal(0d, panel.Opacity);
            Host.End(panel);
        }
    }
}
