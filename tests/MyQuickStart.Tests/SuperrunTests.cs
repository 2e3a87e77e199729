/*
 * Drives the panel's Superrun run box through its private handlers and fields, then checks what
 * was launched by reading the host log, the saved history and the open forms. OpenSuperrun, Run
 * and Close are the shared steps: the panel's run button opens the form, Run fills the combo box
 * and clicks its button, and Close disposes it for real. Each test begins with Host.Reset and ends
 * with Host.End on the panel it started. The static flag FrmMain.UseSuperrun chooses between this
 * form and Windows' own run box, so a test that turns it off must turn it back on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Superrun run box and command results".</summary>
    public class SuperrunTests
    {
        /// <summary>
        /// Single() needs exactly one FrmSuperRun among the open forms, so a form left over from an
        /// earlier step fails here; the pump then waits up to 3000 ms for the form to become
        /// visible.
        /// </summary>
        private static FrmSuperRun OpenSuperrun(FrmMain panel)
        {
            Host.Call(panel, "btnRun_Click", panel, EventArgs.Empty);
            var superRun = Application.OpenForms.OfType<FrmSuperRun>().Single();
            Host.Pump(() => superRun.Visible, 3000);
            return superRun;
        }

        private static void Run(FrmSuperRun superRun, string text)
        {
            Host.Field<ComboBox>(superRun, "cboSuperrun").Text = text;
            Host.Field<Button>(superRun, "btnSuperrun").PerformClick();
        }

        /// <summary>
        /// Unlike a user close, which only hides the form (see the first test), this disposes it so
        /// the next OpenSuperrun finds just one form.
        /// </summary>
        private static void Close(FrmSuperRun superRun)
        {
            superRun.Hide();
            superRun.Dispose();
        }

        [Fact]
        public void 运行ShowsTheOneSuperrunWindow_OrWindowsOwnRunBox()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            var superRun = OpenSuperrun(panel);
            // The run button starts disabled when the form first opens.
            Assert.False(Host.Field<Button>(superRun, "btnSuperrun").Enabled);
            // A user close only hides the form and keeps it alive, so opening again must return
            // the very same instance.
            Host.Call(superRun, "FrmSuperRun_FormClosing", superRun, new FormClosingEventArgs(CloseReason.UserClosing, false));
            Assert.False(superRun.Visible);
            Assert.False(superRun.IsDisposed);
            Assert.Same(superRun, OpenSuperrun(panel));
            Close(superRun);

            // The flag is set back right after the click and before any assertion, so a failed
            // check cannot leave later tests using Windows' run box.
            FrmMain.UseSuperrun = false;
            Host.Call(panel, "btnRun_Click", panel, EventArgs.Empty);
            FrmMain.UseSuperrun = true;
            // With the flag off, the panel sends key events instead of opening the form; the log
            // must show both the press and the release entries.
            Assert.True(Host.Pump(() => Host.HostLog().Contains("keybd_event 91 0"), 3000));
            Assert.Contains("keybd_event 82 2", Host.HostLog());
            Host.End(panel);
        }

        [Fact]
        public void 确定RunsTheTextAndKeepsItInHistory()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            var superRun = OpenSuperrun(panel);
            var box = Host.Field<ComboBox>(superRun, "cboSuperrun");
            Run(superRun, "calc");
            string calc = Path.Combine(Host.System32, "calc.exe");
            superRun.OpenApp(calc, box);
            // Each launch is logged as its target followed by a space and a newline, so both the
            // typed "calc" and the full path must appear.
            Assert.True(Host.Pump(() => Host.HostLog().Contains("calc \n") && Host.HostLog().Contains("calc.exe \n"), 5000));
            string history = Share.WriteData.ReadString("Data", "History", "", 50000, true);
            // History entries are name^target pairs, each ended by '|': typing "calc" stored
            // calc^calc, and opening the full path stored calc^<path>, named by the file name
            // without ".exe".
            Assert.Equal("calc^calc|calc^" + calc + "|", history);
            superRun.OpenApp(calc, box);
            // Opening the same path a second time must leave the history text unchanged, so a
            // repeated entry is not added.
            Assert.Equal(history, Share.WriteData.ReadString("Data", "History", "", 50000, true));
            Close(superRun);

            var next = new FrmSuperRun();
            next.Show();
            // A newly made form lists the history in its combo box as name=target, here "calc="
            // followed by the path.
            Assert.Contains("calc=" + calc, Host.Field<ComboBox>(next, "cboSuperrun").Items.Cast<object>().Select(o => o.ToString()));
            Close(next);
            Host.End(panel);
        }

        [Fact]
        public void AConsoleCommandShowsItsOutput_OrItsErrorInAMessageBox()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            var superRun = OpenSuperrun(panel);
            Run(superRun, "echo superrun-output");
            Assert.True(Host.Pump(() => Application.OpenForms.OfType<FrmCmdResult>().Any(), 5000));
            FrmCmdResult result = Application.OpenForms.OfType<FrmCmdResult>().Single();
            // The command's output reaches Str without its line end, and the window title puts the
            // typed text in brackets before the fixed suffix.
            Assert.Equal("superrun-output", result.Str);
            Assert.Equal("[echo superrun-output]运行结果", result.Text);
            result.Dispose();
            // A text with '=' that is not a history entry runs whole.
            Run(OpenSuperrun(panel), "echo superrun=output");
            Assert.True(Host.Pump(() => Application.OpenForms.OfType<FrmCmdResult>().Any(), 5000));
            result = Application.OpenForms.OfType<FrmCmdResult>().Single();
            Assert.Equal("superrun=output", result.Str);
            result.Dispose();
            // The missing tool is opened inside Host.Answer while pumping up to 5000 ms for a
            // message; exactly one message must be recorded.
            Host.Answer(() =>
            {
                superRun.OpenApp("nosuchtool", Host.Field<ComboBox>(superRun, "cboSuperrun"));
                Host.Pump(() => Host.Messages.Count > 0, 5000);
            });
            Assert.Single(Host.Messages);
            Close(superRun);
            Host.End(panel);
        }

        [Fact]
        public void 提示程序名OffersTheStartMenuNamesAndIsKept()
        {
            Host.Reset();
            // The Calculator shortcut is created before the panel starts, so the start-menu names
            // gathered later can include it.
            Host.Link(Path.Combine(Host.System32, "calc.exe"), Host.CommonPrograms, "Calculator");
            var panel = Host.StartPanel();
            var superRun = OpenSuperrun(panel);
            // Clicking the check box must load the start-menu names into the combo box's
            // autocomplete list and save AutoTipsApp as true.
            Host.Call(Host.Field<CheckBox>(superRun, "chkAutoTips"), "OnClick", EventArgs.Empty);
            Assert.Contains("Calculator", Host.Field<ComboBox>(superRun, "cboSuperrun").AutoCompleteCustomSource.Cast<string>());
            Assert.True(Share.WIniFiles.ReadBool("Superrun", "AutoTipsApp", false));
            Close(superRun);
            Host.End(panel);
        }

        [Fact]
        public void ThePanelFindsAProgramByItsNameOrRunsTheTextAsACommand()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            var box = new ComboBox();
            // Copying calc.exe to tool9.exe in System32 makes the bare name "tool9" resolvable.
            File.Copy(Path.Combine(Host.System32, "calc.exe"), Path.Combine(Host.System32, "tool9.exe"), true);
            panel.OpenApp("tool9", box);
            Assert.True(Host.Pump(() => Host.HostLog().Contains("tool9.exe"), 5000));
            Host.Answer(() =>
            {
                panel.OpenApp("nosuchtool", box);
                Host.Pump(() => Host.Messages.Count > 0, 5000);
            });
            // The message starts with the name plus ".exe", so a missing program is reported under
            // the name with the extension added.
            Assert.StartsWith("nosuchtool.exe:", Host.Messages.Single());
            Host.End(panel);
        }

        [Fact]
        public void LookupsGoCommandNameThenShortcutThenAppPathThenHistory()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            string bin = Path.GetDirectoryName(Host.Log) + "/bin";
            foreach (string name in new[] { "from-shortcut", "from-apppath", "from-history" })
            {
                File.Copy(Path.Combine(bin, "control.exe"), Path.Combine(bin, name), true);
            }
            // Each name is placed in the tables whose order is tested: tool in shortcuts and app
            // paths, tool2 in app paths and history, tool3 only in history, and calc, which is
            // also a command name, in shortcuts.
            Share.AppShellLink["tool"] = Path.Combine(bin, "from-shortcut");
            Share.AppPath["tool"] = Path.Combine(bin, "from-apppath");
            Share.AppPath["tool2"] = Path.Combine(bin, "from-apppath");
            Share.AppHistory["tool2"] = Path.Combine(bin, "from-history");
            Share.AppHistory["tool3"] = Path.Combine(bin, "from-history");
            Share.AppShellLink["calc"] = Path.Combine(bin, "from-shortcut");
            var box = new ComboBox();
            // Expected runs: calc as the command "calc", tool from its shortcut, tool2 from its
            // app path, and "tool3=anything" from history through the part before '='.
            foreach (string[] ran in new[] { new[] { "calc", "calc " }, new[] { "tool", "from-shortcut " }, new[] { "tool2", "from-apppath " }, new[] { "tool3=anything", "from-history " } })
            {
                // The log is emptied before each launch, so the exact-equality check sees only
                // that launch.
                File.WriteAllText(Host.Log, "");
                panel.OpenApp(ran[0], box);
                Assert.True(Host.Pump(() => Host.HostLog() != "", 5000));
                Assert.Equal(ran[1] + "\n", Host.HostLog());
            }
            Host.End(panel);
        }

        [Fact]
        public void UrlsAndRunBoxNames()
        {
            Assert.True(RunApp.IsURL("www.example.com"));
            Assert.True(RunApp.IsURL("http://localhost/x"));
            // A name holding a dot, such as notepad.exe, counts as a URL, while a bare word or a
            // command with arguments does not.
            Assert.True(RunApp.IsURL("notepad.exe"));
            Assert.False(RunApp.IsURL("notepad"));
            Assert.False(RunApp.IsURL("ipconfig /all"));
            // Matching ignores case but needs a whole entry: "CALC" is found, while the prefix
            // "cal" is not.
            Assert.True(RunApp.StringsContains(RunApp.CmdName, "CALC"));
            Assert.False(RunApp.StringsContains(RunApp.CmdName, "cal"));
            Assert.True(RunApp.StringsContains(RunApp.winRunCmd, "services.msc"));
        }
    }
}
