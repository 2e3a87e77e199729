using System;
using System.Runtime.InteropServices;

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

    public static class Win7Taskbar
    {
        public static void LockApp(bool lockApp, string path)
        {
            throw new NotImplementedException("Update check, and the Windows shell tweaks");
        }
    }
}

namespace MyQuickStart.Frm
{
    public static class Aero8Tuner
    {
        public static void WinAeroGlass(bool on)
        {
        }
    }

    public static class SkipMetroSuite
    {
        public static void SkipMetroButton(bool a, bool killStartButton, bool c, bool d, bool e)
        {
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
