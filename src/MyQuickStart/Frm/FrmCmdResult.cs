using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    public class FrmCmdResult : Form
    {
        public string Str { get; set; }
    }
}
