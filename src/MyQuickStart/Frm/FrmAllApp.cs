/*
 * Lists every entry of the shared shortcut table in a list that can switch between four views,
 * filters it by keyword, and acts on the selected entry through a context menu, a double-click or
 * a run box. On load, a background task builds one list item and one DataTable row per entry and
 * passes both to the UI thread, while a second task feeds the entry names into the run box's
 * autocomplete. Typing in the filter box queries that table through its default view and fills a
 * second list that sits at the same position and size as the first. Selecting an item in either
 * list moves the shared context menu to that list and sets AllAppMenu, which every menu handler
 * reads to decide whose selection to use. The chosen view is saved to, and restored from, the
 * "AllApp" section of the INI file.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using IFileHelperGetIco;
using System.Threading.Tasks;

namespace MyQuickStart.Frm
{
    public partial class FrmAllApp : System.Windows.Forms.Form
    {

        /// <summary>
        /// Called by AddApp with the selected item's text and the string "Null"; it is public and
        /// never assigned here, so the caller must set it before the "add to list" menu item is
        /// used.
        /// </summary>
        public FrmMain.FrmAddAppDelegate frmAddAppDelegate_;
        /// <summary>
        /// Path column of lvwAllApp, kept as a field so radDetails_CheckedChanged can widen it to
        /// 600; it is created at width 225 in FrmAllApp_Load.
        /// </summary>
        private System.Windows.Forms.ColumnHeader 路径;
        /// <summary>
        /// Both fields refer to the shared Hashtable objects, not copies. AppShellLink keys become
        /// item text and its values are the paths; AppHistory keys fill cboRun.
        /// </summary>
        private Hashtable AppShellLink = Class.Share.AppShellLink;
        private Hashtable AppHistory = Class.Share.AppHistory;

        /// <summary>
        /// Supplies the system image list for both ListViews and the icon index for each path.
        /// </summary>
        IFileHelperGetIco.IFileHelper iFileHelper = new IFileHelperGetIco.IFileHelper();
        /// <summary>
        /// table gets Alias and FilePath rows from ListViewLoad, on the UI thread, and is queried
        /// by txtFilter_TextChanged.
        /// </summary>
        System.Data.DataTable table, runTable;
        /// <summary>
        /// True when lvwAllApp last gained a selection, false when lvwFilter did; it starts false.
        /// </summary>
        bool AllAppMenu;

        /// <summary>
        /// Restores the saved view, with "Icon" mapping to LargeIcon, and falls back to Details for
        /// an empty or unknown value. Checking a radio button raises its CheckedChanged handler,
        /// which writes the same value back to the INI file; for Details it also widens the path
        /// column to 600.
        /// </summary>
        private void ViewMode()
        {
            string SViewMode = Class.Share.WIniFiles.ReadString("AllApp", "lvwAllAppView", "");
            switch (SViewMode)
            {
                case "Tile":
                    lvwAllApp.View = View.Tile;
                    radTile.Checked = true;
                    break;
                case "Details":
                    lvwAllApp.View = View.Details;
                    radDetails.Checked = true;
                    break;
                case "Icon":
                    lvwAllApp.View = View.LargeIcon;
                    radIcon.Checked = true;
                    break;
                case "List":
                    lvwAllApp.View = View.List;
                    radList.Checked = true;
                    break;
                default:
                    lvwAllApp.View = View.Details;
                    radDetails.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// The window shows the icon of the running executable.
        /// </summary>
        public FrmAllApp()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        //构造监控表
        private void ListViewLoad()
        {
            // Builds the two-column table, then fills lvwAllApp from a background task so the form
            // can open before every entry is resolved.
            DataColumn column1, column2;
            DataRow row;

            //创建之数据表对象实例，该对象等效于一个内存中的数据库表
            table = new DataTable("MyDataTable");

            //构造列
            //主建
            column1 = new DataColumn("Alias");
            //为表格格添加列
            table.Columns.Add(column1);


            // FilePath holds either the value stored in AppShellLink or the path that IsLinkToPath
            // resolves from it, depending on the out flag below.
            column2 = new DataColumn("FilePath");
            table.Columns.Add(column2);
            //设置系统图标列表
            iFileHelper.ListViewSysImages(lvwAllApp);
            // Keys are copied and sorted, and the loop below walks them from last to first, so
            // items arrive in reverse order. For example, keys B, A, C sort to A, B, C and are
            // added as C, B, A.
            var AKeys = new ArrayList(AppShellLink.Keys);
            AKeys.Sort();
            // The list stays hidden while it fills; the last BeginInvoke in the task shows it
            // again.
            lvwAllApp.Visible = false;

            //解析Lnk文件
            Task task = new Task(delegate
            {
                // For each sorted key, the inner loop scans the whole hashtable for the matching
                // entry. The == test compares object references, which matches because the
                // ArrayList holds the same key objects.
                for (int i = AKeys.Count - 1; i >= 0; i--)
                {

                    foreach (DictionaryEntry entry in AppShellLink)
                    {
                        if (entry.Key == AKeys[i])
                        {

                            string key = entry.Key.ToString();
                            string value = entry.Value.ToString();
                            bool IsDirectory = false;
                            // When the out flag is true, the item uses the returned shortcut's
                            // Path for its icon, subitem and row. Otherwise it uses the stored
                            // value unchanged.
                            MSjogren.Samples.ShellLink.ShellShortcut ss = Class.Share.IsLinkToPath(value, out IsDirectory);
                            if (IsDirectory == true)
                            {
                                //创建ListViewItem变量，使用数据表的构造行函数构造该变量所携带的信息
                                ListViewItem item = new ListViewItem();
                                item.Text = key;
                                //计算兵取得Ico图标的索引
                                item.ImageIndex = iFileHelper.FileIconIndex(ss.Path);
                                item.ToolTipText = key;
                                item.SubItems.Add(ss.Path);
                                //回到界面线程添加
                                try
                                {
                                    // The item is built on the worker thread but may only be added
                                    // to the ListView on the UI thread. BeginInvoke throws if the
                                    // window handle is gone, for example when the form closes
                                    // during loading; the catch swallows that, and the loop goes
                                    // on.
                                    // The DataTable row is added there too, on the thread where
                                    // txtFilter_TextChanged reads the table. Filtering before
                                    // loading ends sees only the rows added so far.
                                    this.BeginInvoke(new Class.Share.CrossDelegate(delegate ()
                                    {
                                        lvwAllApp.Items.Add(item);
                                        // All callbacks share one captured row variable. This
                                        // works because BeginInvoke callbacks run one at a time on
                                        // the UI thread, so each one creates and adds its row
                                        // before the next starts.
                                        row = table.NewRow();
                                        row["Alias"] = key;
                                        row["FilePath"] = ss.Path;
                                        table.Rows.Add(row);
                                    }));
                                }
                                catch (Exception e)
                                {
                                    Debug.WriteLine(e.Message);
                                }
                            }
                            else
                            {
                                // Same as the branch above, but the icon, subitem and row all use
                                // the stored value directly.
                                ListViewItem item = new ListViewItem();
                                item.Text = key;
                                item.ImageIndex = iFileHelper.FileIconIndex(value);
                                item.ToolTipText = key;
                                item.SubItems.Add(value);
                                try
                                {
                                    this.BeginInvoke(new Class.Share.CrossDelegate(delegate ()
                                    {
                                        lvwAllApp.Items.Add(item);
                                        row = table.NewRow();
                                        row["Alias"] = key;
                                        row["FilePath"] = value;
                                        table.Rows.Add(row);
                                    }));
                                }
                                catch (Exception e)
                                {
                                    Debug.WriteLine(e.Message);
                                }
                            }
                        }
                    }

                }

                // This call is queued after every item callback, so the list becomes visible only
                // once all items have been added.
                this.BeginInvoke(new Class.Share.CrossDelegate(delegate ()
                {
                    //显示列表
                    lvwAllApp.Visible = true;
                }));
            });
            // Starting the task returns at once, so FrmAllApp_Load goes on to ViewMode while the
            // entries are still loading.
            task.Start();
        }

        #region Form1_Load 窗体加载

        //窗体加载
        private void FrmAllApp_Load(object sender, System.EventArgs e)
        {
            // History keys become both dropdown items and autocomplete suggestions; shortcut names
            // are added below as suggestions only.
            cboRun.AutoCompleteSource = AutoCompleteSource.CustomSource;
            cboRun.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            foreach (DictionaryEntry entry in AppHistory)
            {
                cboRun.Items.Add(entry.Key);//add your items
                cboRun.AutoCompleteCustomSource.Add(entry.Key.ToString());
            }
            //创建线程，把快捷方式名称添加到cboRun.AutoCompleteCustomSource
            Task AddAcut = new Task(delegate ()
            {
                // Each iteration's delegate captures its own entry and is posted to the UI thread,
                // because AutoCompleteCustomSource belongs to the control. Any exception from
                // BeginInvoke, for example once the form is closed, is ignored.
                foreach (DictionaryEntry entry in AppShellLink)
                {
                    Class.Share.CrossDelegate jEventInvoker = null;
                    try
                    {
                        if (jEventInvoker == null)
                            jEventInvoker = delegate ()
                            {
                                cboRun.AutoCompleteCustomSource.Add(entry.Key.ToString());
                            };
                        this.BeginInvoke(jEventInvoker);
                    }
                    catch (Exception) { }
                }
            });
            AddAcut.Start();

            // Created in code rather than the designer so radDetails_CheckedChanged can resize it
            // through the field.
            路径 = new ColumnHeader();
            路径.Text = "路径";
            路径.Width = 225;
            路径.TextAlign = HorizontalAlignment.Left;

            lvwAllApp.Columns.Add("程序", 220, System.Windows.Forms.HorizontalAlignment.Left);
            lvwAllApp.Columns.Add(路径);

            // The filter list always uses Details view with a 600-wide path column, and it stays
            // hidden until the filter box holds text.
            lvwFilter.View = View.Details;
            lvwFilter.Columns.Add("程序", 220, System.Windows.Forms.HorizontalAlignment.Left);
            lvwFilter.Columns.Add("路径", 600, System.Windows.Forms.HorizontalAlignment.Left);
            lvwFilter.Visible = false;
            // ListViewLoad runs first so the columns exist. ViewMode then picks the view, which
            // may fire a radio handler and rewrite the INI value.
            ListViewLoad();
            ViewMode();
        }
        #endregion

        #region radList_CheckedChanged
        /// <summary>
        /// Each radio handler also runs when its button is unchecked; the early return means only
        /// the newly checked button applies its view and saves it. Only Details changes the path
        /// column width, so switching away leaves it at 600.
        /// </summary>
        private void radTile_CheckedChanged(object sender, System.EventArgs e)
        {
            bool temp = radTile.Checked;
            if (temp == false)
            {
                return;
            }
            lvwAllApp.View = View.Tile;
            Class.Share.WIniFiles.WriteString("AllApp", "lvwAllAppView", "Tile");
        }

        private void radDetails_CheckedChanged(object sender, System.EventArgs e)
        {
            bool temp = radDetails.Checked;
            if (temp == false)
            {
                return;
            }
            lvwAllApp.View = View.Details;
            路径.Width = 600;
            Class.Share.WIniFiles.WriteString("AllApp", "lvwAllAppView", "Details");
        }

        private void radIcon_CheckedChanged(object sender, System.EventArgs e)
        {
            bool temp = radIcon.Checked;
            if (temp == false)
            {
                return;
            }
            lvwAllApp.View = View.LargeIcon;
            Class.Share.WIniFiles.WriteString("AllApp", "lvwAllAppView", "Icon");
        }

        private void radList_CheckedChanged(object sender, System.EventArgs e)
        {
            bool temp = radList.Checked;
            if (temp == false)
            {
                return;
            }
            lvwAllApp.View = View.List;
            Class.Share.WIniFiles.WriteString("AllApp", "lvwAllAppView", "List");
        }
        #endregion

        #region 文本框Change
        //转义筛选关键字
        private static string EscapeFilterValue(string value)
        {
            // Wraps the DataView LIKE wildcards * and %, and the bracket characters, in brackets
            // so they match literally, and doubles single quotes so the text cannot close the
            // string literal. Example: a*b's becomes a[*]b''s.
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                switch (c)
                {
                    case '*':
                    case '%':
                    case '[':
                    case ']':
                        sb.Append('[').Append(c).Append(']');
                        break;
                    case '\'':
                        sb.Append("''");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        //文本框Change事件
        private void txtFilter_TextChanged(object sender, System.EventArgs e)
        {
            //去掉两端空白
            string key = txtFilter.Text.Trim();
            // Empty or all-blank text only hides lvwFilter, which shows lvwAllApp again; the old
            // filter items remain in the hidden list.
            if (key == String.Empty)
            {
                lvwFilter.Visible = false;
            }
            else
            {
                // The image list is attached again on each change, before the items are rebuilt
                // from scratch.
                iFileHelper.ListViewSysImages(lvwFilter);
                lvwFilter.Items.Clear();

                string filterKey = EscapeFilterValue(key);
                DataView tempView;
                // The table's DefaultView is a single shared view, so each new RowFilter replaces
                // the previous one. Matching ignores case unless the table's CaseSensitive is
                // changed.
                tempView = table.DefaultView;
                // Example: the key note gives Alias LIKE '*note*'OR FilePath LIKE '*note*', which
                // matches the text anywhere in either column.
                tempView.RowFilter = "Alias LIKE '*" + filterKey + "*'OR FilePath LIKE '*" + filterKey + "*'";
                lvwFilter.Visible = true;

                // Each matching row becomes a new item, and its icon index is looked up again from
                // the path.
                for (int i = 0; i < tempView.Count; i++)
                {
                    string name = tempView[i]["Alias"].ToString();
                    string path = tempView[i]["FilePath"].ToString();
                    ListViewItem item = new ListViewItem();
                    item.Text = name;
                    item.ImageIndex = iFileHelper.FileIconIndex(path);
                    item.ToolTipText = name;
                    item.SubItems.Add(path);
                    lvwFilter.Items.Add(item);
                }
            }
        }
        #endregion

        #region 启动程序 Admin
        /// <summary>
        /// Acts on the first selected item only, and reads the path from subitem 1 after expanding
        /// environment variables, so %windir%\notepad.exe becomes a full path. A path that is
        /// neither an existing file nor an existing directory gets a warning and stops here.
        /// Elevated runs go through Class.Share.RunAsAdministrator with empty arguments, and any
        /// exception is shown in a message box.
        /// </summary>
        private void ProStart(ListView listView, bool Administrator)
        {
            if (listView.SelectedItems.Count <= 0)
            {
                return;
            }
            var Sub = listView.SelectedItems[0].SubItems;
            if (Sub != null)
            {
                try
                {
                    string FilePath = Environment.ExpandEnvironmentVariables(Sub[1].Text);
                    if (!File.Exists(FilePath) && !Directory.Exists(FilePath))
                    {
                        MessageBox.Show("文件不存在", "文件不存在", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (Administrator)
                    {
                        Class.Share.RunAsAdministrator(FilePath, "");
                    }
                    else
                    {
                        Process.Start(FilePath);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion

        #region 打开文件位置
        /// <summary>
        /// Runs Explorer with /select, followed by the expanded path, which opens the containing
        /// folder with the item highlighted. Unlike ProStart, this method does not check that the
        /// path exists.
        /// </summary>
        private void GetFileLocation(ListView listView)
        {
            if (listView.SelectedItems.Count <= 0)
            {
                return;
            }
            var Sub = listView.SelectedItems[0].SubItems;
            if (Sub == null)
            {
                return;
            }
            string FilePath = Environment.ExpandEnvironmentVariables(Sub[1].Text);
            string Extend = System.IO.Path.GetExtension(FilePath);
            try
            {
                Process.Start("Explorer.exe", "/select," + FilePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion

        #region 获取文件属性
        /// <summary>
        /// Expands the path in subitem 1 and opens the shell properties dialog for it; errors are
        /// shown in a message box.
        /// </summary>
        private void GetFileAttribute(ListView listView)
        {
            if (listView.SelectedItems.Count <= 0)
            {
                return;
            }
            var Sub = listView.SelectedItems[0].SubItems;
            if (Sub != null)
            {
                string FilePath = Environment.ExpandEnvironmentVariables(Sub[1].Text);
                try
                {
                    MyQuickStart.Class.ShowFilePropertiesClass.ShowFileProperties(FilePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion

        #region 添加应用
        /// <summary>
        /// Sub[0] is the item's own text, the alias key, not the path from subitem 1; that text and
        /// the literal "Null" go to frmAddAppDelegate_.
        /// </summary>
        private void AddApp(ListView listView)
        {
            if (listView.SelectedItems.Count <= 0)
            {
                return;
            }
            var Sub = listView.SelectedItems[0].SubItems;
            if (Sub != null)
            {
                string Path = Sub[0].Text;
                frmAddAppDelegate_(Path, "Null");
            }
        }
        #endregion

        #region listView 双击, 选择
        //选择listView项目
        private void lvwAllApp_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ProStart(lvwAllApp, false);
        }

        /// <summary>
        /// The menu moves to whichever list last gained a selection, and the other list loses it.
        /// Clearing a selection does not detach the menu, so AllAppMenu keeps its last value.
        /// </summary>
        private void lvwAllApp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvwAllApp.SelectedItems.Count > 0)
            {
                lvwAllApp.ContextMenuStrip = cmsAllApp;
                AllAppMenu = true;
                lvwFilter.ContextMenuStrip = null;
            }
        }
        #endregion

        #region ToolMenu
        /// <summary>
        /// Every menu handler below picks the list from AllAppMenu and passes it to a shared helper
        /// that uses that list's first selected item.
        /// </summary>
        private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AllAppMenu == true)
            {
                ProStart(lvwAllApp, false);
            }
            else
            {
                ProStart(lvwFilter, false);
            }
        }

        private void lvwFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvwFilter.SelectedItems.Count > 0)
            {
                lvwFilter.ContextMenuStrip = cmsAllApp;
                AllAppMenu = false;
                lvwAllApp.ContextMenuStrip = null;
            }
        }

        private void 以管理身份运行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AllAppMenu == true)
            {
                ProStart(lvwAllApp, true);
            }
            else
            {
                ProStart(lvwFilter, true);
            }
        }

        private void 打开文件位置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AllAppMenu == true)
            {
                GetFileLocation(lvwAllApp);
            }
            else
            {
                GetFileLocation(lvwFilter);
            }
        }

        private void 属性ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AllAppMenu == true)
            {
                GetFileAttribute(lvwAllApp);
            }
            else
            {
                GetFileAttribute(lvwFilter);
            }
        }

        private void 添加到常用列表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AllAppMenu == true)
            {
                AddApp(lvwAllApp);
            }
            else
            {
                AddApp(lvwFilter);
            }
        }
        #endregion

        #region listView 双击, 选择
        //选择listView项目
        private void lvwFilter_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ProStart(lvwFilter, false);
        }
        #endregion

        #region btnRun 执行

        /// <summary>
        /// btnRun is also the form's AcceptButton, so pressing Enter runs the text typed or chosen
        /// in cboRun. RunApp.OpenApp receives the combo box itself as well.
        /// </summary>
        private void btnRun_Click(object sender, System.EventArgs e)
        {
            Class.RunApp runApp = new Class.RunApp();
            runApp.OpenApp(cboRun.Text, cboRun);
        }
        #endregion

        #region 窗体被激活
        private void FrmAllApp_Activated(object sender, EventArgs e)
        {
        }
        #endregion
    }
}
