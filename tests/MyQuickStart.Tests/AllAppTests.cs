/*
 * These tests check FrmAllApp as the panel's button opens it: its list of Start Menu shortcuts,
 * the filter box, the view choice saved in the INI file, the menu actions and the run box. Open
 * clears the host, adds one common and one user shortcut, starts the panel, clicks the button and
 * waits for the list to show. Each test then works the form's fields and handlers by name and
 * checks the host log or the panel. End disposes the window before ending the panel. Rows turns a
 * list into "name|target" strings, so one assertion covers its order and contents.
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
    /// <summary>"All Apps window": FrmAllApp as the panel's 所有程序 opens it.</summary>
    public class AllAppTests
    {
        /// <summary>
        /// The last test moves this file away for a moment and restores it in a finally, so the
        /// other tests can go on linking and starting it.
        /// </summary>
        private static readonly string Calc = Path.Combine(Host.System32, "calc.exe");

        /// <summary>
        /// Reset comes first so that links and settings from an earlier test don't show in the
        /// list. The user link's name has a space and a '%' for the filter test. Single() fails if
        /// more than one FrmAllApp is open, so every test must dispose its window.
        /// </summary>
        private static FrmAllApp Open(out FrmMain panel)
        {
            Host.Reset();
            Host.Link(Calc, Host.CommonPrograms, "Calculator");
            Host.Link(Path.Combine(Host.System32, "notepad.exe"), Host.UserPrograms, "Editor 50%");
            panel = Host.StartPanel();
            Host.Call(panel, "btnAllApp_Click", panel, EventArgs.Empty);
            var allApp = Application.OpenForms.OfType<FrmAllApp>().Single();
            // This waits up to 5000 ms for the list to show, and its result is ignored here; the
            // caller's own assertions catch a list that never fills.
            Host.Pump(() => Host.Field<ListView>(allApp, "lvwAllApp").Visible, 5000);
            return allApp;
        }

        private static string[] Rows(ListView list)
        {
            // Column 1 is taken as the target, so each item needs at least one sub-item.
            return list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).ToArray();
        }

        private static void End(FrmAllApp allApp, FrmMain panel)
        {
            allApp.Dispose();
            Host.End(panel);
        }

        private static void Select(ListView list, string name)
        {
            // Every item is set, so any earlier selection is cleared and only items with exactly
            // this text stay selected.
            foreach (ListViewItem item in list.Items) item.Selected = item.Text == name;
        }

        [Fact]
        public void ListsEveryStartMenuShortcutWithItsTarget()
        {
            var allApp = Open(out FrmMain panel);
            // The user's Editor shortcut is expected first even though it was linked second;
            // Assert.Equal compares in order.
            Assert.Equal(new[] { "Editor 50%|" + Path.Combine(Host.System32, "notepad.exe"), "Calculator|" + Calc },
                Rows(Host.Field<ListView>(allApp, "lvwAllApp")));
            End(allApp, panel);
        }

        [Fact]
        public void TheFilterTakesItsTextLiterally_AndClearingShowsTheWholeList()
        {
            var allApp = Open(out FrmMain panel);
            var filter = Host.Field<ListView>(allApp, "lvwFilter");
            var box = Host.Field<TextBox>(allApp, "txtFilter");
            // No Pump follows the Text changes, so the filter list is expected to update at once,
            // on the same thread.
            box.Text = "calc";
            Assert.True(filter.Visible);
            Assert.Equal(new[] { "Calculator|" + Calc }, Rows(filter));
            // '%', '*', '[' and a quote must match only as themselves: "50%" and "0%" each find
            // just the Editor, while "*" and "[a'" match no name or target.
            box.Text = "50%";
            // Split(' ')[0] keeps only the first word, so "Editor 50%" compares as "Editor".
            Assert.Equal(new[] { "Editor" }, filter.Items.Cast<ListViewItem>().Select(i => i.Text.Split(' ')[0]));
            box.Text = "0%";
            Assert.Single(filter.Items);
            box.Text = "*";
            Assert.Empty(filter.Items);
            box.Text = "[a'";
            Assert.Empty(filter.Items);
            // Text that is only a space counts as clearing the filter, and the filter list is
            // hidden again.
            box.Text = " ";
            Assert.False(filter.Visible);
            End(allApp, panel);
        }

        [Fact]
        public void TheViewChoiceIsKept()
        {
            var allApp = Open(out FrmMain panel);
            // Setting Checked, with no click, is enough to switch the list's view.
            Host.Field<RadioButton>(allApp, "radTile").Checked = true;
            Assert.Equal(View.Tile, Host.Field<ListView>(allApp, "lvwAllApp").View);
            allApp.Dispose();
            // The window is opened again through the panel's button, so the Tile view has to come
            // from the INI file, where the view's name is stored under AllApp/lvwAllAppView.
            Host.Call(panel, "btnAllApp_Click", panel, EventArgs.Empty);
            var again = Application.OpenForms.OfType<FrmAllApp>().Single();
            Assert.Equal(View.Tile, Host.Field<ListView>(again, "lvwAllApp").View);
            Assert.True(Host.Field<RadioButton>(again, "radTile").Checked);
            Assert.Equal("Tile", Share.WIniFiles.ReadString("AllApp", "lvwAllAppView", ""));
            End(again, panel);
        }

        [Fact]
        public void EntriesStartAndTheirActionsReachTheShell()
        {
            var allApp = Open(out FrmMain panel);
            var list = Host.Field<ListView>(allApp, "lvwAllApp");
            Select(list, "Calculator");
            // The handler is called by hand after the selection, so the menu handlers that follow
            // act on Calculator.
            Host.Call(allApp, "lvwAllApp_SelectedIndexChanged", list, EventArgs.Empty);
            Host.Call(allApp, "lvwAllApp_MouseDoubleClick", list, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
            Host.Call(allApp, "以管理身份运行ToolStripMenuItem_Click", allApp, EventArgs.Empty);
            Host.Call(allApp, "打开文件位置ToolStripMenuItem_Click", allApp, EventArgs.Empty);
            Host.Call(allApp, "属性ToolStripMenuItem_Click", allApp, EventArgs.Empty);
            // Double-click and "open location" are awaited together for up to 5 s; the runas and
            // properties lines are then read from the same log without waiting.
            Assert.True(Host.Pump(() => Host.HostLog().Contains("calc.exe \n") && Host.HostLog().Contains("Explorer.exe"), 5000));
            Assert.Contains("ShellExecute runas " + Calc, Host.HostLog());
            Assert.Contains("ShellExecuteEx properties " + Calc, Host.HostLog());

            Host.Call(allApp, "添加到常用列表ToolStripMenuItem_Click", allApp, EventArgs.Empty);
            // The entry is expected to be added at the end of the panel's items.
            Assert.Equal("Calculator", Host.Items(panel)[Host.Items(panel).Count - 1].Text);

            // With calc.exe moved away, Open must report a missing file; the finally puts it back
            // even if the call throws.
            File.Move(Calc, Calc + ".away");
            try
            {
                Host.Answer(() => Host.Call(allApp, "打开ToolStripMenuItem_Click", allApp, EventArgs.Empty));
            }
            finally
            {
                File.Move(Calc + ".away", Calc);
            }
            Assert.StartsWith("文件不存在:", Host.Messages.Single());
            End(allApp, panel);
        }

        [Fact]
        public void TheRunBoxRunsItsTextAsThePanelDoes()
        {
            var allApp = Open(out FrmMain panel);
            Host.Field<ComboBox>(allApp, "cboRun").Text = "calc";
            Host.Field<Button>(allApp, "btnRun").PerformClick();
            // The typed text "calc" is started as it is, and the history then maps "calc" to
            // itself.
            Assert.True(Host.Pump(() => Host.HostLog().Contains("calc \n"), 5000));
            Assert.Equal("calc", Share.AppHistory["calc"]);

            // A console command, then the same again from the history.
            var box = Host.Field<ComboBox>(allApp, "cboRun");
            // An echo command is expected to open a FrmCmdResult window titled with the command in
            // brackets. Choosing the same entry from the history must run cmd.exe with it a second
            // time, which makes two such lines in Ran().
            box.Text = "echo allapp-77";
            Host.Field<Button>(allApp, "btnRun").PerformClick();
            Assert.True(Host.Pump(() => Application.OpenForms.OfType<FrmCmdResult>().Any(), 5000));
            Assert.Equal("[echo allapp-77]运行结果", Application.OpenForms.OfType<FrmCmdResult>().Single().Text);
            box.SelectedItem = "echo allapp-77";
            Host.Field<Button>(allApp, "btnRun").PerformClick();
            Assert.True(Host.Pump(() => Host.Ran().Count(l => l == "cmd.exe echo allapp-77") == 2, 5000));
            // ToList copies the list first, because disposing a form changes Application.OpenForms
            // during the loop.
            foreach (FrmCmdResult result in Application.OpenForms.OfType<FrmCmdResult>().ToList()) result.Dispose();

            // A text with '=' that is not a history entry runs whole.
            box.Text = "echo allapp=78";
            Host.Field<Button>(allApp, "btnRun").PerformClick();
            Assert.True(Host.Pump(() => Application.OpenForms.OfType<FrmCmdResult>().Any(), 5000));
            // The result shows "allapp=78", the output of echo given the whole text, '=' and all.
            Assert.Equal("allapp=78", Application.OpenForms.OfType<FrmCmdResult>().Single().Str);
            Application.OpenForms.OfType<FrmCmdResult>().Single().Dispose();
            End(allApp, panel);
        }
    }
}
