using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace MyQuickStart.Class
{
    /// <summary>
    /// The shell's properties window of a file.
    /// </summary>
    public static class ShowFilePropertiesClass
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO info);

        public static void ShowFileProperties(string path)
        {
            var info = new SHELLEXECUTEINFO
            {
                lpVerb = "properties",
                lpFile = path,
                nShow = 5,
                fMask = SEE_MASK_INVOKEIDLIST
            };
            info.cbSize = Marshal.SizeOf(info);
            ShellExecuteEx(ref info);
        }
    }

    /// <summary>
    /// The taskbar's list of an application: its id, and the items the taskbar keeps under it.
    /// </summary>
    public static class TaskbarLib
    {
        private const int SHARD_PATHW = 3;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHAddToRecentDocs(int flags, string path);

        /// <summary>
        /// An application that sets no id of its own is known to the taskbar by its full path.
        /// </summary>
        public static string GetApplicationAppId(string path)
        {
            return System.IO.Path.GetFullPath(path);
        }

        /// <summary>
        /// Hands the application to the shell's recent items, which the taskbar shows in its list.
        /// </summary>
        public static void AddRecentItemsToTaskbarCustomDestinationList(string aumid)
        {
            SHAddToRecentDocs(SHARD_PATHW, aumid);
        }
    }

    /// <summary>
    /// Pins a program to the taskbar, or takes it off, through the shell's verbs for that.
    /// </summary>
    public static class Win7Taskbar
    {
        public static void LockApp(bool lockApp, string path)
        {
            Share.ShellExecute(IntPtr.Zero, lockApp ? "taskbarpin" : "taskbarunpin", path, null, null, 0);
        }
    }
}

namespace MyQuickStart.Frm
{
    /// <summary>
    /// Windows 8's taskbar and window frames made see-through like Windows 7's glass.
    /// </summary>
    public static class Aero8Tuner
    {
        public static void WinAeroGlass(bool on)
        {
            if (!on) return;
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\DWM"))
            {
                key.SetValue("ColorizationOpaqueBlend", 0, RegistryValueKind.DWord);
            }
        }
    }

    /// <summary>
    /// Windows 8's Metro parts taken out of the way: the start screen at logon, the start button,
    /// the charms hint, the switcher and the hot corners, each when asked.
    /// </summary>
    public static class SkipMetroSuite
    {
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindowEx(IntPtr parent, IntPtr after, string className, string windowName);

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

        private const string EdgeUi = @"Software\Microsoft\Windows\CurrentVersion\ImmersiveShell\EdgeUi";

        private static void Set(string key, string name, int value)
        {
            using (var opened = Registry.CurrentUser.CreateSubKey(key))
            {
                opened.SetValue(name, value, RegistryValueKind.DWord);
            }
        }

        public static void SkipMetroButton(bool skipStartScreen, bool killStartButton, bool disableCharmsHint, bool disableSwitcher, bool disableHotCorners)
        {
            if (skipStartScreen) Set(@"Software\Microsoft\Windows\CurrentVersion\Explorer\StartPage", "OpenAtLogon", 0);
            if (killStartButton)
            {
                IntPtr start = FindWindowEx(FindWindow("Shell_TrayWnd", null), IntPtr.Zero, "Start", null);
                if (start != IntPtr.Zero) ShowWindow(start, 0);
            }
            if (disableCharmsHint) Set(EdgeUi, "DisableCharmsHint", 1);
            if (disableSwitcher) Set(EdgeUi, "DisableTLCorner", 1);
            if (disableHotCorners) Set(EdgeUi, "DisableTRCorner", 1);
        }
    }

    /// <summary>
    /// The shell's application bars: a window that sits along a screen edge and hears when a
    /// full-screen application comes and goes.
    /// </summary>
    public static class APIWrapper
    {
        public enum ABM
        {
            NEW = 0,
            REMOVE = 1
        }

        public enum ABN
        {
            STATECHANGE = 0,
            POSCHANGED = 1,
            FULLSCREENAPP = 2
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegisterWindowMessage(string name);

        [DllImport("shell32.dll")]
        public static extern uint SHAppBarMessage(int message, ref APPBARDATA data);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct APPBARDATA
    {
        public int cbSize;
        public IntPtr hWnd;
        public int uCallbackMessage;
        public int uEdge;
        public int left, top, right, bottom;
        public IntPtr lParam;
    }
}
