/*
 * Part of the main launcher form that paints its background, tracks shortcut files and checks for
 * a newer version. Background drawing goes through AutoSkinColorOrBackground, which either builds
 * the image from a desktop capture and the system color, with SkinTimer redrawing when either
 * changes, or declines so DrawImageInitialization loads a picture file; both paths set Bit2, the
 * list's background and btnPixelColor. Shortcut discovery runs SearchApp on a worker thread, which
 * fills the shared AppShellLink and AppPath tables, caches them through WriteAppLinkToTxt and
 * starts folder watchers. Watcher events only queue paths under a lock; upataTime_Tick drains the
 * queue and WatcherAdd places each new shortcut in the list on the UI thread. GetAppTimer repeats
 * the scan, with JudgmentTime deciding from a stored timestamp whether the first tick rescans.
 */
namespace MyQuickStart.Frm
{
    using Common;
    using CrystalGlassButton;
    using Gui;
    using MSjogren.Samples.ShellLink;
    using MyQuickStart.Class;
    using static MyQuickStart.Class.Share;
    using PaintDesktop;
    using SplitButtonDemo;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Net;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using WeatherComHelper;

    public partial class FrmMain : Form
    {
        /// <summary>
        /// Builds the static background when automatic skinning is off or fails. The two settings
        /// are stored in fields first because AutoSkinColorOrBackground and SkinTimer_Tick read
        /// those fields rather than the settings file.
        /// </summary>
        private void DrawImageInitialization()
        {
            this._autoSkinColorChk = WIniFiles.ReadString("QuickStartSet", "AutoSkinColor", "");
            this._autoSkinBackgroundChk = WIniFiles.ReadString("QuickStartSet", "AutoSkinBackground", "");
            // A true result means the automatic path already drew everything; false covers both a
            // disabled option and a failure that was logged, and either falls back to a picture
            // file.
            if (!this.AutoSkinColorOrBackground())
            {
                string path = Application.StartupPath + @"\Background\default.jpg";
                string filename = Application.StartupPath + @"\Background\backGround";
                string str3 = "";
                // A custom file named backGround, with no extension, takes precedence; default.jpg
                // is used only when it is absent, and File.ReadAllBytes throws if neither exists.
                if (!File.Exists(filename))
                {
                    str3 = path;
                }
                else
                {
                    str3 = filename;
                }

                // The previous bitmaps are released before new ones replace them, since each call
                // allocates fresh images.
                if (this.Bit != null)
                {
                    this.Bit.Dispose();
                }
                if (this.Bit2 != null)
                {
                    this.Bit2.Dispose();
                }
                // Loading from the bytes in memory leaves the file itself unlocked, as a Bitmap
                // opened directly on a path holds the file for its lifetime.
                this.Bit = new Bitmap(new MemoryStream(File.ReadAllBytes(str3)));
                // Bit2 is created at the form's background size, then Image_FillRect is given Bit,
                // Bit2 and this.Mode to lay the picture onto it.
                this.Bit2 = new Bitmap(this.Bit, this.BackgrandWidth, this.BackgrandHeight);
                pictrueMode mode = new pictrueMode();
                mode.Image_FillRect(this.Bit, this.Bit2, this.Mode);
                Image = this.Bit2;
                this.Bit.Dispose();
                // The list's own background is the center of Bit2 less the list's offset on each
                // side; for example, a 600×500 background with the list at (10, 20) gives a
                // 580×460 image.
                Bitmap dest = new Bitmap(this.Bit2.Width - (this.lvwQuickStart.Location.X * 2), this.Bit2.Height - (this.lvwQuickStart.Location.Y * 2));
                mode.Image_FillRect(this.Bit2, dest, pictrueMode.FillMode.Center);
                // The old image is disposed only after the control holds the new one, so the list
                // never paints a disposed bitmap.
                Image oldBackground = this.lvwQuickStart.BackgroundImage;
                this.lvwQuickStart.BackgroundImage = dest;
                oldBackground?.Dispose();
                this.lvwQuickStart.BackgroundImageTiled = true;
                // Samples one pixel for the shutdown button's hover color; Bit2 must be at least
                // 251 by 431 pixels or GetPixel throws.
                this.btnPixelColor = this.Bit2.GetPixel(250, 430);
                base.Refresh();
                this.lvwQuickStart.Refresh();
            }
        }

