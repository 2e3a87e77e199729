/*
 * Tests for the 开始 menu, which cascades the common and the user Start Menu program folders into
 * nested menu items. Start builds a Tools folder in both places plus a More subfolder, adds
 * shortcuts to calc.exe, and waits until the user shortcut shows in the menu. The tests then check
 * the merged order, launching, picking up new shortcuts, and how an open menu stops the panel from
 * hiding and turns the mouse wheel into arrow keys.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Start menu cascade".</summary>
    public class StartMenuTests
    {
        private static readonly string Calc = Path.Combine(Host.System32, "calc.exe");

        private static ToolStripMenuItem Menu(FrmMain panel)
        {
            return Host.Field<ToolStripMenuItem>(panel, "开始ToolStripMenuItem");
        }

        /// <summary>
        /// Walks the menu one caption per level and returns null as soon as a level is missing, so
        /// a Pump condition can test for null.
        /// </summary>
        private static ToolStripMenuItem Find(ToolStripItemCollection items, params string[] path)
        {
            ToolStripMenuItem found = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == path[0]);
            return found == null || path.Length == 1 ? found : Find(found.DropDownItems, path.Skip(1).ToArray());
        }

        private static FrmMain Start()
        {
            Host.Reset();
            Directory.CreateDirectory(Path.Combine(Host.CommonPrograms, "Tools", "More"));
            Directory.CreateDirectory(Path.Combine(Host.UserPrograms, "Tools"));
            Host.Link(Calc, Path.Combine(Host.CommonPrograms, "Tools"), "Calculator");
            Host.Link(Calc, Path.Combine(Host.CommonPrograms, "Tools", "More"), "Deep");
            Host.Link(Calc, Path.Combine(Host.UserPrograms, "Tools"), "Mine");
            var panel = Host.StartPanel();
            // The menu fills in asynchronously, so the panel is returned only once the deepest
            // user shortcut appears, or after five seconds.
            Host.Pump(() => Find(Menu(panel).DropDownItems, "Programs", "Tools", "Mine") != null, 5000);
            return panel;
        }

        [Fact]
        public void TheMenuCascadesTheStartMenuFolders_AnItemStartsItsTargetAndHidesThePanel()
        {
            FrmMain panel = Start();
            ToolStripMenuItem tools = Find(Menu(panel).DropDownItems, "Programs", "Tools");
            // Both Tools folders merge into one item, with the subfolder first and then the
            // shortcuts from the common and user folders.
            Assert.Equal(new[] { "More", "Calculator", "Mine" }, tools.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "Deep" }, Find(tools.DropDownItems, "More").DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));

            panel.WindowState = FormWindowState.Normal;
            // Waits for the panel to become fully visible so the drop to zero opacity below is the
            // click's doing.
            Host.Pump(() => panel.Opacity == 1, 3000);
            Find(tools.DropDownItems, "Calculator").PerformClick();
            Assert.Equal(0d, panel.Opacity);
            Assert.True(Host.Pump(() => Host.HostLog().Contains("calc.exe"), 5000));
            Host.End(panel);
        }

        [Fact]
        public void ANewShortcutJoinsTheMenu()
        {
            FrmMain panel = Start();
            Host.Link(Calc, Path.Combine(Host.UserPrograms, "Tools"), "Fresh");
            Assert.True(Host.Pump(() => Find(Menu(panel).DropDownItems, "Programs", "Tools", "Fresh") != null, 10000));
            Host.End(panel);
        }

        [Fact]
        public void WhileTheMenuIsOpenThePanelStaysAndTheWheelMovesTheSelection()
        {
            FrmMain panel = Start();
            var wheel = new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120);
            Host.Call(panel, "menuStripStart_MouseWheel", panel, wheel);
            // With the menu closed, the wheel must send nothing.
            Assert.Equal("", Host.HostLog());
            Host.Call(panel, "开始ToolStripMenuItem_DropDownOpened", panel, EventArgs.Empty);
            // Opening the drop-down clears BoDeactivate, so the Deactivate handler below must
            // leave the opacity at 1.
            Assert.False(FrmMain.BoDeactivate);
            panel.Opacity = 1;
            Host.Call(panel, "FrmMain_Deactivate", panel, EventArgs.Empty);
            Assert.Equal(1d, panel.Opacity);
            Host.Call(panel, "menuStripStart_MouseWheel", panel, wheel);
            Host.Call(panel, "menuStripStart_MouseWheel", panel, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
            // A wheel step down (-120) sends key 40 and a step up sends key 38, the Windows
            // virtual-key codes for the Down and Up arrows, each as a press and a release entry.
            Assert.Equal(new[] { "keybd_event 40 1", "keybd_event 40 2", "keybd_event 38 1", "keybd_event 38 2" }, Host.Ran());
            Host.Call(panel, "开始ToolStripMenuItem_DropDownClosed", panel, EventArgs.Empty);
            Assert.True(FrmMain.BoDeactivate);
            Host.End(panel);
        }
    }
}
