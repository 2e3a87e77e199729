/*
 * Turns text typed or picked in a combo box into a launch and maintains the quick-start list view.
 * OpenApp checks, in order, system command names, the built-in shortcut table, the registry path
 * table and the history table, then hands anything unknown to Filter. Filter tries an existing
 * file or directory, then a URL (falling back to running the text as a command), then an ".exe"
 * name resolved through a shell link on a worker thread, and finally a plain Process.Start with a
 * threaded command fallback. Launches that succeed go through StorageHistory, which appends
 * "name^path|" records to the "Data"/"History" store and updates the combo box and
 * Share.AppHistory together. Each quick-start item carries name, path and associated program as
 * sub-items and is mirrored in the "Data"/"QuickStart" store as "name^path^program|" records that
 * ReadQuickStartData reloads. BoDeactivate is cleared while a dialog or add is in progress and set
 * again once an action ends.
 */
using Microsoft.VisualBasic;
using MSjogren.Samples.ShellLink;
using MyQuickStart.Class;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    public partial class FrmMain : Form
    {
        #region QuickStart

        /// <summary>
        /// OpenApp stops at the first table that knows the text and returns, so a name found in an
        /// earlier table shadows the same name in a later one. Empty text does nothing. Any
        /// exception is written to the Log folder under the startup path, and the user is not told.
        /// </summary>
        public void OpenApp(string path, ComboBox comboBox)
        {
            try
            {
                if (path != string.Empty)
                {
                    //判断是否包含=符号，如果有则截取=前面值为指定path
                    if (path.Contains("=") && Share.AppHistory.ContainsKey(path.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[0]))
                    {
                        // History entries are shown in the combo box as "name=path" (see
                        // StorageHistory). Picking one yields the text before '=', so
                        // "foo=C:\Tools\foo.exe" becomes "foo" and is then looked up by name.
                        // Other text with '=', such as an address with a query, is kept whole.
                        char[] separator = { '=' };
                        string[] paths = path.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        path = paths[0];
                    }
                    //判断path是否包含命令系统中的命令
                    if (RunApp.StringsContains(RunApp.CmdName, path))
                    {
                        // Names in RunApp.CmdName are started as given and recorded in history.
                        // Entries from the shortcut, registry and history tables below are started
                        // but not recorded again.
                        Process.Start(path);
                        StorageHistory(path, comboBox);
                        BoDeactivate = true;
                        return;
                    }
                    //判断path是否包含在内置库中
                    if (Share.AppShellLink.ContainsKey(path))
                    {
                        // The loop finds the key again using an ordinal case-insensitive
                        // comparison, so every entry whose key equals path ignoring case is
                        // started, not just one.
                        foreach (DictionaryEntry item in Share.AppShellLink)
                        {
                            //如果内置库中key存在，则启动对应value
                            if (String.Equals(path, item.Key.ToString(), StringComparison.OrdinalIgnoreCase))
                            {

                                Process.Start(item.Value.ToString());
                                BoDeactivate = true;
                            }
                        }
                        // Returns even when no key matched in the loop, so a table hit never falls
                        // through to Filter.
                        return;
                    }
                    //判断path是否包含在注册表测试表中
                    if (Share.AppPath.ContainsKey(path))
                    {
                        foreach (DictionaryEntry item in Share.AppPath)
                        {

                            //如果内置库中key存在，则启动对应value
                            if (String.Equals(path, item.Key.ToString(), StringComparison.OrdinalIgnoreCase))
                            {

                                // Share.AppPath values are started exactly as stored, without
                                // expanding environment variables.
                                Process.Start(item.Value.ToString());
                                BoDeactivate = true;
                            }
                        }
                        return;
                    }
                    //判断是否包含在历史中
                    if (Share.AppHistory.ContainsKey(path))
                    {
                        foreach (DictionaryEntry item in Share.AppHistory)
                        {
                            if (String.Equals(path, item.Key.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                // A history entry whose value equals its key was stored when the
                                // typed text was itself the target (StorageHistory's non-file
                                // branch, e.g. "calc" stored under "calc"). It is sent back
                                // through Filter so it is resolved the same way as fresh input.
                                if (object.Equals(item.Key, item.Value))
                                {
                                    Filter(path, comboBox);
                                    return;

                                }
                                Process.Start(item.Value.ToString());
                                BoDeactivate = true;
                            }

                        }
                        return;
                    }

                    // Text unknown to every table is resolved from its own content by Filter.
                    Filter(path, comboBox);

                }
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                Common.LogUtil.WriteError(ex, Application.StartupPath + "\\Log");
            }
        }
        /// <summary>
        /// 数据
        /// </summary>
        private void Filter(string path, ComboBox comboBox)
        {

            // Environment variables are expanded before the existence test, so
            // "%SystemRoot%\notepad.exe" is found. StorageHistory still receives the unexpanded
            // text, and its File.Exists test then fails, so such input is filed under the combo
            // box text.
            if (File.Exists(Environment.ExpandEnvironmentVariables(path)) || Directory.Exists(Environment.ExpandEnvironmentVariables(path)))
            {
                try
                {
                    Process.Start(Environment.ExpandEnvironmentVariables(path));
                    StorageHistory(path, comboBox);
                    BoDeactivate = true;
                }
                catch (Exception ex)
                {
                    // A file or directory that exists but cannot be started is reported to the
                    // user and is not recorded in history.
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    BoDeactivate = true;
                }
            }
            else
            {
                if (RunApp.IsURL(path))
                {

                    try
                    {
                        // A URL is handed to the shell first. Only when that throws is the text
                        // run as a command line.
                        Process.Start(path);
                        StorageHistory(path, comboBox);
                        BoDeactivate = true;
                    }
                    catch (Exception)
                    {
                        try
                        {

                            // The command runs with the startup folder as working directory. The
                            // returned text is either its output or, when CmdError is set, an
                            // error message.
                            RunCmd.Cmd cmd = new RunCmd.Cmd();
                            string result = cmd.RunCmd(path, Application.StartupPath);
                            // Empty output still counts as success and is recorded. Non-empty
                            // output opens a result window titled "[text]运行结果". An error result is
                            // shown in a message box and not recorded.
                            if (result != string.Empty)
                            {
                                if (!cmd.CmdError)
                                {
                                    FrmCmdResult frmCmdResult = new FrmCmdResult();
                                    frmCmdResult.Str = result;
                                    frmCmdResult.Show();
                                    frmCmdResult.Text = string.Format("[{0}]运行结果", path);
                                    frmCmdResult.ShowIcon = false;
                                    frmCmdResult.ShowInTaskbar = false;
                                    frmCmdResult.Show();
                                    StorageHistory(path, comboBox);
                                    BoDeactivate = true;
                                }
                                else
                                {
                                    MessageBox.Show(result, path, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    BoDeactivate = true;
                                }

                            }
                            else
                            {
                                StorageHistory(path, comboBox);
                                BoDeactivate = true;
                            }
                            // Leaves Filter after the command fallback whatever the outcome. Only
                            // an exception from the fallback itself reaches the log below.
                            return;
                        }
                        catch (Exception ex)
                        {

                            // A failing command fallback is only logged, and nothing is shown to
                            // the user.
                            Common.LogUtil.WriteError(ex, Application.StartupPath + "\\Log");
                        }


                    }

                }
                else
                {
                    if (RunApp.IsURL(path + ".exe"))
                    {

                        // Shell-link resolution and the fallback run on a separate thread. The
                        // history update is marshalled back with Invoke because StorageHistory
                        // touches the combo box, while BoDeactivate is assigned directly from the
                        // worker thread.
                        Thread thread = new Thread((ThreadStart)delegate
                        {
                            string str = path + ".exe";
                            try
                            {
                                IShellLink shellLink = ComProcess.GetCoObject(str);
                                // The link target, not the ".exe" name, is started, so "foo"
                                // becomes "foo.exe" and then whatever path the shell link for it
                                // reports.
                                string path1 = shellLink.GetShellLinkPath(str);
                                Process.Start(path1);
                                Invoke(new Share.CrossDelegate(() => StorageHistory(path, comboBox)));
                                BoDeactivate = true;
                            }
                            catch (Exception)
                            {
                                // The fallback indexes the first two strings returned by
                                // ComProcess.CmdRunApp and passes them, with the ".exe" name, to
                                // InvokeLoadName.
                                string[] str1 = ComProcess.CmdRunApp(path);
                                InvokeLoadName(str, comboBox, str1[0], str1[1]);


                            }

                        });
                        thread.Start();
                    }
                    else
                    {
                        // threadStart is always null at the check below, so each failed start
                        // builds a new fallback delegate.
                        ThreadStart threadStart = null;

                        string str = path;
                        // Names in RunApp.winRunCmd report start errors in a message box. Any
                        // other text that fails to start is handed to the background fallback
                        // instead.
                        if (RunApp.StringsContains(RunApp.winRunCmd, str))
                        {
                            try
                            {
                                Process.Start(str);
                                StorageHistory(path, comboBox);
                                BoDeactivate = true;
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                BoDeactivate = true;
                            }
                        }
                        else
                        {
                            try
                            {
                                Process.Start(str);
                                StorageHistory(path, comboBox);
                                BoDeactivate = true;
                            }
                            catch (Exception)
                            {
                                if (threadStart == null)
                                {
                                    threadStart = delegate
                                    {
                                        string[] str1 = ComProcess.CmdRunApp(path);
                                        InvokeLoadName(str, comboBox, str1[0], str1[1]);

                                    };
                                }

                                // The fallback thread receives the original text without ".exe",
                                // unlike the branch above.
                                Thread thread = new Thread(threadStart);
                                thread.Start();



                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// StorageHistory records a launch only once, matching on the whole "name^path" record. An
        /// existing file is named by its file name, e.g. "C:\Tools\foo.exe" gives the record
        /// "foo^C:\Tools\foo.exe", the combo item "foo=C:\Tools\foo.exe" and AppHistory["foo"].
        /// Anything else is named by the combo box's current text, e.g. typed "calc" gives
        /// "calc^calc".
        /// </summary>
        public void StorageHistory(string history, ComboBox cbo)
        {
            if (File.Exists(history))
            {
                string pathName = Path.GetFileNameWithoutExtension(history);
                string hisTwo = String.Format("{0}^{1}", pathName, history);
                if (!ReadHistory(hisTwo))
                {
                    // The whole stored string is read, the new record plus a '|' terminator is
                    // appended, and the result is written back. Each call therefore rewrites the
                    // full history.
                    string str = Share.WriteData.ReadString("Data", "History", "", 50000, true);
                    Share.WriteData.WriteString("Data", "History", str + hisTwo + "|", true);
                    string exeName = String.Format("{0}={1}", pathName, history);
                    cbo.Items.Add(exeName);
                    cbo.AutoCompleteCustomSource.Add(exeName);
                    // The indexer overwrites the path kept for a name already in AppHistory, while
                    // the combo box gains another item, so one name with two paths appears twice
                    // in the list.
                    Share.AppHistory[pathName] = history;

                }


            }
            else
            {
                // The name comes from cbo.Text at the moment of the call, not from the launched
                // text. When called through Invoke from a worker thread, it is whatever the box
                // shows by then.
                string hisTwo = String.Format("{0}^{1}", cbo.Text, history);
                if (!ReadHistory(hisTwo))
                {
                    string str = Share.WriteData.ReadString("Data", "History", "", 50000, true);
                    Share.WriteData.WriteString("Data", "History", str + hisTwo + "|", true);
                    cbo.Items.Add(cbo.Text);
                    cbo.AutoCompleteCustomSource.Add(cbo.Text);
                    Share.AppHistory[cbo.Text] = history;
                }
            }

        }

        /// <summary>
        /// ReadHistory returns true only if the exact record is stored. ArrayList.Contains compares
        /// strings ordinally, so "Foo^x" and "foo^x" count as different. An empty store gives
        /// false.
        /// </summary>
        private bool ReadHistory(string str)
        {
            ArrayList historys = new ArrayList();
            string str1 = Share.WriteData.ReadString("Data", "History", "", 50000, true);
            char[] separator = { '|' };
            string[] str2 = str1.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in str2)
            {
                historys.Add(item);

            }
            if (historys.Contains(str))
            {
                return true;
            }
            return false;
        }



        /// <summary>
        /// The second and third columns have zero width, so they stay hidden while holding the path
        /// and associated program that QuickStartProStart reads from SubItems[1] and [2].
        /// </summary>
        private void QuickStartInitialization()
        {

            lvwQuickStart.HeaderStyle = ColumnHeaderStyle.None;
            lvwQuickStart.Columns.Add("常用程序", 225, HorizontalAlignment.Left);
            lvwQuickStart.Columns.Add("路径", 0, HorizontalAlignment.Left);
            lvwQuickStart.Columns.Add("关联程序", 0, HorizontalAlignment.Left);


            // Loading runs after the columns exist, so loaded items line up with them.
            ReadQuickStartData();

            // The click option is on only when the stored text is exactly "True".
            lvwQuickStartMouseClick = (Share.WIniFiles.ReadString("QuickStartSet", "LvwQuickStartMouseClick", "") == "True");
        }

        /// <param name="proPath">关联程序</param>
        private void QuickStartAdd(string QuickStartpath, string proPath)
        {
            // Adds either a key of the built-in shortcut table or a file/directory path, then
            // appends "name^path^program|" to the QuickStart store. The associated program, with
            // quotes removed, is replaced by its Share.AppPath value when it is a key there, and
            // otherwise kept only if it is an existing file. Otherwise it is stored empty, as with
            // the "Null" passed on drag-drop unless AppPath or the disk knows that text.
            BoDeactivate = false;
            IFileHelperGetIco.IFileHelper helperIcon = new IFileHelperGetIco.IFileHelper();
            helperIcon.ListViewSysImages(lvwQuickStart);
            string appPath = proPath.Replace("\"", "");

            string realsPath = "";
            //判断是 指定的exe程序 还是 内置指定的程序
            if (Share.AppShellLink.ContainsKey(QuickStartpath))
            {
                ListViewItem listViewItem = new ListViewItem();
                string str = Share.AppShellLink[QuickStartpath].ToString();
                //判断是否无效的快捷方式
                bool boInvalid = false;
                // When the out flag comes back true, the item and the stored record use the
                // shortcut's Path property instead of the table value, and the tooltip shows
                // "name=>target".
                ShellShortcut isFlagged = Share.IsLinkToPath(str, out boInvalid);
                if (boInvalid)
                {
                    string path = isFlagged.Path;
                    listViewItem.Text = QuickStartpath;
                    listViewItem.ImageIndex = helperIcon.FileIconIndex(path);
                    listViewItem.ToolTipText = string.Format("{0}=>{1}", QuickStartpath, path);
                    listViewItem.SubItems.Add(path);
                    realsPath = (path);

                }
                else
                {
                    listViewItem.Text = QuickStartpath;
                    listViewItem.ImageIndex = helperIcon.FileIconIndex(str);
                    listViewItem.ToolTipText = string.Format("{0}", QuickStartpath);
                    listViewItem.SubItems.Add(str);
                    realsPath = (str);
                }

                if (Share.AppPath.ContainsKey(appPath))
                {
                    string pathstr = Share.AppPath[appPath].ToString();

                    listViewItem.SubItems.Add(pathstr);
                    lvwQuickStart.Items.Add(listViewItem);

                    string dataStr = Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true);
                    // Records added from the shortcut table are named by the key itself.
                    string quickStartData = string.Concat(dataStr, QuickStartpath, "^", realsPath, "^", pathstr, "|");
                    Share.WriteData.WriteString("Data", "QuickStart", quickStartData, true);
                    BoDeactivate = true;
                }
                else
                {
                    if (!File.Exists(appPath))
                    {
                        appPath = "";
                    }

                    listViewItem.SubItems.Add(appPath);
                    lvwQuickStart.Items.Add(listViewItem);

                    string dataStr = Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true);
                    string quickStartData = string.Concat(dataStr, QuickStartpath, "^", realsPath, "^", appPath, "|");
                    Share.WriteData.WriteString("Data", "QuickStart", quickStartData, true);
                    BoDeactivate = true;
                }

            }
            else
            {
                ListViewItem listViewItem = new ListViewItem();
                string quickStartpaths = QuickStartpath.Replace("\"", "");
                string path = Environment.ExpandEnvironmentVariables(quickStartpaths);
                // Quotes are stripped and variables expanded before GetFullPath, so relative input
                // resolves against the process's current directory.
                string str = Path.GetFullPath(path);
                //判断输入的路径是否存在
                if (!File.Exists(str) && !Directory.Exists(str))
                {
                    // Invalid input is rejected before anything is added or stored, and
                    // EnsureVisible at the end is skipped.
                    MessageBox.Show("文件或目录路径无效");
                    BoDeactivate = true;
                    return;
                }
                string strPath = Path.GetExtension(str);
                string strFileName = Path.GetFileNameWithoutExtension(str);
                //系统快捷方式类型判断
                if (String.Equals(strPath, ".lnk", StringComparison.OrdinalIgnoreCase))
                {
                    //判断是否无效的快捷方式
                    bool boInvalid = false;
                    // The same out-flag rule applies to a dropped or typed .lnk file: when set,
                    // the record keeps the link's target instead of the .lnk path.
                    ShellShortcut isFlagged = Share.IsLinkToPath(str, out boInvalid);
                    if (boInvalid)
                    {
                        string strTempPath = isFlagged.Path;
                        listViewItem.Text = strFileName;
                        listViewItem.ImageIndex = helperIcon.FileIconIndex(strTempPath);
                        listViewItem.ToolTipText = string.Format("{0}=>{1}", strFileName, strTempPath);
                        listViewItem.SubItems.Add(strTempPath);
                        realsPath = (strTempPath);

                    }
                    else
                    {
                        listViewItem.Text = strFileName;
                        listViewItem.ImageIndex = helperIcon.FileIconIndex(str);
                        listViewItem.ToolTipText = string.Format("{0}", strFileName);
                        // The unexpanded input is stored, so a record keeps "%SystemRoot%\..." and
                        // is expanded again whenever it is loaded or started.
                        listViewItem.SubItems.Add(quickStartpaths);
                        realsPath = (quickStartpaths);
                    }
                    //否则正常
                }
                else
                {
                    listViewItem.Text = strFileName;
                    listViewItem.ImageIndex = helperIcon.FileIconIndex(str);
                    listViewItem.ToolTipText = string.Format("{0}=>{1}", strFileName, quickStartpaths);
                    listViewItem.SubItems.Add(quickStartpaths);
                    realsPath = (quickStartpaths);
                }

                if (Share.AppPath.ContainsKey(appPath))
                {
                    string pathstr = Share.AppPath[appPath].ToString();

                    listViewItem.SubItems.Add(pathstr);
                    lvwQuickStart.Items.Add(listViewItem);

                    string dataStr = Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true);
                    // The stored name is the file name without extension. For example,
                    // "%SystemRoot%\notepad.exe" with no known program is stored as
                    // "notepad^%SystemRoot%\notepad.exe^|".
                    string quickStartData = string.Concat(dataStr, strFileName, "^", realsPath, "^", pathstr, "|");
                    Share.WriteData.WriteString("Data", "QuickStart", quickStartData, true);
                    BoDeactivate = true;
                }
                else
                {
                    if (!File.Exists(appPath))
                    {
                        appPath = "";
                    }
                    listViewItem.SubItems.Add(appPath);
                    lvwQuickStart.Items.Add(listViewItem);

                    string dataStr = Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true);
                    // An empty program leaves "name^path^" in the store, which ReadQuickStartData
                    // later splits into two parts and loads through its two-field branch.
                    string quickStartData = string.Concat(dataStr, strFileName, "^", realsPath, "^", appPath, "|");
                    Share.WriteData.WriteString("Data", "QuickStart", quickStartData, true);
                    BoDeactivate = true;
                }
            }
            // Every successful path adds its item last, so the last item is the new one.
            lvwQuickStart.Items[lvwQuickStart.Items.Count - 1].EnsureVisible();
        }


        private void lvwQuickStart_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first dropped file is added. The others in a multi-file drop are ignored.
            string quickStartpath = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();

            QuickStartAdd(quickStartpath, "Null");
        }
        private void lvwQuickStart_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // File drops show the link cursor, and everything else is refused.
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }


        /// <summary>
        /// QuickStart读取配置
        /// </summary>
        private void ReadQuickStartData()
        {
            // An empty QuickStart store means first use, so a default list is built and saved
            // before loading.
            string str = Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true);
            if (str == string.Empty)
            {
                string str1 = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // The default Explorer and Documents entries end with "^" and no program, so they
                // load as two-field records.
                string defaultStr = String.Concat("Explorer^%SystemRoot%\\Explorer.exe^|我的文档^", str1, "^|");
                string LnkDir = Environment.ExpandEnvironmentVariables("%Appdata%\\Microsoft\\Internet Explorer\\Quick Launch");
                var nameArr = new string[] { "Accessories", "Administrative Tools", "Accessibility", "Windows Kits", "Maintenance", "Games", "System Tools", "Startup" };

                // A shortcut name containing any of these substrings is left out of the defaults.
                // String.Contains is case-sensitive here, so "help" does not match "Help".
                string[] filterStrArr ={ "卸载", "网站", "主页", "页面", "访问", "说明文档", "帮助支持", "在线帮助", "Uninstall", "Help", "Readme",
                                         "Narrator", "AppLocale", "Desktop", "皮肤下载", "Website", "检查更新",
 "检查", "更新", "帮助", "打字入门", "入门", "设定", "Option", "论坛", "官方",
 "License", "发送到", "扩展", "欢迎", "词库", "new", "www", ".com", "手册", "向导",
 "设置", "支持", "意见", "反馈", "注册", "About", "Languages", "控制台",
 "Windows Store Apps", "dfrgui", "iSCSI", "Launch Internet Explorer", "services",
 "Settings", "Setting", "Windows App Cert Kit", "Windows Easy Transfer",
 "Windows Fax and Scan", "PowerShell", "Windows Performance Analyzer",
 "Windows Software Development Kit", "Windows Store", "配置", "生成通知",
 "在线升级", "电影", "皮肤小盒子", "皮肤盒子", "日志查看器", "Update", "升级",
 "System Information", "System Configuration", "Sync Center", "Sidebar",
 "Remote Assistance", "On-Screen Keyboard", "More Games from Microsoft", "Minesweeper", "剪辑管理器", "测试管理器", "Memory Diagnostics Tool", "Mahjong",
 "Internet Checkers", "Internet Backgammon", "Hearts", "GameExplorer", "ODBC", "Silverlight", "Microsoft Web Platform Installer", "首页","Character Map","首选项","使用说明","版本历史","Remove"};


                ArrayList kk = new ArrayList(Share.AppShellLink.Keys);
                // The keys are sorted and then walked from last to first, so defaults are appended
                // in descending order.
                kk.Sort();

                for (int i = kk.Count - 1; i >= 0; i--)
                {
                    // The second test depends only on LnkDir and the system directory, not on the
                    // key, so it gives the same result for every key.
                    if (!filterStrArr.Any((string u) => (kk[i] as string).Contains(u)) && !nameArr.Any((string u) => LnkDir.StartsWith((Environment.SystemDirectory + "\\" + u), StringComparison.OrdinalIgnoreCase)))
                    {
                        bool boInvalid = false;
                        string strTempPath = Share.AppShellLink[kk[i]].ToString();
                        ShellShortcut isFlagged = Share.IsLinkToPath(strTempPath, out boInvalid);
                        if (boInvalid)
                        {

                            // Shortcuts are stored with two fields, as "name^target" or
                            // "name^link", so they get no associated program.
                            defaultStr += kk[i] + "^" + isFlagged.Path + "|";
                        }
                        else
                        {
                            defaultStr += kk[i] + "^" + Share.AppShellLink[kk[i]] + "|";
                        }


                    }
                }
                // Four fixed entries are written ahead of the generated defaults, each as a
                // two-field record.
                Share.WriteData.WriteString("Data", "QuickStart", String.Concat("记事本^%SystemRoot%\\system32\\notepad.exe|计算器^%SystemRoot%\\system32\\calc.exe|画图^%SystemRoot%\\system32\\mspaint.exe|截图工具^%windir%\\system32\\SnippingTool.exe|", defaultStr), true);
            }

            IFileHelperGetIco.IFileHelper helperIcon = new IFileHelperGetIco.IFileHelper();
            helperIcon.ListViewSysImages(lvwQuickStart);
            string QuickStartStr = Share.WriteData.ReadString("Data", "QuickStart", "", 50000, true);
            char[] ch = { '|' };
            char[] chTwo = { '^' };
            // The split keeps empty pieces. The empty piece after the final '|' becomes an empty
            // array that matches neither branch and is skipped.
            string[] strArrs = QuickStartStr.Split(ch);
            bool objExists = false;
            foreach (string item in strArrs)
            {
                // Empty fields are dropped, so "name^path^" yields two parts and "name^path^prog"
                // yields three.
                string[] isDataArr = item.Split(chTwo, StringSplitOptions.RemoveEmptyEntries);
                if (isDataArr.Length == 3)
                {
                    string strName = isDataArr[0];
                    string strDir = Environment.ExpandEnvironmentVariables(isDataArr[1]);
                    string strPrograme = isDataArr[2];
                    // An entry whose expanded path no longer exists is not shown. The flag makes
                    // UpDateQuickStartData run once after the loop.
                    if (!File.Exists(strDir) && !Directory.Exists(strDir))
                    {
                        objExists = true;
                        continue;
                    }
                    ListViewItem listViewItem = new ListViewItem();
                    listViewItem.Text = strName;
                    listViewItem.ImageIndex = helperIcon.FileIconIndex(strDir);
                    string strPath = Path.GetExtension(strDir);
                    // For a .lnk the tooltip shows only the name. Other entries show "name=>path"
                    // using the stored, unexpanded path.
                    listViewItem.ToolTipText = String.Equals(strPath, ".lnk", StringComparison.OrdinalIgnoreCase) ? String.Format("{0}", strName) : String.Format("{0}=>{1}", strName, isDataArr[1]);
                    listViewItem.SubItems.Add(isDataArr[1]);
                    listViewItem.SubItems.Add(strPrograme);
                    lvwQuickStart.Items.Add(listViewItem);
                }
                else if (isDataArr.Length == 2)
                {
                    string strName = isDataArr[0];
                    string strDir = Environment.ExpandEnvironmentVariables(isDataArr[1]);

                    if (!File.Exists(strDir) && !Directory.Exists(strDir))
                    {
                        objExists = true;
                        continue;
                    }
                    ListViewItem listViewItem = new ListViewItem();
                    listViewItem.Text = strName;
                    listViewItem.ImageIndex = helperIcon.FileIconIndex(strDir);
                    string strPath = Path.GetExtension(strDir);
                    listViewItem.ToolTipText = String.Equals(strPath, ".lnk", StringComparison.OrdinalIgnoreCase) ? String.Format("{0}", strName) : String.Format("{0}=>{1}", strName, isDataArr[1]);
                    listViewItem.SubItems.Add(isDataArr[1]);
                    lvwQuickStart.Items.Add(listViewItem);
                }
            }
            if (objExists)
            {
                UpDateQuickStartData();
            }

            // StartMenuItem runs as a thread-pool task after the list is filled. The mouse-wheel
            // handler is added on each call, so calling this twice attaches it twice.
            Task start = new Task(StartMenuItem);
            start.Start();

            this.MouseWheel += new MouseEventHandler(menuStripStart_MouseWheel);
        }

        #region 常用程序菜单

        //打开
        private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // BoDeactivate stays false while the program starts, and the form minimizes only when
            // a start succeeded.
            BoDeactivate = false;
            bool str = QuickStartProStart();
            BoDeactivate = true;
            if (str)
            {
                this.WindowState = FormWindowState.Minimized;
            }
        }



        /// <summary>
        /// 启动关联程序或指定程序
        /// </summary>
        /// <returns></returns>
        private bool QuickStartProStart()
        {
            // QuickStartProStart returns false with no selection, with a missing target, or when
            // Process.Start throws. A missing target also removes the selected item and calls
            // UpDateQuickStartData.
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return false;
            }
            ListViewItem.ListViewSubItemCollection subItems = lvwQuickStart.SelectedItems[0].SubItems;
            if (subItems != null)
            {
                // SubItems[0] is the item text, so a count of 2 means name and path only. In that
                // case, or when the program column is empty, the path itself is started.
                if (subItems.Count <= 2 || subItems[2].Text == string.Empty)
                {
                    try
                    {
                        string str = Environment.ExpandEnvironmentVariables(subItems[1].Text);
                        if (!File.Exists(str) && !Directory.Exists(str))
                        {
                            MessageBox.Show("文件不存在", "文件不存在", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            lvwQuickStart.Items.Remove(lvwQuickStart.SelectedItems[0]);
                            UpDateQuickStartData();
                            BoDeactivate = true;
                            return false;
                        }
                        Process.Start(str);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        BoDeactivate = true;
                        return false;
                    }

                }
                try
                {
                    string str = Environment.ExpandEnvironmentVariables(subItems[1].Text);
                    if (!File.Exists(str) && !Directory.Exists(str))
                    {
                        MessageBox.Show("文件不存在", "文件不存在", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        lvwQuickStart.Items.Remove(lvwQuickStart.SelectedItems[0]);
                        UpDateQuickStartData();
                        BoDeactivate = true;
                        return false;
                    }
                    // With a program set, the program is started with the expanded path as its
                    // argument string, e.g. program "notepad.exe" and path "C:\a.txt" run
                    // Process.Start("notepad.exe", "C:\a.txt").
                    Process.Start(Environment.ExpandEnvironmentVariables(subItems[2].Text), str);
                    return true;

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    BoDeactivate = true;
                    return false;
                }
            }
            return true;
        }

        //删除
        private void 删除此项ToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Every selected item is removed, then UpDateQuickStartData is called once for all of
            // them.
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return;
            }

            foreach (ListViewItem item in lvwQuickStart.SelectedItems)
            {
                lvwQuickStart.Items.Remove(item);

            }

            UpDateQuickStartData();
        }
        //重命名
        private void 重命名ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Returning because nothing is selected leaves BoDeactivate false.
            BoDeactivate = false;
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return;
            }
            ListViewItem.ListViewSubItemCollection subItems = lvwQuickStart.SelectedItems[0].SubItems;
            if (subItems != null)
            {
                // The input box opens at x 0 and the form's top edge, prefilled with the current
                // name. Cancel returns an empty string, so cancelling or clearing the text keeps
                // the old name.
                string strName = Microsoft.VisualBasic.Interaction.InputBox("输入设置的名称", "重命名", subItems[0].Text, 0, this.Top);
                if (strName != string.Empty)
                {
                    subItems[0].Text = strName;
                    UpDateQuickStartData();
                    BoDeactivate = true;
                    return;
                }
                BoDeactivate = true;
            }

        }



        #endregion

        #endregion
    }
}
