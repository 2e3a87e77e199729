using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MyQuickStart.Frm;

namespace MyQuickStart.Class
{
    /// <summary>
    /// The run box's rules: which texts are Windows' own command names and run-box commands, and
    /// which look like an address.
    /// </summary>
    public class RunApp
    {
        /// <summary>Programs of Windows that the run box starts by their name.</summary>
        public static string[] CmdName =
        {
            "cmd", "calc", "notepad", "mspaint", "write", "regedit", "msconfig", "taskmgr", "control",
            "explorer", "charmap", "osk", "magnify", "mstsc", "dxdiag", "winver", "cleanmgr", "eventvwr",
            "perfmon", "resmon", "snippingtool", "sndvol", "narrator", "wordpad"
        };

        /// <summary>Consoles and panels of Windows' run box.</summary>
        public static string[] winRunCmd =
        {
            "services.msc", "devmgmt.msc", "compmgmt.msc", "diskmgmt.msc", "gpedit.msc", "lusrmgr.msc",
            "taskschd.msc", "secpol.msc", "appwiz.cpl", "desk.cpl", "sysdm.cpl", "ncpa.cpl", "powercfg.cpl",
            "inetcpl.cpl", "mmsys.cpl", "timedate.cpl", "firewall.cpl", "main.cpl"
        };

        private static readonly Regex Url = new Regex(@"^((https?|ftp)://\S+|([\w-]+\.)+[\w-]+(:\d+)?(/\S*)?)$", RegexOptions.IgnoreCase);

        /// <summary>Whether the list holds the text, ignoring case.</summary>
        public static bool StringsContains(string[] list, string s)
        {
            return list.Any(item => string.Equals(item, s, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// An address with a scheme, or a dotted name such as www.example.com (or notepad.exe).
        /// </summary>
        public static bool IsURL(string s)
        {
            return Url.IsMatch(s);
        }

        /// <summary>
        /// Runs the text as the panel's run box does.
        /// </summary>
        public void OpenApp(string path, ComboBox comboBox)
        {
            Application.OpenForms.OfType<FrmMain>().First().OpenApp(path, comboBox);
        }
    }

    /// <summary>
    /// A program known by its file name: where it is.
    /// </summary>
    public interface IShellLink
    {
        string GetShellLinkPath(string name);
    }

    /// <summary>
    /// Finds programs as the shell does for a name typed into the run box.
    /// </summary>
    public static class ComProcess
    {
        /// <summary>
        /// Looks a program up under Windows' App Paths, then in the Windows folders and the PATH.
        /// </summary>
        private class AppPathLink : IShellLink
        {
            public string GetShellLinkPath(string name)
            {
                using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\" + name))
                {
                    string registered = key?.GetValue("") as string;
                    if (!string.IsNullOrEmpty(registered) && File.Exists(registered)) return registered;
                }
                string windows = Environment.GetEnvironmentVariable("SystemRoot") ?? "";
                var folders = new[] { Path.Combine(windows, "system32"), windows }
                    .Concat((Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator));
                string found = folders.Where(f => f != "").Select(f => Path.Combine(f, name)).FirstOrDefault(File.Exists);
                if (found == null) throw new FileNotFoundException(name);
                return found;
            }
        }

        public static IShellLink GetCoObject(string name)
        {
            return new AppPathLink();
        }

        /// <summary>
        /// Runs the text as a console command: what it printed, and what it printed as an error.
        /// </summary>
        public static string[] CmdRunApp(string name)
        {
            string error;
            string output = RunCmd.Cmd.RunCmd(name, Application.StartupPath, out error);
            return new[] { output, error };
        }
    }
}