        /// <summary>
        /// Decides between automatic skinning and a static picture, and draws the automatic one.
        /// Either setting counts only when it is the text True in any letter case; returns true
        /// only when drawing succeeded.
        /// </summary>
        public bool AutoSkinColorOrBackground()
        {
            bool flag = string.Equals(this._autoSkinColorChk, "True", StringComparison.OrdinalIgnoreCase);
            bool flag3 = string.Equals(this._autoSkinBackgroundChk, "True", StringComparison.OrdinalIgnoreCase);
            // The timer is switched on first and switched off again at the end when neither option
            // is set, so it runs only while some automatic option is active.
            this.SkinTimer.Enabled = true;
            if (flag || flag3)
            {
                // Checks once a second; removing the handler before adding it keeps a single
                // subscription however often this method is called.
                this.SkinTimer.Interval = 0x3e8;
                this.SkinTimer.Tick -= new EventHandler(this.SkinTimer_Tick);
                this.SkinTimer.Tick += new EventHandler(this.SkinTimer_Tick);
                // These file paths are read only in the picture branch below, when the background
                // option is off.
                string fileName = Application.StartupPath + @"\Background\default.jpg";
                string str2 = Application.StartupPath + @"\Background\backGround";
                string str3 = "";
                str3 = !File.Exists(str2) ? fileName : str2;
                try
                {
                    pictrueMode mode = new pictrueMode();
                    if (this.Bit != null)
                    {
                        this.Bit.Dispose();
                    }
                    if (this.Bit2 != null)
                    {
                        this.Bit2.Dispose();
                    }
                    // With the background option on, the form shows the part of the desktop it
                    // sits over: a BackgrandWidth by BackgrandHeight area at the working area's
                    // bottom-left corner. For example, a working area ending at 1040 with a height
                    // of 500 gives a top of 540.
                    if (flag3)
                    {
                        Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                        int left = workingArea.Left;
                        workingArea = Screen.PrimaryScreen.WorkingArea;
                        int top = workingArea.Bottom - this.BackgrandHeight;
                        using (Image myImage = PaintMyDesktop.Paint())
                        using (Image part = Class.Share.GetPartOfImage(myImage, this.BackgrandWidth, this.BackgrandHeight, left, top))
                            this.Bit2 = new Bitmap(part);
                    }
                    else
                    {
                        this.Bit = new Bitmap(new MemoryStream(File.ReadAllBytes(str3)));
                        this.Bit2 = new Bitmap(this.Bit, this.BackgrandWidth, this.BackgrandHeight);
                        mode.Image_FillRect(this.Bit, this.Bit2, this.Mode);
                    }
                    // The color option paints the whole of Bit2 with the current system color from
                    // RefreshColors, on top of whichever background was chosen above.
                    if (flag)
                    {
                        using (Brush brush = new SolidBrush(Class.Share.RefreshColors()))
                        using (Graphics graphics = Graphics.FromImage(this.Bit2))
                            graphics.FillRectangle(brush, 0, 0, this.Bit2.Width, this.Bit2.Height);
                    }
                    Image = this.Bit2;
                    Bitmap bitmap3 = new Bitmap(this.Bit2.Width - (this.lvwQuickStart.Location.X * 2), this.Bit2.Height - (this.lvwQuickStart.Location.Y * 2));
                    mode.Image_FillRect(this.Bit2, bitmap3, pictrueMode.FillMode.Center);
                    Image oldBackground = this.lvwQuickStart.BackgroundImage;
                    this.lvwQuickStart.BackgroundImage = bitmap3;
                    oldBackground?.Dispose();
                    this.lvwQuickStart.BackgroundImageTiled = true;
                    this.btnPixelColor = this.Bit2.GetPixel(250, 430);
                    base.Refresh();
                    this.lvwQuickStart.Refresh();
                    if (this.Bit != null)
                    {
                        this.Bit.Dispose();
                    }
                    return true;
                }
                catch (Exception exception)
                {
                    // Any failure in loading, capturing or drawing is logged to the Log folder and
                    // reported as false, so the caller draws the static background.
                    LogUtil.WriteError(exception, Application.StartupPath + @"\Log");
                    return false;
                }
            }
            this.SkinTimer.Enabled = false;
            return false;
        }

        /// <summary>
        /// Runs every second while auto-skinning is on. A change in system color takes precedence;
        /// the wallpaper is examined only on ticks where the color is unchanged.
        /// </summary>
        private void SkinTimer_Tick(object sender, EventArgs e)
        {
            bool flag = string.Equals(this._autoSkinColorChk, "True", StringComparison.OrdinalIgnoreCase);
            Color color = Class.Share.RefreshColors();
            if (color == this._oldSystemColor)
            {
                bool flag2 = string.Equals(this._autoSkinBackgroundChk, "True", StringComparison.OrdinalIgnoreCase);
                // The wallpaper copy under the user's themes folder is used only for its
                // modification time, as a cheap signal before capturing the desktop.
                string path = Environment.ExpandEnvironmentVariables(@"%Appdata%\Microsoft\Windows\Themes\TranscodedWallpaper");

                if (flag2 && File.Exists(path))
                {
                    FileInfo info = new FileInfo(path);
                    DateTime lastWriteTime = info.LastWriteTime;
                    // A new timestamp alone does not trigger a redraw: the desktop is captured and
                    // compared with the previous capture, and the form is redrawn only when
                    // IsSameImage reports a difference. Both branches store the time and keep the
                    // new capture so the next comparison uses it.
                    if (this._oldWallpaperPathTime != lastWriteTime)
                    {
                        Image image2 = PaintMyDesktop.Paint();
                        if (PaintMyDesktop.IsSameImage(this._oldImage, image2))
                        {
                            this._oldWallpaperPathTime = lastWriteTime;
                            this._oldImage?.Dispose();
                            this._oldImage = image2;
                        }
                        else
                        {
                            this.AutoSkinColorOrBackground();
                            this._oldWallpaperPathTime = lastWriteTime;
                            this._oldImage?.Dispose();
                            this._oldImage = image2;
                        }
                    }
                }
            }
            else
            {
                // A color change redraws only when the color option is on, but the new color is
                // recorded in both cases so the same change is not handled twice.
                if (flag)
                {
                    this.AutoSkinColorOrBackground();
                }
                this._oldSystemColor = color;
            }
        }

