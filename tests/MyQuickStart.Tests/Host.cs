using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace MyQuickStart.Tests
{
    /// <summary>
    /// The stand-in Windows host that tests/run.sh sets up (stubs/env.sh), and ways to drive the
    /// program's forms from a test.
    /// </summary>
    public static class Host
    {
        public static readonly string Root = Environment.GetEnvironmentVariable("WINSTUB_ROOT");
        public static readonly string Log = Environment.GetEnvironmentVariable("WINSTUB_LOG");
        public static readonly string CommonPrograms = Path.Combine(Root, "ProgramData/Microsoft/Windows/Start Menu/Programs");
        public static readonly string UserPrograms = Path.Combine(Root, "Users/user/AppData/Roaming/Microsoft/Windows/Start Menu/Programs");
        public static readonly string System32 = Path.Combine(Root, "Windows/system32");
        public static readonly string AppDir = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Texts of the message boxes that Answer closed.</summary>
        public static readonly List<string> Messages = new List<string>();

        /// <summary>
        /// A new user: no settings, data or log beside the exe, empty Start-menu folders and host log.
        /// </summary>
        public static void Reset()
        {
            foreach (string name in new[] { "MQSConfig.ini", "Data.BrilaRix" })
            {
                File.Delete(Path.Combine(AppDir, name));
            }
            foreach (string dir in new[] { CommonPrograms, UserPrograms })
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(Log, "");
            Messages.Clear();
        }

        /// <summary>
        /// A setting in MQSConfig.ini before the start, with this machine's id beside it (a file
        /// without it is deleted at the start as another machine's).
        /// </summary>
        public static void Set(string section, string key, string value)
        {
            Class.Share.WIniFiles.WriteString("System", "HDID", Class.Share.GetMNum());
            Class.Share.WIniFiles.WriteString(section, key, value);
        }

        /// <summary>Writes a shortcut to target with stubs/mklnk.py.</summary>
        public static string Link(string target, string folder, string name)
        {
            string link = Path.Combine(folder, name + ".lnk");
            string script = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Root)), "stubs/mklnk.py");
            Process.Start(new ProcessStartInfo("python3", $"\"{script}\" \"{target}\" \"{link}\"") { UseShellExecute = false }).WaitForExit();
            return link;
        }

        /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
        public static bool Pump(Func<bool> until, int milliseconds = 15000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                if (until()) return true;
                Thread.Sleep(20);
            }
            return until();
        }

        /// <summary>Shows the program's panel as Program starts it, and waits for its list.</summary>
        public static Frm.FrmMain StartPanel()
        {
            var panel = new Frm.FrmMain();
            panel.Show();
            Pump(() => Items(panel).Count > 0);
            return panel;
        }

        /// <summary>
        /// Ends a panel without closing it (closing ends the process): its timers stop, and it is disposed.
        /// </summary>
        public static void End(Form panel)
        {
            foreach (FieldInfo field in panel.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.GetValue(panel) is System.Windows.Forms.Timer timer) timer.Enabled = false;
            }
            panel.Dispose();
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public static ListView.ListViewItemCollection Items(Frm.FrmMain panel)
        {
            return Field<ListView>(panel, "lvwQuickStart").Items;
        }

        public static T Field<T>(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            return (T)type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .GetValue(target is Type ? null : target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            return type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length)
                .Invoke(target is Type ? null : target, args);
        }

        /// <summary>
        /// Runs action while a timer answers each modal box it opens: keeps the box's texts, types
        /// input into its text box if given, and presses the button of that text.
        /// </summary>
        public static void Answer(Action action, string button = "OK", string input = null)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            var seen = new Dictionary<Form, int>();
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (!form.Modal && form.GetType().Name != "MessageBoxForm") continue;
                    // Each box is answered once; a file dialog only after it has made its thumbnails.
                    seen[form] = seen.TryGetValue(form, out int ticks) ? ticks + 1 : 1;
                    bool fileDialog = form.Controls.Cast<Control>().Any(c => c.GetType().Name == "MWFFileView");
                    if (seen[form] != (fileDialog ? 8 : 2)) continue;
                    Messages.Add(form.Text + ":" + Text(form));
                    form.BeginInvoke(new Action(() =>
                    {
                        Control entry = form.Controls.Cast<Control>().FirstOrDefault(c => c is TextBox || c is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDown);
                        if (input != null) entry.Text = input;
                        form.Controls.OfType<Button>().First(b => b.Text == button).PerformClick();
                    }));
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }

        private static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms) yield return form;
        }

        private static string Text(Control control)
        {
            string text = "";
            foreach (Control child in control.Controls) text += child.Text + Text(child);
            return text;
        }

        /// <summary>
        /// Starts the program as a user does, in a display of its own with a window manager, runs
        /// the shell commands of script (xdotool, wmctrl) once its panel shows, and gives the
        /// program's exit code, or -1 when it is still running 10 s later.
        /// </summary>
        public static int RunProgram(string script)
        {
            int code = RunDisplay("mono MyQuickStart.exe & app=$!; " +
                "for i in $(seq 100); do wmctrl -l | grep -q QuickStart && break; sleep 0.2; done; sleep 1; " + script +
                "; for i in $(seq 50); do kill -0 $app 2>/dev/null || { wait $app; exit $?; }; sleep 0.2; done; kill $app; exit 255", AppDir);
            return code == 255 ? -1 : code;
        }

        /// <summary>Runs a shell script in a new display with a window manager; its exit code.</summary>
        public static int RunDisplay(string script, string folder)
        {
            var process = Process.Start(new ProcessStartInfo("xvfb-run", "-a -s \"-screen 0 1280x800x24\" bash -c 'openbox & sleep 1; " + script + "'")
            {
                UseShellExecute = false,
                WorkingDirectory = folder
            });
            process.WaitForExit();
            return process.ExitCode;
        }

        /// <summary>A copy of the program in a folder of its own, with settings of its own.</summary>
        public static string CopyProgram(params string[] settings)
        {
            string folder = Path.Combine(Path.GetTempPath(), "mqs-app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Background"));
            foreach (string file in Directory.GetFiles(AppDir).Where(f => Path.GetFileName(f).StartsWith("MyQuickStart.exe") || f.EndsWith("Stubs.dll") || Path.GetFileName(f).StartsWith("System.") || f.EndsWith("CityId.txt")))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            }
            File.Copy(Path.Combine(AppDir, "Background", "default.jpg"), Path.Combine(folder, "Background", "default.jpg"));
            File.WriteAllText(Path.Combine(folder, "MQSConfig.ini"), "[System]\nHDID=" + Class.Share.GetMNum() + "\n" + string.Join("\n", settings) + "\n");
            return folder;
        }

        /// <summary>Moves the display's pointer, so that it rests where a test wants it.</summary>
        public static void Pointer(int x, int y)
        {
            Process.Start(new ProcessStartInfo("xdotool", $"mousemove {x} {y}") { UseShellExecute = false }).WaitForExit();
        }

        /// <summary>The lines of the host log, trimmed.</summary>
        public static string[] Ran()
        {
            return HostLog().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
        }

        public static string HostLog()
        {
            return File.Exists(Log) ? File.ReadAllText(Log) : "";
        }
    }
}

