using System;
using System.Windows.Forms;

namespace MyQuickStart.Class
{
    /// <summary>
    /// The run box's rules ("Superrun run box and command results" fills them in).
    /// </summary>
    public class RunApp
    {
        public static string[] CmdName = new string[0];

        public static string[] winRunCmd = new string[0];

        public static bool StringsContains(string[] list, string s)
        {
            throw new NotImplementedException("Superrun run box and command results");
        }

        public static bool IsURL(string s)
        {
            throw new NotImplementedException("Superrun run box and command results");
        }

        public void OpenApp(string path, ComboBox comboBox)
        {
            throw new NotImplementedException("Superrun run box and command results");
        }
    }

    public interface IShellLink
    {
        string GetShellLinkPath(string name);
    }

    public static class ComProcess
    {
        public static IShellLink GetCoObject(string name)
        {
            throw new NotImplementedException("Superrun run box and command results");
        }

        public static string[] CmdRunApp(string name)
        {
            throw new NotImplementedException("Superrun run box and command results");
        }
    }

    public static class RunPath
    {
        public static string systemApp = "";
    }
}
