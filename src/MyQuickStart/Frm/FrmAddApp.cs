/*
 * The window collects a program, typed, picked from the sorted keys of Share.AppShellLink, or
 * found with a file dialog, and optionally a second program to open it with. OK is enabled only
 * while the program box holds non-blank text. Clicking OK passes both trimmed values to
 * frmAddAppDelegate_ and closes the window. An empty second value is passed as "Null". Closing the
 * window by any route sets FrmMain.BoDeactivate.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MyQuickStart.Class;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// 添加: the user names a program (a file, or a Start-menu name) and, if wanted, a program to
    /// open it with; OK hands both to the panel, "Null" when there is no second one.
    /// </summary>
    public class FrmAddApp : Form
    {
        /// <summary>
        /// Must be assigned before OK is clicked, because btnOk_Click invokes it directly.
        /// </summary>
        public FrmMain.FrmAddAppDelegate frmAddAppDelegate_;

        private ComboBox cboApp;
        private TextBox txtPro;
        private Button btnApp;
        private Button btnPro;
        private Button btnOk;
        private Button btnCancel;
        private Label lblApp;
        private Label lblPro;

        public FrmAddApp()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // OK starts disabled; cboApp_TextChanged enables it once the program box has
            // non-whitespace text.
            btnOk.Enabled = false;
        }

        private void FrmAddApp_Load(object sender, EventArgs e)
        {
            // The position is computed as if the form were 10 px wider and 10 px taller than it
            // is.
            Location = TaskbarLocationAndSize.getStartMenuLocation(new Size(Size.Width + 10, Size.Height + 10));
            cboApp.AutoCompleteSource = AutoCompleteSource.CustomSource;
            cboApp.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            // The keys are copied into an ArrayList so they can be sorted, then each key is added
            // both as a list item and as an autocomplete suggestion.
            var names = new ArrayList(Share.AppShellLink.Keys);
            names.Sort();
            foreach (object name in names)
            {
                cboApp.Items.Add(name);
                cboApp.AutoCompleteCustomSource.Add(name.ToString());
            }
        }

        private void cboApp_TextChanged(object sender, EventArgs e)
        {
            btnOk.Enabled = cboApp.Text.Trim() != string.Empty;
        }

        private static string Browse(string title)
        {
            var dlg = new OpenFileDialog { Title = title, RestoreDirectory = true };
            return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : null;
        }

        private void btnApp_Click(object sender, EventArgs e)
        {
            // A cancelled dialog yields null, so the current text is kept; setting Text also
            // raises TextChanged and updates OK.
            cboApp.Text = Browse("选择程序") ?? cboApp.Text;
        }

        private void btnPro_Click(object sender, EventArgs e)
        {
            txtPro.Text = Browse("选择打开方式") ?? txtPro.Text;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string pro = txtPro.Text.Trim();
            // For example, an open-with box holding only spaces trims to empty, so the delegate
            // receives "Null".
            frmAddAppDelegate_(cboApp.Text.Trim(), pro == string.Empty ? "Null" : pro);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmAddApp_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This runs after OK and Cancel alike, since both end in Close.
            FrmMain.BoDeactivate = true;
        }

        private void InitializeComponent()
        {
            lblApp = new Label { Text = "程序：", Location = new Point(12, 17), AutoSize = true };
            cboApp = new ComboBox { Location = new Point(84, 13), Size = new Size(280, 25) };
            btnApp = new Button { Text = "浏览...", Location = new Point(372, 12), Size = new Size(75, 27) };
            lblPro = new Label { Text = "打开方式：", Location = new Point(12, 55), AutoSize = true };
            txtPro = new TextBox { Location = new Point(84, 51), Size = new Size(280, 25) };
            btnPro = new Button { Text = "浏览...", Location = new Point(372, 50), Size = new Size(75, 27) };
            btnOk = new Button { Text = "确定", Location = new Point(291, 92), Size = new Size(75, 27) };
            btnCancel = new Button { Text = "取消", Location = new Point(372, 92), Size = new Size(75, 27) };
            cboApp.TextChanged += cboApp_TextChanged;
            btnApp.Click += btnApp_Click;
            btnPro.Click += btnPro_Click;
            btnOk.Click += btnOk_Click;
            btnCancel.Click += btnCancel_Click;
            Controls.AddRange(new Control[] { lblApp, cboApp, btnApp, lblPro, txtPro, btnPro, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(459, 131);
            Font = new Font("微软雅黑", 9F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmAddApp";
            Text = "添加程序";
            Load += FrmAddApp_Load;
            FormClosed += FrmAddApp_FormClosed;
        }
    }
}
