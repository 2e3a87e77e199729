using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// The calendar plan: its text, and the label the calendar panel shows it in when there is one.
    /// </summary>
    public static class FrmSetTime
    {
        public static string CalendarPlan;

        public static Label labelCalen;
    }
}
