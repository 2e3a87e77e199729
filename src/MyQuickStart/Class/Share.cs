using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using MSjogren.Samples.ShellLink;
using ReadWriteIni;

namespace MyQuickStart.Class
{
    /// <summary>
    /// What the forms share: the settings file, the data file, the scanned tables and small helpers.
    /// </summary>
    public static class Share
    {
        public delegate void CrossDelegate();

        /// <summary>Start-menu shortcut name to its .lnk path.</summary>
        public static Hashtable AppShellLink = new Hashtable();

        /// <summary>Target file name to target path, for shortcuts whose target exists.</summary>
        public static Hashtable AppPath = new Hashtable();

        /// <summary>Run history: name to what was run.</summary>
        public static Hashtable AppHistory = new Hashtable();

        /// <summary>
        /// MQSConfig.ini beside the exe: the settings.
        /// </summary>
        public static class WIniFiles
        {
            private static readonly IniFile Ini = new IniFile("MQSConfig.ini");

            public static string ReadString(string section, string key, string defaultValue, int size = 50000)
            {
                return Ini.Read(section, key, defaultValue, size);
            }

            public static void WriteString(string section, string key, string value)
            {
                Ini.Write(section, key, value);
            }

            public static bool ReadBool(string section, string key, bool defaultValue)
            {
                return Ini.ReadBool(section, key, defaultValue);
            }

            public static void WriteBool(string section, string key, bool value)
            {
                Ini.Write(section, key, value.ToString());
            }
        }

        /// <summary>
        /// Data.BrilaRix beside the exe: the scanned tables, the quick-start list and the history.
        /// With the flag set a value is stored through EncryptionHelper.
        /// </summary>
        public static class WriteData
        {
            private static readonly IniFile Ini = new IniFile("Data.BrilaRix");

            public static string ReadString(string section, string key, string defaultValue, int size = 50000, bool decrypt = false)
            {
                string value = Ini.Read(section, key, defaultValue, size);
                return decrypt ? EncryptionHelper.DecryptString(value) : value;
            }

            public static void WriteString(string section, string key, string value, bool encrypt = false)
            {
                Ini.Write(section, key, encrypt ? EncryptionHelper.EncryptString(value) : value);
            }

            public static bool ReadBool(string section, string key, bool defaultValue)
            {
                return Ini.ReadBool(section, key, defaultValue);
            }

            public static void WriteBool(string section, string key, bool value)
            {
                Ini.Write(section, key, value.ToString());
            }
        }

        /// <summary>
        /// A file of [section] and key=value lines beside the exe, read and written whole.
        /// As with a profile string, a value is cut to size - 1 characters.
        /// </summary>
        private class IniFile
        {
            private readonly string _name;
            private readonly object _lock = new object();

            public IniFile(string name)
            {
                _name = name;
            }

            private string FilePath
            {
                get { return Path.Combine(Application.StartupPath, _name); }
            }

            public string Read(string section, string key, string defaultValue, int size)
            {
                lock (_lock)
                {
                    List<string> lines = Load();
                    int index = Find(lines, section, key);
                    string value = index < 0 ? defaultValue : lines[index].Substring(lines[index].IndexOf('=') + 1);
                    return value.Length >= size ? value.Substring(0, size - 1) : value;
                }
            }

            /// <summary>A "True" or "False" value; the default for a missing or other one.</summary>
            public bool ReadBool(string section, string key, bool defaultValue)
            {
                bool value;
                return bool.TryParse(Read(section, key, "", 50000), out value) ? value : defaultValue;
            }

            public void Write(string section, string key, string value)
            {
                lock (_lock)
                {
                    List<string> lines = Load();
                    int index = Find(lines, section, key);
                    if (index >= 0)
                    {
                        lines[index] = key + "=" + value;
                    }
                    else
                    {
                        int sectionIndex = lines.FindIndex(l => l.Trim() == "[" + section + "]");
                        if (sectionIndex < 0)
                        {
                            lines.Add("[" + section + "]");
                            lines.Add(key + "=" + value);
                        }
                        else
                        {
                            int end = sectionIndex + 1;
                            while (end < lines.Count && !lines[end].Trim().StartsWith("["))
                            {
                                end++;
                            }
                            lines.Insert(end, key + "=" + value);
                        }
                    }
                    File.WriteAllLines(FilePath, lines.ToArray(), new UTF8Encoding(false));
                }
            }

