using System;
using System.Windows.Forms;
using MyQuickStart.Frm;

namespace MyQuickStart
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the clipboard and the common
        /// dialogs.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmMain());
        }
    }
}
