/*
 * A Run-style window that takes a name, path, address or command typed into a combo box and starts
 * it. OpenApp first reduces a "name=target" history entry to its name. It then tries the
 * RunApp.CmdName list, the shortcut table, the program-path table and the history table in that
 * order, and passes anything left to Filter. Filter tries an existing file or folder, an address,
 * the text with ".exe" appended, and finally a plain Process.Start with a command-line fallback on
 * a worker thread. Successful runs go through StorageHistory, which appends a "name^target|"
 * record to Share.WriteData, Share.AppHistory and the combo box, skipping records already stored.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MyQuickStart.Class;
using static MyQuickStart.Class.Share;
using Path = System.IO.Path;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// The form hides instead of closing, so one instance and its loaded list are reused across
    /// showings.
    /// </summary>
    public class FrmSuperRun : Form
    {
        private ComboBox cboSuperrun;
        private Button btnSuperrun;
        private CheckBox chkAutoTips;
        private Button btnCancel;
        private Label label1;
        private Button btnBrowser;
        private Label lblTip;
        /// <summary>
        /// These three fields take whatever table objects the Share properties hold when the form
        /// is built; loadCbo and chkAutoTips_CheckStateChanged read these fields, while OpenApp and
        /// StorageHistory go to Share directly.
        /// </summary>
        public Hashtable AppShellLink = Share.AppShellLink;
        public Hashtable AppPath = Share.AppPath;
        public Hashtable AppHistory = Share.AppHistory;
        private System.ComponentModel.IContainer components = null;
        #region winform
        public FrmSuperRun()
        {
            InitializeComponent();

            //设置窗体Icon
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // The run button stays disabled until text is entered; cboSuperrun_TextChanged
            // switches it on and off after that.
            btnSuperrun.Enabled = false;
        }
        #endregion
        private void FrmSuperRun_Load(object sender, EventArgs e)
        {
            //获取任务栏的Location
            Size size = new Size(Size.Width + 10, Size.Height + 10);
            // The position comes from TaskbarLocationAndSize using the window size grown by 10
            // pixels in each dimension; FrmSuperRun_VisibleChanged repeats this on every showing.
            Location = TaskbarLocationAndSize.getStartMenuLocation(size);
            //设置combobox
            cboSuperrun.AutoCompleteSource = AutoCompleteSource.CustomSource;
            cboSuperrun.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            loadCbo();
            // Setting Checked to true here raises CheckStateChanged, which rebuilds the suggestion
            // list and adds shortcut names; a stored false leaves the list that loadCbo built.
            chkAutoTips.Checked = Share.WIniFiles.ReadBool("Superrun", "AutoTipsApp", false);
        }

        /// <summary>
        /// Each history entry whose key equals its value, ignoring case, is shown as the bare key;
        /// any other entry is shown as "key=value". For example, key "app" with value
        /// "C:\Tools\app.exe" appears as "app=C:\Tools\app.exe", and OpenApp later splits that text
        /// back to "app".
        /// </summary>
        private void loadCbo()
        {
            foreach (DictionaryEntry k in AppHistory)
            {
                if (string.Equals(k.Key.ToString(), k.Value.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    cboSuperrun.AutoCompleteCustomSource.Add(k.Key.ToString());
                    cboSuperrun.Items.Add(k.Key);
                }
                else
                {
                    cboSuperrun.AutoCompleteCustomSource.Add($"{k.Key}={k.Value}");
                    cboSuperrun.Items.Add($"{k.Key}={k.Value}");
                }
            }
        }
        private void btnSuperrun_Click(object sender, EventArgs e)
        {
            OpenApp(cboSuperrun.Text, cboSuperrun);
        }
        /// <summary>
        /// Focusing the box on activation means typing goes straight into it each time the window
        /// is brought up.
        /// </summary>
        private void FrmSuperRun_Activated(object sender, EventArgs e)
        {
            cboSuperrun.Focus();
        }
        private void FrmSuperRun_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is cancelled and turned into Hide; closes for other reasons, such
            // as the application exiting, go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                //取消关闭   
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// Any exception that escapes the chain below is written to the Log folder under the
        /// startup path rather than shown, and the window then stays as it was.
        /// </summary>
        public void OpenApp(string path, ComboBox comboBox)
        {
            try
            {
                if (path == string.Empty) return;
                if (path.Contains("=") && Share.AppHistory.ContainsKey(path.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[0]))
                {
                    // History entries are shown as "name=target", so for one of them only the part
                    // before the first '=' is used as the lookup key. For example,
                    // "notepad=C:\Tools\notepad.exe" becomes "notepad". Empty pieces are dropped,
                    // so "=abc" yields "abc". Other text, such as an address with a query, is kept whole.
                    var split = path.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                    path = split[0];
                }
                // Text found in RunApp.CmdName is started directly and recorded in history, before
                // any table lookup.
                if (RunApp.StringsContains(RunApp.CmdName, path))
                {
                    Process.Start(path);
                    StorageHistory(path, comboBox);
                    Hide();
                    return;
                }
                //执行快捷方式命令
                if (Share.AppShellLink.ContainsKey(path))
                {
                    // ContainsKey only gates the branch; the target is found by scanning every
                    // entry and comparing keys without regard to case, so each key matching that
                    // way is started. The branch returns whether or not anything started, and
                    // shortcut launches are not written to history.
                    foreach (DictionaryEntry d in Share.AppShellLink)
                    {
                        if (string.Equals(path, d.Key.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            Process.Start(d.Value.ToString());
                            Hide();
                        }
                    }
                    return;
                }
                //执行程序路径
                if (Share.AppPath.ContainsKey(path))
                {
                    // Same pattern as the shortcut branch, against the program-path table.
                    foreach (DictionaryEntry d in Share.AppPath)
                    {
                        if (string.Equals(path, d.Key.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            Process.Start(d.Value.ToString());
                            Hide();
                        }
                    }
                    return;
                }
                //执行History文件夹下的命令
                if (Share.AppHistory.ContainsKey(path))
                {
                    foreach (DictionaryEntry d in Share.AppHistory)
                    {
                        if (string.Equals(path, d.Key.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            // A history entry whose key and value are the same object value holds
                            // the raw text itself, as StorageHistory stores it for typed commands,
                            // so it is resolved again through Filter instead of being started as
                            // stored.
                            if (object.Equals(d.Key, d.Value))
                            {
                                Filter(path, comboBox);
                                return;
                            }
                            Process.Start(d.Value.ToString());
                            Hide();
                        }
                    }
                    return;
                }
                // Text that matched none of the lists or tables reaches Filter, which decides by
                // what the text looks like.
                Filter(path, comboBox);

            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                Common.LogUtil.WriteError(ex, Application.StartupPath + "\\Log");
            }

        }

        /// <summary>
        /// Tries, in order, an existing file or folder, an address, the text plus ".exe", a
        /// RunApp.winRunCmd entry, and finally any text; each step returns so only one is
        /// attempted, except the last, which falls back to a command run.
        /// </summary>
        private void Filter(string path, ComboBox comboBox)
        {
            // Environment variables are expanded for the check and the start, so
            // "%windir%\notepad.exe" works. StorageHistory still receives the unexpanded text;
            // File.Exists does not expand it, so such an entry is recorded under the combo text.
            if (File.Exists(Environment.ExpandEnvironmentVariables(path))
                || Directory.Exists(Environment.ExpandEnvironmentVariables(path)))
            {
                try
                {
                    Process.Start(Environment.ExpandEnvironmentVariables(path));
                    StorageHistory(path, comboBox);
                    Hide();
                }
                catch (Exception e)
                {
                    // On failure the error is shown and the window stays open, so the user can
                    // correct the text.
                    MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            //运行URL地址
            if (RunApp.IsURL(path))
            {
                try
                {
                    // If the shell start fails, the text is handed to RunCmd.Cmd with the startup
                    // path as its second argument. Non-empty output without CmdError opens a
                    // FrmCmdResult titled with the text. Output flagged by CmdError goes to an
                    // error box. Empty output counts as success.
                    Process.Start(path);
                    StorageHistory(path, comboBox);
                    Hide();
                }
                catch (Exception)
                {
                    try
                    {
                        var cmd = new RunCmd.Cmd();
                        string s = cmd.RunCmd(path, Application.StartupPath);
                        if (s != string.Empty)
                        {
                            if (!cmd.CmdError)
                            {
                                var f = new FrmCmdResult();
                                f.Str = s;
                                f.Show();
                                f.Text = $"[{path}]运行结果";
                                f.ShowIcon = false;
                                f.ShowInTaskbar = false;
                                f.Show();
                                StorageHistory(path, comboBox);
                                Hide();
                            }
                            else
                            {
                                MessageBox.Show(s, path, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            StorageHistory(path, comboBox);
                            Hide();
                        }

                    }
                    catch (Exception ex)
                    {
                        Common.LogUtil.WriteError(ex, Application.StartupPath + "\\Log");
                    }

                }
                return;
            }
            // The text with ".exe" appended is tested with RunApp.IsURL; the command then runs on
            // a new thread so the window is not blocked while it executes.
            if (RunApp.IsURL(path + ".exe"))
            {
                Thread t = new Thread(() =>
                {
                    try
                    {
                        // Work that touches the form or combo box is posted through BeginInvoke,
                        // because this lambda runs off the UI thread; hiding is posted first so
                        // the window disappears while the command runs.
                        BeginInvoke(new CrossDelegate(Hide));
                        var cmd = new RunCmd.Cmd();
                        string s = cmd.RunCmd(path + ".exe", Application.StartupPath);
                        if (s != string.Empty)
                        {
                            if (!cmd.CmdError)
                            {
                                BeginInvoke(new CrossDelegate(delegate
                                {
                                    var f = new FrmCmdResult();
                                    f.Str = s;
                                    f.Show();
                                    f.Text = $"[{path}]运行结果";
                                    f.ShowIcon = false;
                                    f.ShowInTaskbar = false;
                                    f.Show();
                                    StorageHistory(path, comboBox);
                                }));
                            }
                            else
                            {
                                // When the command reports an error, starting "path.exe" directly
                                // is tried as a second attempt; if that also fails, the error is
                                // shown and the window is made visible again.
                                try
                                {
                                    Process.Start(path + ".exe");
                                    BeginInvoke(new CrossDelegate(() =>
                                    {
                                        StorageHistory(path, comboBox);
                                    }));
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    BeginInvoke(new CrossDelegate(() =>
                                    {
                                        Visible = true;
                                    }));
                                }
                            }
                        }
                        else
                        {
                            BeginInvoke(new CrossDelegate(delegate
                            {
                                StorageHistory(path, comboBox);
                            }));
                        }

                    }
                    catch (Exception ex)
                    {
                        Common.LogUtil.WriteError(ex, Application.StartupPath + "\\Log");
                    }

                });
                t.Start();
                return;
            }
            ThreadStart work = null;
            // str is the copy of path that the worker lambda below captures; StorageHistory still
            // gets path.
            string str = path;
            // Entries in RunApp.winRunCmd are started directly, with no command fallback; a
            // failure only shows the error.
            if (RunApp.StringsContains(RunApp.winRunCmd, str))
            {
                try
                {
                    Process.Start(str);
                    StorageHistory(path, comboBox);
                    Hide();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                try
                {
                    // Any other text is handed to the shell as is; only if that throws is the
                    // command-line path below used.
                    Process.Start(str);
                    StorageHistory(path, comboBox);

                    Hide();
                }
                catch (Exception)
                {
                    if (work == null)
                    {
                        // The worker is built on the first failure and then run on its own thread.
                        // Output handling matches the address branch, except that an error result
                        // also makes the window visible again.
                        work = () =>
                        {
                            BeginInvoke(new CrossDelegate(Hide));
                            var cmd = new RunCmd.Cmd();
                            string s = cmd.RunCmd(str, Application.StartupPath);
                            if (s != string.Empty)
                            {
                                if (!cmd.CmdError)
                                {
                                    BeginInvoke(new CrossDelegate(delegate
                                    {
                                        var f = new FrmCmdResult();
                                        f.Str = s;
                                        f.Show();
                                        f.Text = $"[{str}]运行结果";
                                        f.ShowIcon = false;
                                        f.ShowInTaskbar = false;
                                        f.Show();
                                        StorageHistory(path, comboBox);
                                    }));
                                }
                                else
                                {
                                    MessageBox.Show(s, str, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    BeginInvoke(new CrossDelegate(() =>
                                    {
                                        Visible = true;
                                    }));
                                }
                            }
                            else
                            {
                                BeginInvoke(new CrossDelegate(() =>
                                {
                                    StorageHistory(path, comboBox);
                                }));
                            }
                        };
                    }
                    Thread t = new Thread(work);
                    t.Start();
                }
            }
        }

        /// <summary>
        /// Two record forms. If history is an existing file, the key is its name without extension,
        /// e.g. "C:\Tools\app.exe" gives record "app^C:\Tools\app.exe", item "app=C:\Tools\app.exe"
        /// and AppHistory["app"]. Otherwise the combo text is the key, e.g. typed "calc" gives
        /// "calc^calc" and AppHistory["calc"] = "calc", which loadCbo later shows bare and OpenApp
        /// sends back through Filter.
        /// </summary>
        public void StorageHistory(string history, ComboBox cbo)
        {
            if (File.Exists(history))
            {
                var key = Path.GetFileNameWithoutExtension(history);
                var oldHistory = $"{key}^{history}";
                // An exact record already stored ends the method, so repeating a run neither grows
                // the store nor duplicates the combo items.
                if (ReadHistory(oldHistory)) return;
                var d = Share.WriteData.ReadString("Data", "History", "", 50000, true);
                // The new record is appended to the existing History value, so the stored string
                // grows as "name^target|name^target|".
                Share.WriteData.WriteString("Data", "History", $"{d}{oldHistory}|", true);
                var s = $"{key}={history}";
                cbo.Items.Add(s);
                cbo.AutoCompleteCustomSource.Add(s);
                Share.AppHistory[key] = history;
                return;
            }
            var k = $"{cbo.Text}^{history}";
            if (ReadHistory(k)) return;
            var history1 = Share.WriteData.ReadString("Data", "History", "", 50000, true);
            Share.WriteData.WriteString("Data", "History", $"{history1}{k}|", true);
            cbo.Items.Add(cbo.Text);
            cbo.AutoCompleteCustomSource.Add(cbo.Text);
            Share.AppHistory[cbo.Text] = history;
        }

        /// <summary>
        /// Splits the stored History value on '|' and drops empty pieces, so "a^x|b^y|" gives "a^x"
        /// and "b^y"; the match is an exact, case-sensitive comparison of whole records.
        /// </summary>
        private bool ReadHistory(string str)
        {
            var lists = new ArrayList();
            var ff = Share.WriteData.ReadString("Data", "History", "", 50000, true);
            var ggg = ff.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var hi in ggg)
            {
                lists.Add(hi);
            }
            if (lists.Contains(str)) return true;
            return false;
        }

        /// <summary>
        /// The suggestion source is cleared and rebuilt from scratch each time, and the choice is
        /// saved for FrmSuperRun_Load to restore. When checked, shortcut names come first, then
        /// history entries, shown as in loadCbo; unchecked leaves only history. The drop-down Items
        /// list is not changed.
        /// </summary>
        private void chkAutoTips_CheckStateChanged(object sender, EventArgs e)
        {
            bool autoTips = chkAutoTips.Checked;
            cboSuperrun.AutoCompleteCustomSource.Clear();
            if (autoTips)
            {
                Share.WIniFiles.WriteBool("Superrun", "AutoTipsApp", true);
                foreach (DictionaryEntry k in AppShellLink)
                {
                    cboSuperrun.AutoCompleteCustomSource.Add(k.Key.ToString());
                }
                foreach (DictionaryEntry k in AppHistory)
                {
                    if (string.Equals(k.Key.ToString(), k.Value.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        cboSuperrun.AutoCompleteCustomSource.Add(k.Key.ToString());
                    }
                    else
                    {
                        cboSuperrun.AutoCompleteCustomSource.Add($"{k.Key}={k.Value}");
                    }

                }
            }
            else
            {
                Share.WIniFiles.WriteBool("Superrun", "AutoTipsApp", false);
                foreach (DictionaryEntry k in AppHistory)
                {
                    if (string.Equals(k.Key.ToString(), k.Value.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        cboSuperrun.AutoCompleteCustomSource.Add(k.Key.ToString());
                    }
                    else
                    {
                        cboSuperrun.AutoCompleteCustomSource.Add($"{k.Key}={k.Value}");
                    }
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void btnBrowser_Click(object sender, EventArgs e)
        {
            // The dialog is disposed on leaving the using block; RestoreDirectory puts the working
            // directory back after browsing.
            using (var dlg = new OpenFileDialog())
            {
                dlg.RestoreDirectory = true;
                dlg.Title = "浏览";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Setting the text raises TextChanged, which enables the run button before
                    // focus moves to it.
                    cboSuperrun.Text = dlg.FileName;
                    btnSuperrun.Focus();
                }
            }

        }

        private void FrmSuperRun_VisibleChanged(object sender, EventArgs e)
        {
            // History is reloaded only when the list is empty, so repeated showings do not add the
            // entries again.
            if (cboSuperrun.Items.Count == 0)
            {
                loadCbo();
            }
            if (Visible)
            {
                Size size = new Size(Size.Width + 10, Size.Height + 10);
                Location = TaskbarLocationAndSize.getStartMenuLocation(size);
            }
        }

        private void cboSuperrun_TextChanged(object sender, EventArgs e)
        {
            // Any non-empty text, even spaces, enables the button; OpenApp itself returns only on
            // exactly empty text.
            btnSuperrun.Enabled = cboSuperrun.Text != string.Empty;
        }

        #region Dispose
        /// <summary>
        /// Releases the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Builds and places the controls and wires the events used above. AcceptButton makes Enter
        /// run the text, and CancelButton makes Esc go through btnCancel_Click, which hides the
        /// form.
        /// </summary>
        private void InitializeComponent()
        {
            this.cboSuperrun = new ComboBox();
            this.btnSuperrun = new Button();
            this.chkAutoTips = new CheckBox();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.btnBrowser = new Button();
            this.lblTip = new Label();
            this.SuspendLayout();
            // 
            // cboSuperrun
            // 
            this.cboSuperrun.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.cboSuperrun.FormattingEnabled = true;
            this.cboSuperrun.Location = new Point(54, 53);
            this.cboSuperrun.Name = "cboSuperrun";
            this.cboSuperrun.Size = new Size(413, 29);
            this.cboSuperrun.TabIndex = 0;
            this.cboSuperrun.TextChanged += new EventHandler(this.cboSuperrun_TextChanged);
            // 
            // btnSuperrun
            // 
            this.btnSuperrun.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnSuperrun.Location = new Point(140, 99);
            this.btnSuperrun.Name = "btnSuperrun";
            this.btnSuperrun.Size = new Size(105, 33);
            this.btnSuperrun.TabIndex = 1;
            this.btnSuperrun.Text = "确定";
            this.btnSuperrun.UseVisualStyleBackColor = true;
            this.btnSuperrun.Click += new EventHandler(this.btnSuperrun_Click);
            // 
            // chkAutoTips
            // 
            this.chkAutoTips.AutoSize = true;
            this.chkAutoTips.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.chkAutoTips.Location = new Point(388, 144);
            this.chkAutoTips.Name = "chkAutoTips";
            this.chkAutoTips.Size = new Size(87, 21);
            this.chkAutoTips.TabIndex = 2;
            this.chkAutoTips.Text = "提示程序名";
            this.chkAutoTips.UseVisualStyleBackColor = true;
            this.chkAutoTips.CheckStateChanged += new EventHandler(this.chkAutoTips_CheckStateChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new Point(251, 99);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(105, 33);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new Point(3, 57);
            this.label1.Name = "label1";
            this.label1.Size = new Size(51, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "打开：";
            // 
            // btnBrowser
            // 
            this.btnBrowser.DialogResult = DialogResult.Cancel;
            this.btnBrowser.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnBrowser.Location = new Point(362, 99);
            this.btnBrowser.Name = "btnBrowser";
            this.btnBrowser.Size = new Size(105, 33);
            this.btnBrowser.TabIndex = 5;
            this.btnBrowser.Text = "浏览";
            this.btnBrowser.UseVisualStyleBackColor = true;
            this.btnBrowser.Click += new EventHandler(this.btnBrowser_Click);
            // 
            // lblTip
            // 
            this.lblTip.AutoSize = true;
            this.lblTip.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblTip.Location = new Point(4, 9);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new Size(428, 34);
            this.lblTip.TabIndex = 6;
            this.lblTip.Text = "根据你所输入的名称、命令，为你执行相应的命令、打开相应的程序、文件夹、\r\n文档或Internet资源。";
            // 
            // FrmSuperRun
            // 
            this.AcceptButton = this.btnSuperrun;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(479, 164);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.btnBrowser);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.chkAutoTips);
            this.Controls.Add(this.btnSuperrun);
            this.Controls.Add(this.cboSuperrun);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSuperRun";
            this.ShowInTaskbar = false;
            this.Text = "MyQuickStart-超级运行";
            this.Activated += new EventHandler(this.FrmSuperRun_Activated);
            this.FormClosing += new FormClosingEventHandler(this.FrmSuperRun_FormClosing);
            this.Load += new EventHandler(this.FrmSuperRun_Load);
            this.VisibleChanged += new EventHandler(this.FrmSuperRun_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