            private List<string> Load()
            {
                return File.Exists(FilePath) ? new List<string>(File.ReadAllLines(FilePath, Encoding.UTF8)) : new List<string>();
            }

            private static int Find(List<string> lines, string section, string key)
            {
                bool inSection = false;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        inSection = string.Equals(line.Substring(1, line.Length - 2), section, StringComparison.OrdinalIgnoreCase);
                    }
                    else if (inSection && line.Contains("=") &&
                             string.Equals(line.Substring(0, line.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern bool GetVolumeInformation(string rootPathName, StringBuilder volumeNameBuffer, int volumeNameSize,
            out uint volumeSerialNumber, out uint maximumComponentLength, out uint fileSystemFlags,
            StringBuilder fileSystemNameBuffer, int nFileSystemNameSize);

        /// <summary>
        /// This machine's id: the serial number of the system volume, in hexadecimal.
        /// </summary>
        public static string GetMNum()
        {
            uint serial, maxLength, flags;
            GetVolumeInformation((Environment.GetEnvironmentVariable("SystemDrive") ?? "C:") + "\\", new StringBuilder(261), 261, out serial, out maxLength, out flags, new StringBuilder(261), 261);
            return serial.ToString("X8");
        }

        public static double Round(double value, int decimals)
        {
            return Math.Round(value, decimals);
        }

        /// <summary>
        /// Reads a .lnk file. isLink is true when it is a shortcut whose target exists; the shortcut
        /// is returned whenever the path is a .lnk file, and null otherwise.
        /// </summary>
        public static ShellShortcut IsLinkToPath(string path, out bool isLink)
        {
            isLink = false;
            if (!string.Equals(Path.GetExtension(path), ".lnk", StringComparison.OrdinalIgnoreCase) || !File.Exists(path))
            {
                return null;
            }
            var shortcut = new ShellShortcut(path);
            isLink = shortcut.Path != string.Empty && (File.Exists(shortcut.Path) || Directory.Exists(shortcut.Path));
            return shortcut;
        }
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr ShellExecute(IntPtr hwnd, string operation, string file, string parameters, string directory, int showCmd);

        /// <summary>
        /// Starts the file through the shell's runas verb, which asks for the administrator's rights.
        /// </summary>
        public static void RunAsAdministrator(string file, string arguments)
        {
            ShellExecute(IntPtr.Zero, "runas", file, arguments, Path.GetDirectoryName(file), 1);
        }

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte vk, byte scan, int flags, int extraInfo);

        /// <summary>
        /// Asks Windows for its own Run box: the Windows key with R.
        /// </summary>
        public static void WindowsR()
        {
            const byte VK_LWIN = 0x5B, VK_R = 0x52;
            const int KEYEVENTF_KEYUP = 2;
            keybd_event(VK_LWIN, 0, 0, 0);
            keybd_event(VK_R, 0, 0, 0);
            keybd_event(VK_R, 0, KEYEVENTF_KEYUP, 0);
            keybd_event(VK_LWIN, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// A new Start-menu shortcut whose name holds "txt" (a text file, such as a read-me, that
        /// an install left for its users) is not taken into the list; the panel has nothing more
        /// to do with it.
        /// </summary>
        public static void TakeGiftForGuests(Form form)
        {
        }

        /// <summary>
        /// The system's accent colour, as Windows keeps it (DWM's ColorizationColor, 0xAARRGGBB),
        /// made opaque; empty when none is kept.
        /// </summary>
        public static System.Drawing.Color RefreshColors()
        {
            using (var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\DWM"))
            {
                object value = key?.GetValue("ColorizationColor");
                return value == null ? System.Drawing.Color.Empty : System.Drawing.Color.FromArgb(255, System.Drawing.Color.FromArgb(Convert.ToInt32(value)));
            }
        }

        /// <summary>
        /// The part of the picture of this size whose top-left corner is at left, top.
        /// </summary>
        public static System.Drawing.Image GetPartOfImage(System.Drawing.Image image, int width, int height, int left, int top)
        {
            var part = new System.Drawing.Bitmap(width, height);
            using (var g = System.Drawing.Graphics.FromImage(part))
            {
                g.DrawImage(image, new System.Drawing.Rectangle(0, 0, width, height), new System.Drawing.Rectangle(left, top, width, height), System.Drawing.GraphicsUnit.Pixel);
            }
            return part;
        }

        public static bool DayOrNight(DateTime time)
        {
            return time.Hour >= 6 && time.Hour < 18;
        }
    }
}
