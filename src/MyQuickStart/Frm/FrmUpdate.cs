using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using MyQuickStart.Class;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// A newer version: its number and description, and 立即更新, which fetches the new program
    /// from the update address, puts it in place of this one and starts it. The replaced program
    /// is left beside it as OldProgram, for the new version to remove when it starts.
    /// </summary>
    public class FrmUpdate : Form
    {
        private readonly Label lblVersion = new Label { Location = new Point(12, 12), AutoSize = true };
        private readonly TextBox txtDescription = new TextBox
        {
            Location = new Point(12, 40), Size = new Size(396, 150), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical
        };
        private readonly Button btnUpdate = new Button { Text = "立即更新", Location = new Point(252, 200), Size = new Size(75, 27) };
        private readonly Button btnLater = new Button { Text = "以后再说", Location = new Point(333, 200), Size = new Size(75, 27) };

        /// <summary>What an update leaves behind: the program it replaced.</summary>
        public static string OldProgram => Application.ExecutablePath + ".old";

        public FrmUpdate()
        {
            Text = "版本更新";
            Font = new Font("微软雅黑", 9F);
            ClientSize = new Size(420, 239);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            lblVersion.Text = "发现新版本：" + FrmMain.NewVersion;
            txtDescription.Text = (FrmMain.Description ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n");
            btnUpdate.Click += btnUpdate_Click;
            btnLater.Click += (s, e) => Close();
            Controls.AddRange(new Control[] { lblVersion, txtDescription, btnUpdate, btnLater });
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            string program = Application.ExecutablePath;
            try
            {
                new WebClient().DownloadFile(Share.WIniFiles.ReadString("Update", "ProgramUrl", "http://updates.example/config/MyQuickStart.exe"), program + ".new");
                File.Delete(OldProgram);
                File.Move(program, OldProgram);
                File.Move(program + ".new", program);
                Process.Start(program);
                Environment.Exit(0);
            }
            catch (Exception exception)
            {
                File.Delete(program + ".new");
                MessageBox.Show(exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
