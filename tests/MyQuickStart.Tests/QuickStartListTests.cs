/*
 * Checks the program list on the panel: adding by drop, by dialog and by QuickStartAdd, then
 * removing, renaming, reordering, clearing, reloading, the view mode, and the item and system
 * actions. Each test starts a panel in this process, drives its private handlers through
 * Host.Call, and reads the names from lvwQuickStart. Restart ends the panel and starts a new one,
 * so equal names before and after show that the list was stored. Actions that reach the shell are
 * checked in the host log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Quick-start list": add, edit, keep, and the item actions.</summary>
    public class QuickStartListTests
    {
        private static string Calc = Path.Combine(Host.System32, "calc.exe");

        private static string[] Names(Frm.FrmMain panel)
        {
            return Host.Items(panel).Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Leaves exactly the named items selected and returns the last of them in list order, or
        /// null when none matches.
        /// </summary>
        private static ListViewItem Select(Frm.FrmMain panel, params string[] names)
        {
            ListViewItem last = null;
            foreach (ListViewItem item in Host.Items(panel))
            {
                item.Selected = names.Contains(item.Text);
                if (item.Selected) last = item;
            }
            return last;
        }

        /// <summary>
        /// Takes the panel by ref because the ended panel is replaced by the new one, which the
        /// caller keeps using.
        /// </summary>
        private static string[] Restart(ref Frm.FrmMain panel)
        {
            Host.End(panel);
            panel = Host.StartPanel();
            return Names(panel);
        }

        private static void Click(Frm.FrmMain panel, string handler)
        {
            Host.Call(panel, handler, panel, EventArgs.Empty);
        }

        [Fact]
        public void AddByDropAndBy添加_ShowsTheItemLastAndKeepsIt()
        {
            Host.Reset();
            // A Start-menu shortcut named Calculator, so that name can be typed into the add
            // dialog.
            Host.Link(Calc, Host.CommonPrograms, "Calculator");
            var panel = Host.StartPanel();
            string doc = Path.Combine(Host.Root, "Users/user/Documents/notes.txt");
            File.WriteAllText(doc, "x");
            var drop = new DataObject(DataFormats.FileDrop, new[] { doc });
            // A file drop is added as the last item, named by the file name without its extension,
            // with a name=>path tooltip.
            Host.Call(panel, "lvwQuickStart_DragDrop", panel, new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
            ListViewItem dropped = Host.Items(panel)[Host.Items(panel).Count - 1];
            Assert.Equal("notes", dropped.Text);
            Assert.Equal("notes=>" + doc, dropped.ToolTipText);

            Click(panel, "lblQuickStartAdd_Click");
            var add = Application.OpenForms.OfType<Frm.FrmAddApp>().Single();
            Host.Pump(() => add.Visible);
            // The dialog's combo box takes a Start-menu name and its text box a second path, which
            // lands in SubItems[2].
            add.Controls.OfType<ComboBox>().Single().Text = "Calculator";
            add.Controls.OfType<TextBox>().Single().Text = Path.Combine(Host.System32, "notepad.exe");
            add.Controls.OfType<Button>().Single(b => b.Text == "确定").PerformClick();
            ListViewItem added = Host.Items(panel)[Host.Items(panel).Count - 1];
            Assert.Equal("Calculator", added.Text);
            Assert.Equal(Path.Combine(Host.System32, "notepad.exe"), added.SubItems[2].Text);
            Assert.True(Frm.FrmMain.BoDeactivate);

            string[] names = Names(panel);
            Assert.Equal(names, Restart(ref panel));
            Host.End(panel);
        }

        [Fact]
        public void RemoveRenameAndReorderAreKeptAcrossARestart()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            // Both items go in a single removal.
            Select(panel, "记事本", "计算器");
            Click(panel, "删除此项ToolStripMenuItem_Click");
            Assert.DoesNotContain("记事本", Names(panel));
            Assert.DoesNotContain("计算器", Names(panel));

            Select(panel, "Explorer");
            // Answer types the new name and presses OK; the second rename presses Cancel, so its
            // input is dropped and the name stays.
            Host.Answer(() => Click(panel, "重命名ToolStripMenuItem_Click"), "OK", "资源管理器");
            Select(panel, "资源管理器");
            Host.Answer(() => Click(panel, "重命名ToolStripMenuItem_Click"), "Cancel", "ignored");
            Assert.Contains("资源管理器", Names(panel));

            // The last item dragged onto the first, through the list's events.
            var list = Host.Field<ListView>(panel, "lvwQuickStart");
            string[] before = Names(panel);
            System.Drawing.Rectangle first = Host.Items(panel)[0].Bounds;
            // Drags the last item and lets go at the left middle of the first item's bounds, so it
            // lands in front: a, b, c becomes c, a, b.
            Host.Call(list, "OnItemDrag", new ItemDragEventArgs(MouseButtons.Left, Host.Items(panel)[before.Length - 1]));
            Host.Call(list, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, first.X + 5, first.Y + first.Height / 2, 0));

            string[] names = Names(panel);
            Assert.Equal(new[] { before.Last() }.Concat(before.Take(before.Length - 1)), names);
            Assert.Equal(names, Restart(ref panel));
            Host.End(panel);
        }

        [Fact]
        public void ClearAndReloadAskFirst()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            int count = Host.Items(panel).Count;
            // No keeps every item. Yes empties the list and the stored record, which is read back
            // decrypted through the true flag.
            Host.Answer(() => Click(panel, "清空程序列表ToolStripMenuItem_Click"), "No");
            Assert.Equal(count, Host.Items(panel).Count);
            Host.Answer(() => Click(panel, "清空程序列表ToolStripMenuItem_Click"), "Yes");
            Assert.Empty(Host.Items(panel));
            Assert.Equal("", Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));

            // Reloading puts 记事本 back, and it stays across a restart.
            Host.Answer(() => Click(panel, "重新加载系统程序列表ToolStripMenuItem_Click"), "Yes");
            Assert.Contains("记事本", Names(panel));
            Assert.Contains("记事本", Restart(ref panel));
            Host.End(panel);
        }

        [Fact]
        public void ItemActionsReachTheShell()
        {
            // Shadows the field. The path is written with %SystemRoot% and backslashes and then
            // expanded from the environment, and the log lines are matched against this text.
            string Calc = Environment.ExpandEnvironmentVariables("%SystemRoot%\\system32\\calc.exe");
            Host.Reset();
            var panel = Host.StartPanel();
            Select(panel, "计算器");
            Click(panel, "以管理员身份运行ToolStripMenuItem_Click");
            Click(panel, "打开文件位置ToolStripMenuItem_Click");
            Click(panel, "属性ToolStripMenuItem1_Click");
            Click(panel, "固定到任务栏ToolStripMenuItem_Click");
            // Pumps until both the SHAddToRecentDocs line with the full path and the Explorer line
            // show up, then checks the other two actions in what was logged by then.
            Assert.True(Host.Pump(() => Host.HostLog().Contains("SHAddToRecentDocs " + Path.GetFullPath(Calc)) && Host.HostLog().Contains("Explorer.exe"), 5000));
            string log = Host.HostLog();
            Assert.Contains("ShellExecute runas " + Calc, log);
            Assert.Matches("Explorer.exe /select,.*calc.exe", log);
            Assert.Contains("ShellExecuteEx properties " + Calc, log);
            Host.End(panel);
        }

        [Fact]
        public void TheViewModeIsKeptAcrossARestart()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            Click(panel, "大图标模式ToolStripMenuItem_Click");
            Restart(ref panel);
            // The view picked before a restart is the one the new panel shows.
            Assert.Equal(View.LargeIcon, Host.Field<ListView>(panel, "lvwQuickStart").View);
            Click(panel, "列表显示模式ToolStripMenuItem_Click");
            Restart(ref panel);
            Assert.Equal(View.Details, Host.Field<ListView>(panel, "lvwQuickStart").View);
            Host.End(panel);
        }

        [Fact]
        public void SystemButtonsStartWhatTheyName()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            Click(panel, "btnMyComputer_Click");
            Click(panel, "属性ToolStripMenuItem_Click");
            Click(panel, "btnControlPanel_Click");
            // Each of the two pumps gives its commands up to 5 s to reach the log.
            Assert.True(Host.Pump(() => Host.HostLog().Contains("control.exe"), 5000));
            Assert.True(Host.Pump(() => Host.HostLog().Contains("sysdm.cpl") && Host.HostLog().Contains("explorer.exe"), 5000));
            Assert.Contains("explorer.exe ::{20D04FE0-3AEA-1069-A2D8-08002B30309D}", Host.HostLog());
            Host.End(panel);
        }

        [Fact]
        public void QuickStartAddTakesAStartMenuNameAFileOrRefusesABadPath()
        {
            Host.Reset();
            Host.Link(Calc, Host.CommonPrograms, "Calculator");
            var panel = Host.StartPanel();
            // A Start-menu name with "Null" as the second argument: the target comes from the
            // shortcut, and SubItems[2] is empty.
            Host.Call(panel, "QuickStartAdd", "Calculator", "Null");
            ListViewItem byName = Host.Items(panel)[Host.Items(panel).Count - 1];
            Assert.Equal(Calc, byName.SubItems[1].Text);
            Assert.Equal("", byName.SubItems[2].Text);

            // A file path is named by its file name without extension, as a drop is.
            Host.Call(panel, "QuickStartAdd", Calc, "notepad.exe");
            ListViewItem byFile = Host.Items(panel)[Host.Items(panel).Count - 1];
            Assert.Equal("calc", byFile.Text);
            Assert.Equal("calc=>" + Calc, byFile.ToolTipText);

            int count = Host.Items(panel).Count;
            // A missing file adds nothing and shows one message box, which Answer closes with OK.
            Host.Answer(() => Host.Call(panel, "QuickStartAdd", "/no/such/file.exe", "Null"));
            Assert.Equal(count, Host.Items(panel).Count);
            Assert.Single(Host.Messages);
            // Stored records have the form name^target^third, each ending in |; both records
            // written here end with an empty third field.
            Assert.EndsWith("Calculator^" + Calc + "^|calc^" + Calc + "^|", Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));
            Host.End(panel);
        }

        [Fact]
        public void StoredRecordsOfTwoAndThreeFieldsLoad_MissingTargetsAreDropped()
        {
            Host.Reset();
            // Marks the stored data as encrypted, which matches the record written next with the
            // true flag.
            Share.WriteData.WriteBool("Encryption", "Encryption", true);
            Share.WriteData.WriteString("Data", "QuickStart",
                "A^" + Calc + "|B^" + Calc + "^" + Path.Combine(Host.System32, "notepad.exe") + "|C^/gone.exe|", true);
            var panel = Host.StartPanel();
            // C's target does not exist, so it is dropped; A has two fields and B has three, and
            // both load.
            Assert.Equal(new[] { "A", "B" }, Names(panel));
            Assert.Equal(3, Host.Items(panel)[1].SubItems.Count);
            // On load the record is written back: A gains an empty third field and C is gone.
            Assert.Equal("A^" + Calc + "^|B^" + Calc + "^" + Path.Combine(Host.System32, "notepad.exe") + "|",
                Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true));
            Host.End(panel);
        }

        [Fact]
        public void AShortcutNamedLikeATextFileIsNotTaken()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            // These shortcuts are made after the panel is up. Adder appears while the panel runs,
            // but the one named readme txt never does.
            Host.Link(Calc, Host.UserPrograms, "readme txt");
            Host.Link(Calc, Host.UserPrograms, "Adder");
            Assert.True(Host.Pump(() => Names(panel).Contains("Adder"), 10000));
            Assert.DoesNotContain("readme txt", Names(panel));
            Host.End(panel);
        }
    }
}