        /// <summary>
        /// Static switch read by btnRun_Click to choose between Superru and the system Run dialog;
        /// backed by the static field ca, so all instances share it.
        /// </summary>
        public static bool UseSuperrun
        {
            get
            {
                return ca;
            }
            set
            {
                ca = value;
            }
        }

        /// <summary>
        /// Downloads a text page and returns its lines decoded as GB2312, with a ten-second
        /// timeout. Returns null on any error, after logging it, and an empty list when the
        /// response has no stream, so callers must check for both.
        /// </summary>
        private static ArrayList GetSource(string PageUrl)
        {
            ArrayList list = new ArrayList();
            try
            {
                WebRequest request = WebRequest.Create(PageUrl);
                request.Timeout = 0x2710;
                using WebResponse response = request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                Encoding encoding = Encoding.GetEncoding("GB2312");
                if (responseStream != null)
                {
                    using StreamReader reader = new StreamReader(responseStream, encoding);
                    string item = null;
                    while ((item = reader.ReadLine()) != null)
                    {
                        list.Add(item);
                    }
                    responseStream.Close();
                    reader.Close();
                }
                return list;
            }
            catch (Exception exception)
            {
                LogUtil.WriteError(exception, Application.StartupPath + @"\Log");
                return null;
            }
        }
        private void CheckVersionUpdate()
        {
            // Blocks for 30 seconds before the request, which would freeze the form if run on the
            // UI thread; the prompt itself is shown through Invoke.
            Thread.Sleep(0x7530);
            string baseurl = WIniFiles.ReadString("Update", "VersionUrl", "http://updates.example/config/Version.txt");
            ArrayList list = GetSource(baseurl);
            if (list != null && list.Count > 0)
            {
                Description = "";
                NewVersion = list[0].ToString().Trim();
                for (int i = 1; i < list.Count; i++)
                {
                    Description = Description + list[i] + Environment.NewLine;
                }
                // new Version(str) throws if the executable has no parsable file version; a remote
                // version that fails TryParse simply skips the prompt.
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Application.ExecutablePath);
                string str = versionInfo.FileVersion;
                // The versions are compared part by part, so 10.0 is newer than 9.9.9.9.
                if (Version.TryParse(NewVersion, out Version newVersion) && newVersion > new Version(str))
                {
                    // The delegate is created once and cached in cf for later checks.
                    if (cf == null)
                    {
                        cf = new CrossDelegate(this.VersionPopMessage);
                    }
                    this.Invoke(cf);
                }
            }
        }

        /// <summary>
        /// Opens the add-application window without blocking and hands it QuickStartAdd as its
        /// callback; the shared frmAddAppDelegate field is replaced on each click.
        /// </summary>
        private void lblQuickStartAdd_Click(object sender, EventArgs e)
        {
            BoDeactivate = false;
            FrmAddApp app = new FrmAddApp();
            this.frmAddAppDelegate = new FrmAddAppDelegate(this.QuickStartAdd);
            app.frmAddAppDelegate_ = this.frmAddAppDelegate;
            app.ShowInTaskbar = false;
            app.Show();
        }

        /// <summary>
        /// Same hand-off as the add label, so an application chosen in the all-applications window
        /// also reaches QuickStartAdd.
        /// </summary>
        private void btnAllApp_Click(object sender, EventArgs e)
        {
            FrmAllApp app = new FrmAllApp();
            this.frmAddAppDelegate = new FrmAddAppDelegate(this.QuickStartAdd);
            app.frmAddAppDelegate_ = this.frmAddAppDelegate;
            app.ShowInTaskbar = false;
            app.ShowIcon = true;
            app.Show();
        }

        /// <summary>
        /// Only the right button opens the context menu, placed at the click point relative to the
        /// button.
        /// </summary>
        private void btnMyComputer_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.cmsSystemproperties.Show(this.btnMyComputer, new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// Opens the System Properties applet, sysdm.cpl, with the system folder as working
        /// directory; unlike the buttons below, a start failure here is not caught.
        /// </summary>
        private void 属性ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Process process = new Process();
            process.StartInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
            process.StartInfo.FileName = "sysdm.cpl";
            process.StartInfo.Arguments = "";
            process.Start();
        }

