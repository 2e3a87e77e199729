/*
 * Checks the panel's update prompt, the self-replacing update and two Windows shell tweaks. The
 * prompt test sets FrmMain's static version fields and calls the private VersionPopMessage
 * directly. The two update tests instead serve version text and a program from a loopback Server
 * and run real copies of MyQuickStart.exe under a display, counting windows with wmctrl and
 * pressing keys with xdotool. The shell test reads current-user registry values through the
 * Registry helper and looks in the host log for the calls the panel made.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MyQuickStart.Frm;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Update check, and the Windows shell tweaks".</summary>
    public class UpdateTests
    {
        /// <summary>
        /// Returns the first update popup that is not disposed, or null when none is open.
        /// </summary>
        private static FrmUpdate Popup()
        {
            return Application.OpenForms.OfType<FrmUpdate>().FirstOrDefault(f => !f.IsDisposed);
        }

        [Fact]
        public void ANewerVersionShowsItsNumberAndDescription()
        {
            Host.Reset();
            var panel = Host.StartPanel();
            FrmMain.NewVersion = "9.9.9.9";
            FrmMain.Description = "新功能一\n修正二\n";
            Host.Call(panel, "VersionPopMessage");
            FrmUpdate popup = Popup();
            Assert.True(popup.TopMost);
            Assert.Equal("发现新版本：9.9.9.9", popup.Controls.OfType<Label>().Single().Text);
            // The description's "\n" line ends must appear in the text box as "\r\n".
            Assert.Equal("新功能一\r\n修正二\r\n", popup.Controls.OfType<TextBox>().Single().Text);
            popup.Dispose();
            Host.End(panel);
        }

        [Fact]
        public void TheSameOrAnOlderVersionOrNoAnswerShowsNothing()
        {
            using (var server = new Server())
            {
                server.Put("same.txt", "1.0.0.0\r\nsame");
                server.Put("older.txt", "0.9.9.9\r\nolder");
                server.Put("empty.txt", "");
                // Each copy gets its own VersionUrl: the same version, an older one, a file the
                // server lacks, and an empty file.
                string[] programs =
                {
                    Host.CopyProgram("[Update]", "VersionUrl=" + server.Address + "same.txt"),
                    Host.CopyProgram("[Update]", "VersionUrl=" + server.Address + "older.txt"),
                    Host.CopyProgram("[Update]", "VersionUrl=" + server.Address + "none.txt"),
                    Host.CopyProgram("[Update]", "VersionUrl=" + server.Address + "empty.txt")
                };
                // Every copy starts in the background with its process id added to apps; after 40
                // s the window count becomes the exit code, so with four programs an update popup
                // would push it above four.
                int windows = Host.RunDisplay(string.Concat(programs.Select(p => "(cd " + p + " && exec mono MyQuickStart.exe) & apps=\"$apps $!\"; ")) +
                    "sleep 40; n=$(wmctrl -l | wc -l); kill $apps; exit $n", Host.AppDir);
                Assert.Equal(4, windows);
                foreach (string program in programs) Directory.Delete(program, true);
            }
        }

        [Fact]
        public void AnUpdateReplacesTheProgram_TheNewVersionRemovesTheOldOne()
        {
            Host.Reset();
            using (var server = new Server())
            {
                // Fewer digits than 1.0.0.0, and newer.
                server.Put("Version.txt", "10.0\r\nnew");
                // The served program is the current MyQuickStart.exe, so the replaced file can be
                // compared byte for byte.
                server.Put("MyQuickStart.exe", File.ReadAllBytes(Path.Combine(Host.AppDir, "MyQuickStart.exe")));
                Host.Set("Update", "VersionUrl", server.Address + "Version.txt");
                Host.Set("Update", "ProgramUrl", server.Address + "MyQuickStart.exe");
                // The new version is started by the old one: it is ended as the program of this test's display.
                int exit = Host.RunProgram(
                    "for i in $(seq 250); do [ $(wmctrl -l | wc -l) -ge 2 ] && break; sleep 0.2; done; " +
                    "wmctrl -i -a $(wmctrl -l | grep -v QuickStart | head -1 | cut -d\" \" -f1); sleep 1; xdotool key Tab; xdotool key Return; " +
                    "for i in $(seq 100); do [ -e MyQuickStart.exe.old ] && break; sleep 0.2; done; " +
                    "for i in $(seq 150); do [ -e MyQuickStart.exe.old ] || break; sleep 0.2; done; " +
                    "for p in $(pgrep mono); do grep -qxz DISPLAY=$DISPLAY /proc/$p/environ && kill $p; done");
                Assert.Equal(0, exit);
                // The old file must be gone, removed by the new version, and the program on disk
                // must match the served bytes.
                Assert.False(File.Exists(Path.Combine(Host.AppDir, "MyQuickStart.exe.old")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(server.Folder, "MyQuickStart.exe")), File.ReadAllBytes(Path.Combine(Host.AppDir, "MyQuickStart.exe")));
            }
        }

        /// <summary>
        /// Returns null when the key does not exist, through the null-conditional call, and
        /// disposes the opened key.
        /// </summary>
        private static object Registry(string key, string name)
        {
            using (RegistryKey opened = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key))
            {
                return opened?.GetValue(name);
            }
        }

        [Fact]
        public void TheShellTweaksChangeWindowsOnlyWhenSet()
        {
            Host.Reset();
            // The DWM key is deleted first, so a missing value proves the panel wrote nothing
            // without the settings.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\DWM", false);
            var panel = Host.StartPanel();
            Assert.Null(Registry(@"Software\Microsoft\Windows\DWM", "ColorizationOpaqueBlend"));
            Assert.DoesNotContain("ShowWindow", Host.HostLog());
            Host.End(panel);

            Host.Reset();
            // With both settings on, the panel must log the ShowWindow call within 3000 ms and
            // write ColorizationOpaqueBlend as 0.
            Host.Set("SystemRelated", "WinAeroGlass", "True");
            Host.Set("SystemChange", "KillStartButton", "True");
            panel = Host.StartPanel();
            Assert.True(Host.Pump(() => Host.HostLog().Contains("ShowWindow 257 0"), 3000));
            Assert.Equal(0, Registry(@"Software\Microsoft\Windows\DWM", "ColorizationOpaqueBlend"));
            // The key is deleted again so the value written here does not reach other tests.
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\Microsoft\Windows\DWM", false);

            // FileCom is static, so it is called on the type; it must log a taskbarpin shell call
            // on this assembly's file.
            Host.Call(typeof(FrmMain), "FileCom");
            Assert.Contains("ShellExecute taskbarpin " + typeof(FrmMain).Assembly.Location, Host.HostLog());
            Host.End(panel);
        }
    }
}
