/*
 * A window that fills with a read-only, unwrapped, scrollable text box and shows whatever Str is
 * set to, with its line endings normalised for display.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// What a console command printed.
    /// </summary>
    public class FrmCmdResult : Form
    {
        private readonly TextBox txtResult = new TextBox
        {
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Both,
            WordWrap = false,
            Dock = DockStyle.Fill,
            Font = new Font("宋体", 10.5F)
        };

        public FrmCmdResult()
        {
            ClientSize = new Size(640, 420);
            Controls.Add(txtResult);
        }

        public string Str
        {
            get { return txtResult.Text; }
            // Every "\r\n" is first collapsed to "\n" so it is not doubled, then every "\n"
            // becomes "\r\n"; for example "a\r\nb\nc" becomes "a\r\nb\r\nc".
            set { txtResult.Text = value.Replace("\r\n", "\n").Replace("\n", "\r\n"); }
        }
    }
}