        /// <summary>
        /// Each of these shortcut buttons starts a shell location and only prints a failure to the
        /// debug output, so the user sees nothing when it fails.
        /// </summary>
        private void btnMyComputer_Click(object sender, EventArgs e)
        {
            try
            {
                // The argument is a shell folder identifier that Explorer opens as a virtual
                // folder.
                Process.Start("explorer.exe", "::{20D04FE0-3AEA-1069-A2D8-08002B30309D}");
            }
            catch (Exception exception)
            {
                Debug.Print(exception.Message);
            }
        }

        private void btnMyDocuments_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            }
            catch (Exception exception)
            {
                Debug.Print(exception.Message);
            }
        }

        private void btnControlPanel_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start("control.exe");
            }
            catch (Exception exception)
            {
                Debug.Print(exception.Message);
            }
        }

        private void btnMyPictures_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
            }
            catch (Exception exception)
            {
                Debug.Print(exception.Message);
            }
        }
 
        /// <summary>
        /// Leaving restores transparency; MouseEnter sets the color sampled from the background, so
        /// the hover color follows the current skin.
        /// </summary>
        private void btnShutDown_MouseLeave(object sender, EventArgs e)
        {
            this.btnShutDown.BackColor = Color.Transparent;
        }

        private void btnShutDown_MouseEnter(object sender, EventArgs e)
        {
            byte alpha = this.btnPixelColor.A;
            byte red = this.btnPixelColor.R;
            byte green = this.btnPixelColor.G;
            byte blue = this.btnPixelColor.B;
            this.btnShutDown.BackColor = Color.FromArgb(alpha, red, green, blue);
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            if (UseSuperrun)
            {
                this.Superru();
            }
            else
            {
                // With UseSuperrun off, the system Run dialog is opened and the form is minimized.
                Class.Share.WindowsR();
                base.WindowState = FormWindowState.Minimized;
            }
        }

        /// <summary>
        /// The first tick comes after one minute; GetAppTimer_Tick then lengthens the interval. The
        /// handler is added on each call, so calling this twice would run every tick twice.
        /// </summary>
        private void GetAppTimerAttribute()
        {
            this.GetAppTimer.Interval = 0xea60;
            this.GetAppTimer.Enabled = true;
            this.GetAppTimer.Tick += new EventHandler(this.GetAppTimer_Tick);
        }

        /// <summary>
        /// The first tick rescans only if JudgmentTime reports three hours since the last scan;
        /// every later tick goes through StartGetApp. Afterwards the interval becomes 10,800,000
        /// ms, which is three hours.
        /// </summary>
        private void GetAppTimer_Tick(object sender, EventArgs e)
        {
            if (this.isrun)
            {
                this.quickStartInitialization = true;
                this.StartGetApp();
            }
            else if (this.JudgmentTime())
            {
                this.quickStartInitialization = true;
                this._newth = new Thread(new ThreadStart(this.SearchApp));
                this._newth.Start();
            }
            this.isrun = true;
            this.GetAppTimer.Interval = 0xa4cb80;
        }

        /// <summary>
        /// Watches a folder and its subfolders for newly created .lnk files; only the Created event
        /// is handled, so renames and deletions are ignored. Failures such as a missing path are
        /// logged.
        /// </summary>
        private void AllFileWatcherRun(string path)
        {
            try
            {
                FileSystemWatcher watcher = new FileSystemWatcher {
                    Path = path,
                    NotifyFilter = ((NotifyFilters.LastWrite | NotifyFilters.FileName) | NotifyFilters.DirectoryName) | NotifyFilters.LastAccess | NotifyFilters.CreationTime,
                    Filter = "*.lnk"
                };
                watcher.Created += new FileSystemEventHandler(this.OnCreated);
                watcher.EnableRaisingEvents = true;
                watcher.IncludeSubdirectories = true;
            }
            catch (Exception exception)
            {
                LogUtil.WriteError(exception, Application.StartupPath + @"\Log");
            }
        }

        /// <summary>
        /// Same as AllFileWatcherRun but for the top folder only, without subfolders; SearchApp
        /// uses it for Quick Launch.
        /// </summary>
        private void FileWatcherRun(string path)
        {
            try
            {
                FileSystemWatcher watcher = new FileSystemWatcher {
                    Path = path,
                    NotifyFilter = ((NotifyFilters.LastWrite | NotifyFilters.FileName) | NotifyFilters.DirectoryName) | NotifyFilters.LastAccess | NotifyFilters.CreationTime,
                    Filter = "*.lnk"
                };
                watcher.Created += new FileSystemEventHandler(this.OnCreated);
                watcher.EnableRaisingEvents = true;
            }
            catch (Exception exception)
            {
                LogUtil.WriteError(exception, Application.StartupPath + @"\Log");
            }
        }

        /// <summary>
        /// Queues a new shortcut for upataTime_Tick. Names are compared without extension, and
        /// since this method never removes names, a name already queued in this run is not queued
        /// again even after the tick has processed it.
        /// </summary>
        private void OnCreated(object source, FileSystemEventArgs e)
        {
            string fullPath = e.FullPath;
            string item = Path.GetFileNameWithoutExtension(fullPath);
            // Watchers call this on pool threads, so the queue is locked as the timer locks it.
            lock (this.updataList)
            {
                if (!this.updataListName.Contains(item))
                {
                    this.updataListName.Add(item);
                    this.updataList.Add(fullPath);
                }
            }
        }

        /// <summary>
        /// Every three seconds the tick drains the queue that OnCreated fills.
        /// </summary>
        private void UpdataTimeAttribute()
        {
            this.updataTime.Interval = 0xbb8;
            this.updataTime.Enabled = true;
            this.updataTime.Tick += new EventHandler(this.upataTime_Tick);
        }

        /// <summary>
        /// The queue is copied and cleared under the same lock OnCreated uses, so paths arriving
        /// during processing wait for the next tick instead of being lost.
        /// </summary>
        private void upataTime_Tick(object sender, EventArgs e)
        {
            string[] strArray;
            lock (this.updataList)
            {
                strArray = this.updataList.ToArray();
                this.updataList.Clear();
            }
            int count = strArray.Length;
            if (count > 0)
            {
                foreach (string str in strArray)
                {
                    this.WatcherAdd(str);
                }
                // After the items are added, StartMenuItem runs on a new thread, started once per
                // tick that had work rather than once per path.
                Thread thread = new Thread(new ThreadStart(this.StartMenuItem));
                thread.Start();
            }
        }

        /// <summary>
        /// Adds one newly created shortcut to the quick-start list and ranks it. Reads the stored
        /// QuickStart data first and does all list work on the UI thread through Invoke.
        /// </summary>
        private void WatcherAdd(string path)
        {
            string m1 = WriteData.ReadString("Data", "QuickStart", "", 0xc350, true);
            string name = Path.GetFileNameWithoutExtension(path);
            // Names containing any of these words are skipped; the match is a case-sensitive
            // substring test, so new also rejects a name such as Renew.
            string[] forbidName = { "卸载", "网站", "主页", "页面", "访问", "说明文档", "帮助支持", "在线帮助", "Uninstall", "Help", "Readme",
                                    "Narrator", "AppLocale", "Desktop", "皮肤下载", "Website", "检查更新", "检查", "更新", "帮助",
                                    "打字入门", "入门", "设定", "Option", "论坛", "官方", "License", "发送到", "扩展", "欢迎", "词库", 
                                    "new", "www", ".com", "手册", "向导", "设置", "支持", "意见", "反馈", "注册", "About", "Languages",            
                                    "控制台", "Windows Store Apps", "dfrgui", "iSCSI", "Launch Internet Explorer", "services",        
                                    "Settings", "Setting", "Windows App Cert Kit", "Windows Easy Transfer", "Windows Fax and Scan",
                                    "PowerShell", "Windows Performance Analyzer", "Windows Software Development Kit", "Windows Store",  
                                    "配置", "生成通知", "在线升级", "电影", "皮肤小盒子", "皮肤盒子", "日志查看器", "Update", "升级",
                                    "System Information", "System Configuration", "Sync Center", "Sidebar", "Remote Assistance",
                                    "On-Screen Keyboard", "More Games from Microsoft", "Minesweeper", "剪辑管理器", "测试管理器",
                                    "Memory Diagnostics Tool", "Mahjong", "Internet Checkers", "Internet Backgammon", "Hearts",
                                    "GameExplorer", "ODBC", "Silverlight", "Microsoft Web Platform Installer", "首页", "Character Map",
                                    "首选项", "使用说明", "版本历史", "Remove" };

            // A shortcut is also skipped when its name already appears anywhere in the stored
            // QuickStart text, or when the file is gone by the time the tick runs.
            if ((!forbidName.Any(ss => name.Contains(ss)) && !m1.Contains(name)) && File.Exists(path))
            {
                this.Invoke(new CrossDelegate(delegate
                {
                    // A name containing txt is not added as a shortcut; TakeGiftForGuests is
                    // called with the form instead.
                    if (name.Contains("txt"))
                    {
                        Class.Share.TakeGiftForGuests(this);
                    }
                    else
                    {
                        // When GetAttributes returns null, nothing is added, but
                        // quickStartInitialization is still cleared below.
                        QuickStartParam param = QuickSearchShellLink.GetAttributes(path);
                        if (param != null)
                        {
                            ListViewItem item = QuickSearchShellLink.ListViewAttribute(param);
                            this.lvwQuickStart.Items.Add(item);
                            Rectangle workingArea = Screen.PrimaryScreen.WorkingArea;
                            int width = workingArea.Width;
                            // Icons per row: the working width less 10, divided by the icon width,
                            // minus one; a 1920-pixel width with 48-pixel icons gives 1910 / 48 =
                            // 39, minus one, 38.
                            int num2 = ((width - 10) / this.lvwQuickStart.LargeImageList.ImageSize.Width) - 1;
                            // Later code reads the sub-items by position: index 3 holds the rank
                            // read by GetSubItemInt, and index 5 holds the text whose first 44
                            // characters are compared.
                            string str = item.ImageKey.ToString();
                            item.Text = param.QName;
                            item.SubItems.Add(param.QPath);
                            item.SubItems.Add(param.QArguments);
                            item.SubItems.Add(param.QOrders);
                            item.SubItems.Add(param.QOrdering);
                            item.SubItems.Add(path);
                            item.SubItems.Add(str);
                            item.SubItems.Add(param.QHistory);
                            item.SubItems.Add(param.QTime);
                            item.SubItems.Add(param.QResUseOpts);
                            // The new item's rank from sub-item 3 drives its placement and also
                            // sets VirtualListSize.
                            int subItemInt = QuickSearchShellLink.GetSubItemInt(item, 3);
                            this.lvwQuickStart.VirtualListSize = subItemInt;
                            // The loop reads items 0 through rank − 1 inclusive, so the list must
                            // already hold at least rank items or the indexer throws. num5 counts
                            // the items placed before the new one and becomes its insert position.
                            int num4 = subItemInt - 1;
                            if (num4 > 0)
                            {
                                int num5 = 0;
                                int num6 = 0;
                                int num7 = 0;
                                int num8 = num4;
                                int index = 0;
                                while (index <= num8)
                                {
                                    ListViewItem item2 = this.lvwQuickStart.Items[index];
                                    int subItemInt2 = QuickSearchShellLink.GetSubItemInt(item2, 3);
                                    // Any item whose rank differs, higher or lower, advances the
                                    // insert position by one; only ties can leave it in place.
                                    if (subItemInt > subItemInt2)
                                    {
                                        num5++;
                                        num7 = (num5 / num2) + 1;
                                    }
                                    else if (subItemInt == subItemInt2)
                                    {
                                        // On a tie, num6 counts ties and the rank is raised. The
                                        // second tie raises it only when both 44-character
                                        // prefixes match, by (ties − 1) + rank / 10 + 2; other
                                        // ties add (ties − 1) + rank / 3 for matching prefixes,
                                        // else (ties − 1) + rank / 10, in integer division. For
                                        // example, a first tie at rank 20 gives 22 with different
                                        // prefixes and 26 with matching ones. Both texts need at
                                        // least 44 characters or Substring throws.
                                        num6++;
                                        if (num6 == 2)
                                        {
                                            if (item.SubItems[5].Text.Substring(0, 0x2c) == item2.SubItems[5].Text.Substring(0, 0x2c))
                                            {
                                                subItemInt += ((num6 - 1) + (subItemInt / 10)) + 2;
                                                // When every earlier item advanced the position,
                                                // num5 still equals the index, so a tie moves it
                                                // past this item too; otherwise it stays.
                                                if (num5 == index)
                                                {
                                                    num5++;
                                                }
                                                else
                                                {
                                                    num7 = (num5 / num2) + 1;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (item.SubItems[5].Text.Substring(0, 0x2c) == item2.SubItems[5].Text.Substring(0, 0x2c))
                                            {
                                                subItemInt += (num6 - 1) + (subItemInt / 3);
                                                if (num5 == index)
                                                {
                                                    num5++;
                                                }
                                                else
                                                {
                                                    num7 = (num5 / num2) + 1;
                                                }
                                            }
                                            else
                                            {
                                                subItemInt += (num6 - 1) + (subItemInt / 10);
                                                if (num5 == index)
                                                {
                                                    num5++;
                                                }
                                                else
                                                {
                                                    num7 = (num5 / num2) + 1;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        num5++;
                                        num7 = (num5 / num2) + 1;
                                    }
                                    index++;
                                }
                                // The adjusted rank is stored back as invariant-culture text,
                                // which the decrement loop below parses.
                                item.SubItems[3].Text = subItemInt.ToString(CultureInfo.InvariantCulture);
                                // The item was added at the end above; it moves to its place.
                                this.lvwQuickStart.Items.Remove(item);
                                this.lvwQuickStart.Items.Insert(num5, item);
                                this.lvwQuickStart.EnsureVisible(num5);
                                // Every item after the new position has its rank lowered by one;
                                // int.Parse throws if any of those sub-items is not a plain
                                // integer.
                                for (int i = num5 + 1; i < this.lvwQuickStart.Items.Count; i++)
                                {
                                    ListViewItem item3 = this.lvwQuickStart.Items[i];
                                    item3.SubItems[3].Text = ((int.Parse(item3.SubItems[3].Text)) - 1).ToString(CultureInfo.InvariantCulture);
                                }
                            }
                            // Allows 23 pixels (0x17) per item, capped at the list's designed
                            // height of 414; for example, 10 items give 230.
                            int num11 = this.lvwQuickStart.Items.Count * 0x17;
                            this.lvwQuickStart.Height = (num11 > 414) ? 414 : num11;
                        }
                        // Cleared after each processed shortcut, including when GetAttributes
                        // found nothing.
                        this.quickStartInitialization = false;
                    }
                }));
            }
        }

        /// <summary>
        /// Loads shortcuts from the cache when the data file exists and its Initialization/Complete
        /// entry reads True, which WriteAppLinkToTxt writes after a full scan; otherwise starts a
        /// full SearchApp. Either way the work runs on a new thread stored in _newth.
        /// </summary>
        private void StartGetApp()
        {
            string path = Application.StartupPath + @"\Data.BrilaRix";
            if (File.Exists(path))
            {
                if (WriteData.ReadString("Initialization", "Complete", "") == "True")
                {
                    this._newth = new Thread(new ThreadStart(this.StartMenuItem));
                    this._newth.Start();
                    // A second thread runs AppTimerInitialzie alongside StartMenuItem, on the
                    // cached path only.
                    new Thread(this.AppTimerInitialzie).Start();
                }
                else
                {
                    this._newth = new Thread(new ThreadStart(this.SearchApp));
                    this._newth.Start();
                }
            }
            else
            {
                this._newth = new Thread(new ThreadStart(this.SearchApp));
                this._newth.Start();
            }
        }

        /// <summary>
        /// Full scan on a worker thread: clears the shared tables, walks the common and per-user
        /// Start Menus and Quick Launch, caches the result, starts watchers and loads history.
        /// OnLoadCompleted is posted to the UI thread with BeginInvoke, so this thread does not
        /// wait for it.
        /// </summary>
        private void SearchApp()
        {
            string str3 = Environment.ExpandEnvironmentVariables(@"%Appdata%\Microsoft\Internet Explorer\Quick Launch");
            StringBuilder lpszPath = new StringBuilder(260);
            // CSIDL 0x16 is the common Start Menu and 11 the current user's Start Menu; each
            // buffer holds a MAX_PATH of 260 characters.
            SHGetFolderPath(IntPtr.Zero, 0x16, IntPtr.Zero, 0, lpszPath);
            StringBuilder builder2 = new StringBuilder(260);
            SHGetFolderPath(IntPtr.Zero, 11, IntPtr.Zero, 0, builder2);
            Class.Share.AppShellLink.Clear();
            Class.Share.AppPath.Clear();
            this.GetShellLink(lpszPath.ToString());
            this.GetShellLink(builder2.ToString());
            // Later folders overwrite earlier entries with the same name in the shared tables, so
            // Quick Launch wins over the Start Menus on a clash.
            this.GetShellLink(str3);
            this.WriteAppLinkToTxt();
            // Quick Launch is watched at its top level only, the two Start Menus with all
            // subfolders.
            this.FileWatcherRun(str3);
            this.AllFileWatcherRun(builder2.ToString());
            this.AllFileWatcherRun(lpszPath.ToString());
            this.ReadHistory();
            this.BeginInvoke(new CrossDelegate(this.OnLoadCompleted));
        }

        /// <summary>
        /// Rebuilds AppHistory from text shaped like key^value|key^value|; a later duplicate key
        /// overwrites an earlier one. Each non-empty entry must hold both parts, as an entry with
        /// only a key makes strArray2[1] throw.
        /// </summary>
        private void ReadHistory()
        {
            Class.Share.AppHistory.Clear();
            string text = WriteData.ReadString("Data", "History", "", 0xc350, true);
            if (text != string.Empty)
            {
                char[] separator = new char[] { '|' };
                char[] chArray2 = new char[] { '^' };
                foreach (string str2 in text.Split(separator, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] strArray2 = str2.Split(chArray2, StringSplitOptions.RemoveEmptyEntries);
                    if (strArray2.Length != 0)
                    {
                        string key = strArray2[0];
                        string str4 = strArray2[1];
                        Class.Share.AppHistory[key] = str4;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds AppShellLink and AppPath from the key^value| records that WriteAppLinkToTxt
        /// stores. The '|' split keeps empty segments, such as the one after the trailing '|', but
        /// they yield no parts and are skipped; entries without a value throw as in ReadHistory.
        /// </summary>
        private void ReadShellLinkTxt()
        {
            Class.Share.AppShellLink.Clear();
            Class.Share.AppPath.Clear();
            string text = WriteData.ReadString("Data", "AppShellLink", "", 0x186a0, true);
            string input = WriteData.ReadString("Data", "AppPath", "", 0x186a0, true);
            char[] separator = new char[] { '|' };
            char[] chArray2 = new char[] { '^' };
            string[] strArray = text.Split(separator);
            string[] strArray2 = input.Split(separator);
            foreach (string str3 in strArray)
            {
                string[] strArray3 = str3.Split(chArray2, StringSplitOptions.RemoveEmptyEntries);
                if (strArray3.Length != 0)
                {
                    string key = strArray3[0];
                    string str5 = strArray3[1];
                    Class.Share.AppShellLink[key] = str5;
                }
            }
            foreach (string str6 in strArray2)
            {
                string[] strArray4 = str6.Split(chArray2, StringSplitOptions.RemoveEmptyEntries);
                if (strArray4.Length != 0)
                {
                    string key = strArray4[0];
                    string str8 = strArray4[1];
                    Class.Share.AppPath[key] = str8;
                }
            }
        }

        /// <summary>
        /// Returns true when no scan time is stored or the stored one is at least 10,800 seconds
        /// (three hours) away from now; for example, a scan at 09:00 checked at 11:00 gives 7,200
        /// and false. The stored text must match the yyyy-MM-dd-HH-mm-ss pattern WriteAppLinkToTxt
        /// writes, or ParseExact throws.
        /// </summary>
        private bool JudgmentTime()
        {
            string text = WIniFiles.ReadString("ShellLinkUpdateTime", "LastTime", "", 500);
            if (text == string.Empty)
            {
                return true;
            }
            DateTime t = DateTime.ParseExact(text, "yyyy-MM-dd-HH-mm-ss", CultureInfo.InvariantCulture);
            return this.DateDiffTotalSecond(t) >= 10800.0;
        }

        /// <summary>
        /// Returns end minus start in seconds as current-culture text, so 90 seconds gives 90; an
        /// end earlier than start throws instead of giving a negative value.
        /// </summary>
        public static string GetDifferenceOfTime(DateTime start, DateTime end)
        {
            if (start > end)
            {
                throw new Exception("时间无法计算差值！");
            }
            TimeSpan span = end - start;
            return span.TotalSeconds.ToString();
        }

        /// <summary>
        /// Duration makes the difference absolute, so a time three hours in the future counts the
        /// same as one three hours past.
        /// </summary>
        private double DateDiffTotalSecond(DateTime DateTime1)
        {
            return new TimeSpan(DateTime1.Ticks).Subtract(new TimeSpan(DateTime.Now.Ticks)).Duration().TotalSeconds;
        }

        /// <summary>
        /// Saves both shared tables as key^value| records, marks initialization complete for
        /// StartGetApp, stores the scan time in the format JudgmentTime parses, and records the
        /// value from GetMNum under System/HDID.
        /// </summary>
        private void WriteAppLinkToTxt()
        {
            ArrayList list = new ArrayList();
            ArrayList arrayList = new ArrayList();
            foreach (DictionaryEntry entry in Class.Share.AppShellLink)
            {
                string item = $"{entry.Key}^{entry.Value}" + "|";
                list.Add(item);
            }
            foreach (DictionaryEntry entry in Class.Share.AppPath)
            {
                string item = $"{entry.Key}^{entry.Value}" + "|";
                arrayList.Add(item);
            }
            string str2 = this.ArrayListToString(list);
            string str3 = this.ArrayListToString(arrayList);
  
            WriteData.WriteString("Initialization", "Complete", "True");
            WriteData.WriteBool("Encryption", "Encryption", true);
            WriteData.WriteString("Data", "AppShellLink", str2, true);
            WriteData.WriteString("Data", "AppPath", str3, true);
            DateTime now = DateTime.Now;
            string str4 = string.Format("{0:yyyy-MM-dd-HH-mm-ss}", now);
            WIniFiles.WriteString("ShellLinkUpdateTime", "LastTime", str4);
            string mNum = Class.Share.GetMNum();

            WIniFiles.WriteString("System", "HDID", mNum);
        }

        /// <summary>
        /// Concatenates each element's string form with no separator, since the records already end
        /// in '|'.
        /// </summary>
        private string ArrayListToString(ArrayList list)
        {
            StringBuilder builder = new StringBuilder("");
            foreach (object obj2 in list)
            {
                builder.Append(obj2);
            }
            return builder.ToString();
        }

        /// <summary>
        /// Walks a folder tree recursively. For each .lnk file, AppShellLink maps the shortcut name
        /// without extension to the .lnk path, and AppPath maps the target's file name to the
        /// target path when the target exists; on duplicate names the last one found wins.
        /// m_Shortcut is a shared field overwritten for every file.
        /// </summary>
        private void GetShellLink(string fromDir)
        {
            // A folder that does not exist, such as Quick Launch on newer systems, has nothing to walk.
            if (!Directory.Exists(fromDir)) return;
            DirectoryInfo info = new DirectoryInfo(fromDir);
            try
            {
                FileInfo[] files = info.GetFiles("*.lnk");
                foreach (FileInfo info2 in files)
                {
                    m_Shortcut = new ShellShortcut(info2.FullName);
                    string key = Path.GetFileNameWithoutExtension(info2.FullName);
                    if (key != null)
                    {
                        Class.Share.AppShellLink[key] = info2.FullName;
                        if (File.Exists(m_Shortcut.Path))
                        {
                            FileInfo info3 = new FileInfo(m_Shortcut.Path);
                            Class.Share.AppPath[info3.Name] = m_Shortcut.Path;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Debug.Print(exception.Message);
                LogUtil.WriteError(exception, Application.StartupPath + @"\Log");
            }
            // Listing subfolders is outside the try, so a failure here reaches the caller; each
            // nested call is caught so one unreadable subfolder does not stop its siblings.
            string[] directories = Directory.GetDirectories(fromDir);
            foreach (string str2 in directories)
            {
                try
                {
                    this.GetShellLink(str2);
                }
                catch (Exception exception2)
                {
                    Debug.Print(exception2.Message);
                }
            }
        }
    }
}
