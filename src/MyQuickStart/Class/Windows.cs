using System;
using System.Runtime.InteropServices;

namespace MyQuickStart.Class
{
    public static class ShowFilePropertiesClass
    {
        public static void ShowFileProperties(string path)
        {
            throw new NotImplementedException("Quick-start list");
        }
    }

    public static class TaskbarLib
    {
        public static string GetApplicationAppId(string path)
        {
            throw new NotImplementedException("Quick-start list");
        }

        public static void AddRecentItemsToTaskbarCustomDestinationList(string aumid)
        {
            throw new NotImplementedException("Quick-start list");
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

    public static class APIWrapper
    {
        public enum ABM
        {
            NEW = 0,
            REMOVE = 1
        }

        public enum ABN
        {
            FULLSCREENAPP = 2
        }

        public static int RegisterWindowMessage(string name)
        {
            return 0;
        }

        public static uint SHAppBarMessage(int message, ref APPBARDATA data)
        {
            return 0;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct APPBARDATA
    {
        public int cbSize;
        public IntPtr hWnd;
        public int uCallbackMessage;
    }
}
