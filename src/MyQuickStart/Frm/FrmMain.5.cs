/*
 * Implements the main window's handlers for the quick-start list's context menu, mouse
 * drag-reordering, power commands, the settings window, the one-second timer and startup reads of
 * INI settings. Most list actions take the first selected ListView row, expand environment
 * variables in its path column and resolve .lnk targets through Share.IsLinkToPath before acting.
 * The shared BoDeactivate flag is held false around message boxes and external windows, either
 * directly or for a fixed time through BoDeactivateSleep. Changes to the list order are written
 * back as one ^- and |-delimited record by UpDateQuickStartData. A single timer tick drives the
 * half-hour chime, the daily shutdown check and the CPU and memory gauges, which read fields set
 * by PowerOffEveryDayInitialize and Windows7ProgressBarSet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ColorBar;
using MSjogren.Samples.ShellLink;
using MyQuickStart;
using MyQuickStart.Class;
using WIniFiles = MyQuickStart.Class.Share.WIniFiles;
using WriteData = MyQuickStart.Class.Share.WriteData;
using MyQuickStart.Properties;
using RegisteredHotkey;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public partial class FrmMain : Form
    {
        #region 右键菜单事件

        #region 显示模式菜单

        /// <summary>
        /// 列表显示模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 列表显示模式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //把显示模式写入配置文件
            WIniFiles.WriteString("QuickStartSet", "ProgramListMode", "Details");

            //设置为列表显示模式
            lvwQuickStart.View = View.Details;
        }

        /// <summary>
        /// 大图标显示模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 大图标模式ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //把显示模式写入配置文件
            WIniFiles.WriteString("QuickStartSet", "ProgramListMode", "LargeIcon");

            //设置为大图标模式
            lvwQuickStart.View = View.LargeIcon;
        }
        #endregion

        #region 列表处理
        /// <summary>
        /// 清空程序列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 清空程序列表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // BoDeactivate is cleared before the modal MessageBox and set back afterwards, so the
            // flag is true again once the user answers, whichever button was pressed.
            BoDeactivate = false;
            DialogResult result = MessageBox.Show("此操作将会清空现有的程序列表记录，是否需要继续执行？", "清空程序列表", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                // Clearing only the ListView would leave the stored QuickStart record in place;
                // the write below empties that record as well.
                lvwQuickStart.Items.Clear();
                // An empty record string clears the saved list.
                WriteData.WriteString("Data", "QuickStart", "", true);
            }
            BoDeactivate = true;
        }

        /// <summary>
        /// 重新加载系统程序列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 重新加载系统程序列表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BoDeactivate = false;
            DialogResult result = MessageBox.Show("此操作将会清空现有的程序列表记录，是否需要继续执行？", "重新加载系统程序列表", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            // Uses the same confirmation as clearing, but after emptying both the view and the
            // stored record, ReadQuickStartData runs against the now-empty record to fill the list
            // again.
            if (result == DialogResult.Yes)
            {
                //清空程序列表
                lvwQuickStart.Items.Clear();

                //清空ini记录
                WriteData.WriteString("Data", "QuickStart", "", true);

                //重新加载系统程序列表
                ReadQuickStartData();
            }
            BoDeactivate = true;
        }
        #endregion

        #region 缩略菜单

        /// <summary>
        /// 在任务栏上缩略菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 固定到任务栏ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only the first selected item is used, and with no selection nothing happens.
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return;
            }
            var items = lvwQuickStart.SelectedItems[0].SubItems;
            if (items == null) return;

            // SubItems[1] is the program path; environment variables such as %ProgramFiles% are
            // expanded before its extension is checked.
            var targetFilename = Environment.ExpandEnvironmentVariables(items[1].Text);
            string linkExtension = Path.GetExtension(targetFilename);
            string aumid;
            // path is assigned before the Task is created and is captured by the lambda; for a
            // .lnk it is the shortcut's target when isLink is true, and otherwise the .lnk path
            // itself.
            var path = (String)null;
            try
            {
                //获取路径
                if (string.Equals(linkExtension, ".lnk", StringComparison.OrdinalIgnoreCase))
                {
                    bool isLink;
                    var shellShortcut = Share.IsLinkToPath(targetFilename, out isLink);
                    path = isLink ? shellShortcut.Path : targetFilename;
                }
                else
                    path = targetFilename;

                //缩略菜单
                var t = new Task(() =>
                {
                    //获取Aumid
                    aumid = TaskbarLib.GetApplicationAppId(path);
                    TaskbarLib.AddRecentItemsToTaskbarCustomDestinationList(aumid);
                });
                // The application ID lookup and the taskbar destination-list update run on a
                // background task, and the handler returns right after Start; the catch below
                // covers only the work done before Start, not exceptions thrown inside the task
                // body.
                t.Start();
            }
            catch (Exception ex)
            {
                // Errors from extension or shortcut resolution are shown while BoDeactivate is
                // held false.
                BoDeactivate = false;
                MessageBox.Show(ex.Message);
                BoDeactivate = true;
            }
        }
        #endregion

        #region 文件处理

        /// <summary>
        /// 打开快捷程序所在目录并定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 打开文件位置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //必须加入这个处理，激活鼠标进入主界面
            //这样二次选择右键菜单的时候才能正确响应
            BoDeactivate = false;
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return;
            }

            var items = lvwQuickStart.SelectedItems[0].SubItems;
            if (items == null) return;
            var targetFilename = Environment.ExpandEnvironmentVariables(items[1].Text);
            string linkExtension = Path.GetExtension(targetFilename);
            try
            {
                // Explorer is started with /select,<path>, which opens the containing folder with
                // the file highlighted; for a .lnk, isLink decides whether the shortcut's target
                // or the .lnk itself is selected.
                if (string.Equals(linkExtension, ".lnk", StringComparison.OrdinalIgnoreCase))
                {
                    bool isLink;
                    var shellShortcut = Share.IsLinkToPath(targetFilename, out isLink);
                    if (isLink)
                    {
                        Process.Start("Explorer.exe", "/select," + shellShortcut.Path);
                        // BoDeactivateSleep keeps BoDeactivate false for one second on a
                        // background task, giving Explorer time to come forward before the flag
                        // returns to true.
                        BoDeactivateSleep(1000);
                    }
                    else
                    {
                        Process.Start("Explorer.exe", "/select," + targetFilename);
                        BoDeactivateSleep(1000);
                    }
                }
                else
                {
                    Process.Start("Explorer.exe", "/select," + targetFilename);
                    BoDeactivateSleep(1000);
                }
            }
            catch (Exception ex)
            {
                // On failure the message box appears while BoDeactivate is still false, and the
                // flag is then restored directly.
                MessageBox.Show(ex.Message);
                BoDeactivate = true;
            }
        }

        /// <summary>
        /// 打开快捷方式的文件属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 属性ToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return;
            }
            // Unlike 打开文件位置, the flag is cleared only after the selection check has passed.
            BoDeactivate = false;
            var items = lvwQuickStart.SelectedItems[0].SubItems;
            if (items == null) return;
            var targetFilename = Environment.ExpandEnvironmentVariables(items[1].Text);
            //激活程序以便于下层的属性页面能获取焦点
            WindowState = FormWindowState.Normal;
            string linkExtension = Path.GetExtension(targetFilename);
            try
            {
                if (string.Equals(linkExtension, ".lnk", StringComparison.OrdinalIgnoreCase))
                {
                    bool isLink;
                    var shellShortcut = Share.IsLinkToPath(targetFilename, out isLink);
                    if (isLink)
                    {
                        // ShowFilePropertiesClass.ShowFileProperties receives the resolved target
                        // for a shortcut, or the listed path otherwise; the one-second
                        // BoDeactivateSleep lets the properties window take focus.
                        ShowFilePropertiesClass.ShowFileProperties(shellShortcut.Path);
                        BoDeactivateSleep(1000);
                    }
                    else
                    {
                        ShowFilePropertiesClass.ShowFileProperties(targetFilename);
                        BoDeactivateSleep(1000);
                    }
                }
                else
                {
                    ShowFilePropertiesClass.ShowFileProperties(targetFilename);
                    BoDeactivateSleep(1000);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                BoDeactivate = true;
            }

        }
        #endregion

        #region 保存程序列表记录
        /// <summary>
        /// Serialises every ListView row, in display order, into one record and overwrites the
        /// stored QuickStart entry with it. Each row becomes name^path^directory|. Example: rows
        /// (Notepad, C:\Windows\notepad.exe) and (Tool, C:\t.exe, D:\) give
        /// Notepad^C:\Windows\notepad.exe^|Tool^C:\t.exe^D:\|. With no rows, the loop adds nothing
        /// and the record written is empty, matching 清空程序列表.
        /// </summary>
        private void UpDateQuickStartData()
        {
            var record = "";
            for (int i = 0; i < lvwQuickStart.Items.Count; i++)
            {
                #region 重新记录

                //根据快捷方式个数来查找相应的快捷方式目录的值
                var items = lvwQuickStart.Items[i].SubItems;
                if (items == null) continue;
                // Rows with only two sub-items still get a trailing ^, so every entry has three
                // ^-separated fields before its |.
                if (items.Count > 2)
                    record += items[0].Text + "^" + items[1].Text + "^" + items[2].Text + "|";
                else
                    record += items[0].Text + "^" + items[1].Text + "^" + "|";
                #endregion
            }

            WriteData.WriteString("Data", "QuickStart", record, true);
        }
        #endregion
        #endregion

        #region 快速拖动程序处理
        //是否拖动项
        private bool lvwItemDra;
        //被拖动的项
        private ListViewItem lvwDragItem;
        /// <summary>
        /// 快速启动程序列表框选择改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwQuickStart_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The context menu is attached only once a selection exists; nothing here detaches it
            // again.
            if (lvwQuickStart.SelectedItems.Count > 0)
                lvwQuickStart.ContextMenuStrip = cmsQuickStart;
        }
        /// <summary>
        /// 快速启动程序列表框鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwQuickStart_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            BoDeactivate = false;
            // Double-click launches the selected program through QuickStartProStart with
            // BoDeactivate held false, then minimises whether or not the launch succeeded and
            // calls OnDeactivate(null) directly.
            QuickStartProStart();
            BoDeactivate = true;
            WindowState = FormWindowState.Minimized;
            OnDeactivate(null);
        }
        /// <summary>
        /// 快速启动程序列表框鼠标单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwQuickStart_MouseClick(object sender, MouseEventArgs e)
        {
            // Right-clicks, and every click while lvwQuickStartMouseClick is false, are ignored;
            // otherwise OnDeactivate(null) is invoked as if the window had lost focus.
            if ((e.Button == MouseButtons.Right || !lvwQuickStartMouseClick)) return;
            OnDeactivate(null);
        }
        /// <summary>
        /// 快速启动程序列表框鼠标移动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwQuickStart_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// 快速启动程序列表框鼠标释放事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwQuickStart_MouseUp(object sender, MouseEventArgs e)
        {
            // lvwItemDra separates a release that ends a drag, set in lvwQuickStart_ItemDrag, from
            // an ordinary click; it is reset to false at the end of every release.
            if (!lvwItemDra)
            {
                // This is true only for a non-right button while lvwQuickStartMouseClick is true,
                // the same test that lvwQuickStart_MouseClick negates, so in single-click mode a
                // release launches the program.
                if ((e.Button == MouseButtons.Right || !lvwQuickStartMouseClick) == false)//判断是否为右键
                {
                    BoDeactivate = false;
                    bool quickStartProStart = QuickStartProStart();
                    BoDeactivate = true;
                    if (quickStartProStart) //当快速启动程序成功的情况下才隐藏到托盘
                    {
                        WindowState = FormWindowState.Minimized;
                    }
                }
            }
            else
            {
                // The dragged item takes the place of the item under the pointer.
                ListViewItem target = lvwQuickStart.GetItemAt(e.X, e.Y);
                // Dropping on empty space or on the dragged item itself leaves the order
                // unchanged, but the list is still saved and reloaded. Example with A,B,C,D and A
                // dropped on C: index is 2, removal gives B,C,D, and insertion at 2 gives B,C,A,D.
                // Dropping D on B gives A,D,B,C.
                if (target != null && target != lvwDragItem)
                {
                    int index = target.Index;
                    lvwQuickStart.Items.Remove(lvwDragItem);
                    lvwQuickStart.Items.Insert(index, lvwDragItem);
                }
                // The new order is persisted before ProgramListModeInitialization is called.
                UpDateQuickStartData();
                //重新加载程序列表
                ProgramListModeInitialization();
            }
            //记录状态设置成没有拖动项
            lvwItemDra = false;
        }
        //事件发生在列表控件中，某个快捷程序开始被拉动的处理过程。
        private void lvwQuickStart_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only the item passed with the drag event is remembered; the move itself happens on
            // mouse release.
            lvwItemDra = true;
            lvwDragItem = (ListViewItem)e.Item;
        }
        #endregion
        /// <summary>
        /// 以管理员身份运行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 以管理员身份运行ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (lvwQuickStart.SelectedItems.Count <= 0)
            {
                return;
            }
            var items = lvwQuickStart.SelectedItems[0].SubItems;
            if (items == null) return;
            // When the third column holds text, that column, expanded, is the file that runs and
            // the second column is passed as its argument string; otherwise the second column runs
            // with no arguments.
            if (items.Count > 2 && items[2].Text != string.Empty)
            {
                try
                {
                    string workingdirectory = Environment.ExpandEnvironmentVariables(items[2].Text);
                    string fileName = Environment.ExpandEnvironmentVariables(items[1].Text);

                    // If that file exists, Share.RunAsAdministrator starts it; otherwise
                    // Process.Start is given the same two values. The window is minimised after
                    // either call.
                    if (File.Exists(workingdirectory))
                    {
                        Share.RunAsAdministrator(workingdirectory, fileName);
                        WindowState = FormWindowState.Minimized;
                    }
                    else
                    {
                        Process.Start(workingdirectory, fileName);
                        WindowState = FormWindowState.Minimized;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are reported with BoDeactivate held false during the message box,
                    // and the window is minimised afterwards, just as on success.
                    BoDeactivate = false;
                    MessageBox.Show(ex.Message);
                    BoDeactivate = true;
                    WindowState = FormWindowState.Minimized;
                }
            }
            else
            {
                try
                {
                    string fileName = Environment.ExpandEnvironmentVariables(items[1].Text);

                    if (File.Exists(fileName))
                    {
                        Share.RunAsAdministrator(fileName, "");
                        WindowState = FormWindowState.Minimized;
                    }
                    else
                    {
                        Process.Start(fileName);
                        WindowState = FormWindowState.Minimized;
                    }
                }
                catch (Exception ex)
                {
                    BoDeactivate = false;
                    MessageBox.Show(ex.Message);
                    BoDeactivate = true;
                    WindowState = FormWindowState.Minimized;
                }
            }
        }
        #region 关机菜单
        private void btnShutDown_Click(object sender, EventArgs e)
        {
            // Returns without doing anything while cmsShutDown is showing.
            if (cmsShutDown.Visible)
            { return; }
            BoDeactivate = false;
            // Shell.Application is created from its COM ProgID by late binding, and its
            // ShutdownWindows method opens the Windows shut-down dialog; BoDeactivate then stays
            // false for two seconds.
            Type shell = Type.GetTypeFromProgID("Shell.Application");
            object instance = Activator.CreateInstance(shell);
            shell.InvokeMember("ShutdownWindows", BindingFlags.InvokeMethod, null, instance, null);
            BoDeactivateSleep(2000);
        }

        /// <summary>
        /// Holds BoDeactivate false for sleepTime milliseconds on a thread-pool task and then sets
        /// it true, without blocking the UI thread. Overlapping calls are not merged. Example:
        /// calls at 0 ms and 500 ms, each with 1000, leave the flag false until the first task sets
        /// it true at 1000 ms, and the second task sets it true again at 1500 ms.
        /// </summary>
        private void BoDeactivateSleep(int sleepTime)
        {
            var task = new Task(() =>
            {
                BoDeactivate = false;
                System.Threading.Thread.Sleep(sleepTime);
                BoDeactivate = true;
            });
            task.Start();
        }

        /// <summary>
        /// 关机(Hybrid)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 关机HybridToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // -s shuts down, -t 00 removes the delay and -hybrid makes it a hybrid shutdown;
            // Environment.Exit(0) ends this process as soon as RunCmd returns.
            cmd.RunCmd("Shutdown -s -t 00 -hybrid", Application.StartupPath);
            Environment.Exit(0);//退出应用程序
        }

        /// <summary>
        /// 关机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 关机ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            cmd.RunCmd("Shutdown -s -t 00", Application.StartupPath);
            Environment.Exit(0);//退出应用程序
        }

        /// <summary>
        /// 重启
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 重启ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // -r restarts instead of shutting down, again with no delay, and the process exits
            // right after.
            cmd.RunCmd("Shutdown -r -t 00", Application.StartupPath);
            Environment.Exit(0);//退出应用程序
        }

        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 注销ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Unlike the shutdown and restart items, logging off does not call Environment.Exit.
            cmd.RunCmd("LogOff", Application.StartupPath);
        }

        /// <summary>
        /// 锁定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 锁定ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //指定要调用的程序名和命令行参数
            var process = new Process();
            // rundll32 calls the LockWorkStation export of user32.dll, which locks the session;
            // the started process is not waited on.
            process.StartInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
            process.StartInfo.FileName = "rundll32.exe";
            process.StartInfo.Arguments = "user32.dll,LockWorkStation";
            process.Start();
        }

        /// <summary>
        /// 休眠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 休眠ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SetSuspendState(state, force: true, disableWakeEvent: true) forces hibernation and
            // stops wake events from resuming the machine.
            Application.SetSuspendState(PowerState.Hibernate, true, true);
        }

        /// <summary>
        /// 待机
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 待机ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This is the same call with PowerState.Suspend, which puts the machine to sleep
            // instead of hibernating.
            Application.SetSuspendState(PowerState.Suspend, true, true);
        }

        /// <summary>
        /// 切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void 切换ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // tsdiscon disconnects the current session and leaves it running, so another user can
            // sign in.
            cmd.RunCmd("tsdiscon.exe", Application.StartupPath);
        }

        #endregion

        /// <summary>
        /// 关闭窗体
        /// </summary>
        /// <param name="bo">是否关闭窗体</param>
        private void CloseFrm(bool bo)
        {
            // closeFrm being true means no settings window is open; lblSet_Click sets it false
            // when opening one, and FrmSet receives this method as closeDelegate.
            closeFrm = bo;
        }

        #region 设置程序处理

        /// <summary>
        /// 打开设置窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lblSet_Click(object sender, EventArgs e)
        {
            //如果设置窗体没有被打开则新建一个
            if (closeFrm)
            {
                // Each delegate field is bound to a method of this form and handed to FrmSet, so
                // changes made there to hotkeys, font colour, list font, list mode, skin and
                // weather are applied through these callbacks.
                hotKeyDelegate = RegSystemVolumeHotkeys;
                closeDelegate = CloseFrm;
                skinForeColorDelegate = FontColorChange;
                programListFontChangeDelegate = ProgramListFontInitialization;
                programListModeDelegate = ProgramListModeInitialization;
                skinColorOrBackgroundDelegate = DrawImageInitialization;

                MyQuickStart.Class.Share.CrossDelegate p = GetWeather;
                frm = new FrmSet(closeDelegate, hotKeyDelegate);
                frm.WeatherDelegateSet = p;
                frm.skinForeColorDelegate_ = skinForeColorDelegate;
                frm.programListFontChangeDelegate_ = programListFontChangeDelegate;
                frm.programListModeDelegate_ = programListModeDelegate;
                frm.skinColorOrBackgroundDelegate_ = skinColorOrBackgroundDelegate;

                BoDeactivate = false;
                frm.ShowInTaskbar = false;
                frm.Show();
                // Marking the window as open after Show means the next click takes the else branch
                // and reuses frm instead of creating another one.
                closeFrm = false;
            }
            else//之前建立过设置窗体并且没有关闭则激活主窗口
            {
                // The existing window is restored if minimised, shown again if hidden, and given
                // focus.
                frm.WindowState = FormWindowState.Normal;
                BoDeactivate = false;
                frm.Show();
                frm.Activate();//获取焦点
            }
        }
        #endregion

        #region 方便报时

        /// <summary>
        /// 方便报时计时器初始化
        /// </summary>
        private void timePointTimerAttribute()
        {
            // The timer ticks once a second, and its handler drives the half-hour chime, the daily
            // shutdown check and the resource gauges. Calling this method twice would add a second
            // Tick handler and run all three twice per tick.
            timePointTimer.Enabled = true;//是否执行dateTimer_Tick对应的事件         
            timePointTimer.Interval = 1000;

            timePointTimer.Tick += timePointTimer_Tick;

        }
        /// <summary>
        /// 方便报时计时器运行过程
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timePointTimer_Tick(object sender, EventArgs e)
        {

            // now is a field that PowerOffEveryDay also compares, so it is refreshed before that
            // call.
            now = DateTime.Now;
            // This fires only on the tick whose clock reads exactly :00:00 or :30:00, for example
            // 14:30:00 but not 14:30:01.
            if ((now.Minute == 0 || now.Minute == 30) && now.Second == 0)
            {
                // When both TimePointTwo and TimePoint are true, two FrmPoinTimeShow windows open.
                if (TimePointTwo)
                {
                    var FrmPoinTimeShow = new FrmPoinTimeShow();
                    FrmPoinTimeShow.Show();
                }
                //方便报时
                if (TimePoint)
                {
                    var FrmPoinTimeShow = new FrmPoinTimeShow();
                    FrmPoinTimeShow.Show();
                }
            }

            //关机处理
            PowerOffEveryDay();

            //系统资源监控
            SystemResourcesMonitor();
        }
        #endregion

        #region 定时关机

        /// <summary>
        /// 每天不定时的关机处理
        /// </summary>
        private void PowerOffEveryDay()
        {
            // The fields loaded by PowerOffEveryDayInitialize gate this check: a disabled switch
            // or an empty stored time returns at once.
            if (PowerOffEveryDayStart == false) return;
            if (dtpPowerOffEveryDayValue == string.Empty)
                return;
            // The stored time is parsed on every tick with the invariant culture, so it must match
            // HH:mm:ss, for example 22:30:00, or ParseExact throws FormatException. Only the
            // time-of-day text is compared with now's, so the match holds for the single second
            // 22:30:00.
            var shutdown = DateTime.ParseExact(dtpPowerOffEveryDayValue, "HH:mm:ss", CultureInfo.InvariantCulture);
            if (string.Equals(now.ToLongTimeString(), shutdown.ToLongTimeString(), StringComparison.OrdinalIgnoreCase))
            {

                // One mode is acted on, checked in the order every day, working days, weekends;
                // FrmPowerOff is shown topmost with the stored powerOffType.
                if (string.Equals(radPowerOffEveryDayChk, "True", StringComparison.OrdinalIgnoreCase))
                {
                    var FrmPowerOff = new FrmPowerOff(powerOffType);
                    FrmPowerOff.TopMost = true;
                    FrmPowerOff.Show();
                }
                else if (string.Equals(radPowerOffWorkingDayChk, "True", StringComparison.OrdinalIgnoreCase))
                {

                    var n = DateTime.Now;
                    // DayOfWeek as an integer runs from 0 for Sunday to 6 for Saturday, so a
                    // Wednesday passes "3" to FrmPoinTimeShow.TimeSection together with the stored
                    // working-day bounds, and the result is treated as whether today is a working
                    // day.
                    var weekDays = Convert.ToInt32(n.DayOfWeek).ToString();
                    bool isWorkingDay = FrmPoinTimeShow.TimeSection(WorkingDayStart, WorkingDayEnd, weekDays);
                    if (!isWorkingDay) return;
                    var FrmPowerOff = new FrmPowerOff(powerOffType);
                    FrmPowerOff.TopMost = true;
                    FrmPowerOff.Show();
                }
                else if (string.Equals(radPowerOffWeekendChk, "True", StringComparison.OrdinalIgnoreCase))
                {
                    var n = DateTime.Now;
                    var weekDays = Convert.ToInt32(n.DayOfWeek).ToString();
                    bool isWorkingDay = FrmPoinTimeShow.TimeSection(WorkingDayStart, WorkingDayEnd, weekDays);
                    // Weekend mode takes the opposite branch of the same test: a day inside the
                    // working-day range skips the shutdown.
                    if (isWorkingDay) return;
                    var FrmPowerOff = new FrmPowerOff(powerOffType);
                    FrmPowerOff.TopMost = true;
                    FrmPowerOff.Show();
                }
            }
        }

        /// <summary>
        /// 每天关机处理初始化
        /// </summary>
        public static void PowerOffEveryDayInitialize()
        {
            // powerOffType is read whatever today is, so a panel started on a skipped day has it
            // when a later day qualifies; the day rule is applied again when the time comes.
            PowerOffEveryDayStart =
              string.Equals(WIniFiles.ReadString("PowerOffEveryDay", "chkPowerOffEveryDaySwitchChk", ""), "True", StringComparison.OrdinalIgnoreCase);
            // When the switch is off, the other static fields keep whatever they held before, and
            // PowerOffEveryDay returns on this same flag.
            if (!PowerOffEveryDayStart)
                return;
            dtpPowerOffEveryDayValue = WIniFiles.ReadString("PowerOffEveryDay", "dtpPowerOffEveryDayValue", "");
            if (dtpPowerOffEveryDayValue == string.Empty)
                return;
            // Parsing here makes a malformed stored time throw during initialisation, not only
            // later on a tick.
            var shutdown = DateTime.ParseExact(dtpPowerOffEveryDayValue, "HH:mm:ss", CultureInfo.InvariantCulture);


            radPowerOffEveryDayChk = WIniFiles.ReadString("PowerOffEveryDay", "radPowerOffEveryDayChk", "");
            radPowerOffWorkingDayChk = WIniFiles.ReadString("PowerOffEveryDay", "radPowerOffWorkingDayChk", "");
            radPowerOffWeekendChk = WIniFiles.ReadString("PowerOffEveryDay", "radPowerOffWeekendChk", "");
            powerOffType = WIniFiles.ReadString("PowerOffEveryDay", "PowerOffType", "");
            // Working-day bounds are read only for the working-day and weekend modes; every-day
            // mode leaves WorkingDayStart and WorkingDayEnd as they were.
            if (string.Equals(radPowerOffEveryDayChk, "True", StringComparison.OrdinalIgnoreCase))
            {
                powerOffType = WIniFiles.ReadString("PowerOffEveryDay", "PowerOffType", "");
            }
            else if (string.Equals(radPowerOffWorkingDayChk, "True", StringComparison.OrdinalIgnoreCase))
            {
                WorkingDayStart = WIniFiles.ReadString("PowerOffEveryDay", "WorkingDayStart", "");
                WorkingDayEnd = WIniFiles.ReadString("PowerOffEveryDay", "WorkingDayEnd", "");
                var n = DateTime.Now;
                var weekDays = Convert.ToInt32(n.DayOfWeek).ToString();
                bool isWorkingDay = FrmPoinTimeShow.TimeSection(WorkingDayStart, WorkingDayEnd, weekDays);
                if (!isWorkingDay) return;
                powerOffType = WIniFiles.ReadString("PowerOffEveryDay", "PowerOffType", "");

            }
            else if (string.Equals(radPowerOffWeekendChk, "True", StringComparison.OrdinalIgnoreCase))
            {
                WorkingDayStart = WIniFiles.ReadString("PowerOffEveryDay", "WorkingDayStart", "");
                WorkingDayEnd = WIniFiles.ReadString("PowerOffEveryDay", "WorkingDayEnd", "");
                var n = DateTime.Now;
                var weekDays = Convert.ToInt32(n.DayOfWeek).ToString();
                bool isWorkingDay = FrmPoinTimeShow.TimeSection(WorkingDayStart, WorkingDayEnd, weekDays);
                if (isWorkingDay) return;
                powerOffType = WIniFiles.ReadString("PowerOffEveryDay", "PowerOffType", "");
            }



        }
        #endregion

        /// <summary>
        /// 进度条初始化
        /// </summary>
        private void Windows7ProgressBarInitialization()
        {
            // Both taskbar progress bars are attached to this form and given a marquee speed of 50
            // before the INI flags that decide their use are loaded.
            windows7CpuUsageProgressBar.ContainerControl = this;
            windows7CpuUsageProgressBar.MarqueeAnimationSpeed = 50;

            windows7MemoryUsageProgressBar.ContainerControl = this;
            windows7MemoryUsageProgressBar.MarqueeAnimationSpeed = 50;

            Windows7ProgressBarSet();
        }

        /// <summary>
        /// 进度条设置
        /// </summary>
        private void Windows7ProgressBarSet()
        {
            //win7进度条绑定设置
            windows7ProgressBarShowInTaskbar = WIniFiles.ReadString("SystemRelated", "chkProgressTaskbar", "") == "True" ? true : false;
            // When the master switch is off, the CPU and memory flags are not re-read;
            // SystemResourcesMonitor tests the master flag first, so their old values have no
            // effect.
            if (!windows7ProgressBarShowInTaskbar) return;

            // CPU and memory come from two separate keys, so both bars can be enabled at the same
            // time.
            windows7CpuUsageProgressBarShowInTaskbar = WIniFiles.ReadString("SystemRelated", "radProgressTaskbarCPU", "") == "True" ? true : false;
            windows7MemoryUsageProgressBarShowInTaskbar = WIniFiles.ReadString("SystemRelated", "radProgressTaskbarMemory", "") == "True" ? true : false;
        }

        /// <summary>
        /// CPU和内存使用进度条初始化
        /// </summary>
        private void ColorBarInitialization()
        {
            ((UserControl)cBCpuUsage).BorderStyle = BorderStyle.None;
            ((UserControl)cBMemoryUsage).BorderStyle = BorderStyle.None;
            // One list instance is shared by both bars as their colour list, and the 0–100 range
            // matches the percentages that SystemResourcesMonitor assigns.
            var list = new List<Color>
            {
                Color.DodgerBlue, 
                Color.Red
            };
            cBCpuUsage.ColorList = list;
            ((Control)cBCpuUsage).BackColor = Color.White;
            cBCpuUsage.Minimum = 0;
            cBCpuUsage.Maximum = 100;
            cBCpuUsage.Value = 0;
            cBCpuUsage.Smoothness = 7;
            cBCpuUsage.Style = ColorBar.ColorBar.BarStyle.Block;
            cBCpuUsage.Orientation = ColorBar.ColorBar.enumOrientation.Horizontal;

            cBMemoryUsage.ColorList = list;
            ((Control)cBMemoryUsage).BackColor = Color.White;
            cBMemoryUsage.Minimum = 0;
            cBMemoryUsage.Maximum = 100;
            cBMemoryUsage.Value = 0;
            cBMemoryUsage.Smoothness = 7;
            cBMemoryUsage.Style = ColorBar.ColorBar.BarStyle.Block;
            cBMemoryUsage.Orientation = ColorBar.ColorBar.enumOrientation.Horizontal;
        }
        /// <summary>
        /// 系统资源监视
        /// </summary>
        private void SystemResourcesMonitor()
        {
            //CPU
            int Usage = (int)per.NextValue();
            // per.NextValue() is truncated to int, so 37.9 becomes 37; "{0:00}" pads the value to
            // two digits, so 5 shows as 05%.
            cBCpuUsage.Value = Usage;
            lblCpuUsage.Text = string.Format("{0:00}", Usage) + "%";
            if (windows7ProgressBarShowInTaskbar)
                if (windows7CpuUsageProgressBarShowInTaskbar)
                {
                    windows7CpuUsageProgressBar.ShowInTaskbar = true;
                    // Taskbar state bands are: below 50 NORMAL, 50–79 WARN, and 80 or above ERROR,
                    // so 65 gives WARN with Value 65. The bar is hidden when either the master
                    // flag or the CPU flag is off.
                    if (Usage < 50)
                    {
                        windows7CpuUsageProgressBar.State = TaskBarProgressBar.ProgressBarState.NORMAL;
                        windows7CpuUsageProgressBar.Value = Usage;
                    }
                    else if (Usage >= 50 && Usage < 80)
                    {
                        windows7CpuUsageProgressBar.State = TaskBarProgressBar.ProgressBarState.WARN;
                        windows7CpuUsageProgressBar.Value = Usage;
                    }
                    else
                    {
                        windows7CpuUsageProgressBar.State = TaskBarProgressBar.ProgressBarState.ERROR;
                        windows7CpuUsageProgressBar.Value = Usage;
                    }
                }
                else
                {
                    windows7CpuUsageProgressBar.ShowInTaskbar = false;
                }
            else
            {
                windows7CpuUsageProgressBar.ShowInTaskbar = false;
            }


            // Both values are in bytes; integer division by 1024 twice gives whole megabytes and
            // drops the remainder.
            var memory1 = info.AvailablePhysicalMemory;//byte
            var memory2 = info.TotalPhysicalMemory;//byte
            // physicalMemory1 holds the total and physicalMemory2 the available amount, both in MB
            // as text, despite the numbering of memory1 and memory2.
            string physicalMemory1 = (memory2 / 1024 / 1024).ToString();
            string physicalMemory2 = (memory1 / 1024 / 1024).ToString();
            // The used share is (total − available) / total, passed to Share.Round with two digits
            // and then scaled to a whole percent. Example: total 8192 MB and available 2048 MB
            // give 6144 used, 0.75, and 75%.
            double fSubtract = double.Parse(physicalMemory1) - double.Parse(physicalMemory2);
            double fSubtract1 = fSubtract / double.Parse(physicalMemory1);
            double fec = Share.Round(fSubtract1, 2);
            int fPercent = Convert.ToInt32(fec * 100);
            lblMemoryUsage.Text = string.Format("{0:00}", fPercent) + "%";
            cBMemoryUsage.Value = fPercent;
            if (windows7ProgressBarShowInTaskbar)
                if (windows7MemoryUsageProgressBarShowInTaskbar)
                {
                    windows7MemoryUsageProgressBar.ShowInTaskbar = true;
                    // These are the same bands as for CPU: 75% gives WARN and 85% gives ERROR.
                    if (fPercent < 50)
                    {
                        windows7MemoryUsageProgressBar.State = TaskBarProgressBar.ProgressBarState.NORMAL;
                        windows7MemoryUsageProgressBar.Value = fPercent;
                    }
                    else if (fPercent >= 50 && fPercent < 80)
                    {
                        windows7MemoryUsageProgressBar.State = TaskBarProgressBar.ProgressBarState.WARN;
                        windows7MemoryUsageProgressBar.Value = fPercent;
                    }
                    else
                    {
                        windows7MemoryUsageProgressBar.State = TaskBarProgressBar.ProgressBarState.ERROR;
                        windows7MemoryUsageProgressBar.Value = fPercent;
                    }
                }
                else
                {
                    windows7MemoryUsageProgressBar.ShowInTaskbar = false;
                }
            else
            {
                windows7MemoryUsageProgressBar.ShowInTaskbar = false;
            }
            // The label shows used and available memory in GB with two decimals on two lines; 6144
            // MB used and 2048 MB available print 已用：6.00GB and 可用：2.00GB.
            lblMemory.Text = string.Format("已用：{0}\r\n可用：{1}", string.Format("{0:0.00}", Share.Round(fSubtract / 1024, 2)) + "GB", string.Format("{0:0.00}", Share.Round(double.Parse(physicalMemory2) / 1024, 2)) + "GB");
        }

        #region 音量设置

        /// <summary>
        /// 屏幕锁定日志静音处理
        /// </summary>
        private void SreenLockLogMute()
        {
            // ScreenLockMute defaults to false when absent, and false disables ScreenLockLog.
            bool bo = WIniFiles.ReadBool("SystemRelated", "ScreenLockMute", false);
            if (bo)
            {
                //启用屏幕锁定静音处理
                ScreenLockLog.EnableScreenLockLog();
            }
            else
            {
                //禁用屏幕静音处理
                ScreenLockLog.DisableScreenLockLog();
            }
        }

        /// <summary>
        /// 是否显示桌面音量控制条
        /// </summary>
        private void ShowFrmSystemVolumeToDesktop()
        {
            // This compares against an exact, case-sensitive "True" rather than using ReadBool;
            // FrmSystemVolumeToDesktopShow records that the bands window was opened.
            if (WIniFiles.ReadString("SystemRelated", "chkShowFrmSystemVolumeToDesktop", "") == "True")
            {
                var frm = new FrmSystemVolumeToDesktopBands();
                frm.Show();
                FrmSystemVolumeToDesktopShow = true;
            }
        }

        /// <summary>
        /// 是否显示音量控制条
        /// </summary>
        private void SowFrmSystemVolumTaskBar()
        {
            // Topmost is applied by setting the static FrmSystemVolumeTaskBar.TopmostBo after
            // Show, and FrmSystemVolumTaskBarShow marks the window as opened.
            if (!WIniFiles.ReadBool("SystemRelated", "chkShowVolumeTaskBar", false)) return;
            var frm = new FrmSystemVolumeTaskBar();
            frm.Show();
            if (WIniFiles.ReadBool("SystemRelated", "chkTopmostVolumeTaskBar", false))
            {
                FrmSystemVolumeTaskBar.TopmostBo = true;
            }
            FrmSystemVolumTaskBarShow = true;
        }
        #endregion

        #region 热键

        protected override void WndProc(ref Message m)
        {
            try
            {
                // Default processing runs first, then every message is offered to
                // HotKey.ProcessHotKey; any exception from either call is swallowed, so WndProc
                // itself never throws.
                base.WndProc(ref m);

                HotKey.ProcessHotKey(m);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 遍历所有设置到记录表的热键并初始化
        /// </summary>
        private void RegAllSystemVolumeHotkeys()
        {
            // Each of the three volume hotkeys is registered independently when its INI value is
            // exactly "True"; a missing key reads as empty and skips registration.
            if (WIniFiles.ReadString("SystemRelated", "chkSystemeVolumeAddHotkey", "") == "True")
            {
                RegSystemVolumeAddHotkeys();
            }
            if (WIniFiles.ReadString("SystemRelated", "chkSystemeVolumeReduceHotkey", "") == "True")
            {
                RegSystemVolumeReduceHotkeys();
            }
            if (WIniFiles.ReadString("SystemRelated", "chkSystemMuteHotKeyHotkey", "") == "True")
            {
                RegSystemMuteHotkeys();
            }
        }

        #region Superrun功能
        /// <summary>
        /// Superrun初始化设置
        /// </summary>
        void SuperrunInitialization()
        {
            // The Superrun hotkey is registered only when chkSuperrunHotKey reads exactly "True".
            if (WIniFiles.ReadString("SystemRelated", "chkSuperrunHotKey", "") == "True")
            {
                RegSuperrunHotkeys();
            }
        }
        #endregion
        #endregion
    }
}