namespace MyQuickStart.Tests
{
    /// <summary>
    /// stubs/server.sh on a free port of this machine, serving a folder of its own; stopped on Dispose.
    /// </summary>
    public sealed class Server : System.IDisposable
    {
        private System.Diagnostics.Process _process;

        public readonly string Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mqs-server-" + System.Guid.NewGuid().ToString("N"));
        public readonly int Port;

        public Server()
        {
            System.IO.Directory.CreateDirectory(Folder);
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Start();
        }

        public string Address => "http://127.0.0.1:" + Port + "/";

        public void Put(string path, byte[] content)
        {
            string file = System.IO.Path.Combine(Folder, path);
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            System.IO.File.WriteAllBytes(file, content);
        }

        public void Put(string path, string content)
        {
            Put(path, System.Text.Encoding.UTF8.GetBytes(content));
        }

        public void Start()
        {
            string script = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(Host.Root)), "stubs/server.sh");
            _process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("sh", $"\"{script}\" \"{Folder}\" {Port}")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            Host.Pump(() =>
            {
                try { new System.Net.Sockets.TcpClient("127.0.0.1", Port).Close(); return true; }
                catch (System.Net.Sockets.SocketException) { return false; }
            }, 10000);
        }

        public void Stop()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
        }

        public void Dispose()
        {
            Stop();
            System.IO.Directory.Delete(Folder, true);
        }
    }
}
