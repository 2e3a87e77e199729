/*
 * Drives a form that starts hidden, places itself at the position TaskbarLocationAndSize gives,
 * paints a user-chosen background image and hides itself again when it loses focus. The
 * constructor moves the old data files to their new names and rewrites the data store once. The
 * Load handler checks the machine id, starts the background tasks and threads, loads the weather
 * and positions the form. State shared across methods: the static Image (set by Skinchange, drawn
 * by OnPaint), the static BoDeactivate flag (checked by the Deactivate handler, cleared while the
 * file dialog is open) and the background size fields (kept in step by Resize).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Drawing.Imaging;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using CoreAudioApi;
using CrystalGlassButton;
using MyQuickStart.Class;
using static MyQuickStart.Class.Share;
using MyQuickStart.Frm;
using MSjogren.Samples.ShellLink;
using MyQuickStart.Properties;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using Gui;
using Cmd = RunCmd.Cmd;
using ColorBar;
using SplitButtonDemo;
using TaskBarProgressBar;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml.Linq;
using CNDate;
using Timer = System.Windows.Forms.Timer;
using WeatherComHelper;

namespace MyQuickStart.Frm
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// Windows shell call that writes the resolved special-folder path into the caller's
        /// StringBuilder, which needs room for a full path (MAX_PATH); the return value is an
        /// HRESULT, not a length.
        /// </summary>
        [DllImport("shfolder.dll", CharSet = CharSet.Unicode)]
        internal static extern int SHGetFolderPath(IntPtr hwndOwner, int nFolder, IntPtr hToken, int dwFlags,
            StringBuilder lpszPath);

        /// <summary>
        /// Last normal-state form size, taken in the constructor and on each normal resize; the
        /// Activated handler places the form from this stored size, not from Size at that moment.
        /// </summary>
        private static Size _size;

        /// <summary>
        /// 管理员图标
        /// </summary>
        public static Icon AdminiIcon;

        /// <summary>
        /// Result of IsMyComputer, taken once when the form loads.
        /// </summary>
        private bool _isMyComputer;

        /// <summary>
        /// 检查此电脑是否已经激活
        /// </summary>
        /// <returns></returns>
        private bool IsMyComputer()
        {
            var hdId = WIniFiles.ReadString("System", "HDID", "", 1000);
            var mNum = GetMNum();
            // Plain string equality: the stored HDID and the GetMNum value must match exactly,
            // letter case and whitespace included.
            var isMyComputer = hdId == mNum;
            return isMyComputer;
        }

        /// <summary>
        /// 记录整个程序的入口位置，变更时可对此程序自动修改启动路径
        /// </summary>
        private void WriteToReg()
        {
            // Opens HKLM\SOFTWARE\MyQuickStart for writing and creates it when it is missing;
            // writing under HKLM needs write access to that hive.
            var get = Registry.LocalMachine.OpenSubKey("SOFTWARE\\MyQuickStart", true);
            if (get == null)
            {
                get = Registry.LocalMachine.CreateSubKey("SOFTWARE\\MyQuickStart");
            }
            try
            {
                // Stores the running executable's full path, so the value follows the program each
                // time this runs; errors from setting or closing the key are swallowed.
                get.SetValue("LoadPath", Application.ExecutablePath);
                get.Close();
            }
            catch
            {
            }
        }

        #region 新的透明控制

        /// <summary>
        /// Only FrmMain_FormClosing reads this field: it aborts the thread if it is still alive.
        /// </summary>
        private Thread OpacityThread;

        #endregion

        /// <summary>
        /// Fore color last applied by FontColorInitialization or FontColorChange.
        /// </summary>
        private Color _thisFontColor;

        /// <summary>
        /// Forwards to the base property. The constructor sets it to Transparent, which the base
        /// setter accepts only because SetStyle has already turned on SupportsTransparentBackColor.
        /// </summary>
        public sealed override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        #region 设置整个程序的基本皮肤形式

        public SkinForeColorDelegate skinForeColorDelegate;

        public ProgramListFontChangeDelegate programListFontChangeDelegate;

        public ProgramListModeDelegate programListModeDelegate;

        #region 变量

        //记录按钮上，要取图片颜色的点
        private Color btnPixelColor;

        #endregion

        #region 皮肤刷新时间

        /// <summary>
        ///     使用时间器刷新皮肤
        /// </summary>
        private readonly Timer SkinTimer = new Timer();

        #endregion

        #region 初始化

        /// <summary>
        ///     系统登入或第一次使用程序时，判断整个程序的界面皮肤形式
        /// </summary>
        private void SkinSet()
        {
            // Maps the SkinType setting to a fill mode; the keys "Titel" and "Struk" must match
            // the stored text exactly. Any other value, empty included, leaves Mode unchanged.
            // DefaultInitialization writes "Struk" when the key is missing, which gives
            // FillMode.Struk here.
            var value = WIniFiles.ReadString("QuickStartSet", "SkinType", "", 500);
            switch (value)
            {
                case "Titel":
                    Mode = pictrueMode.FillMode.Title;
                    break;
                case "Center":
                    Mode = pictrueMode.FillMode.Center;
                    break;
                case "Struk":
                    Mode = pictrueMode.FillMode.Struk;
                    break;
                case "Zoom":
                    Mode = pictrueMode.FillMode.Zoom;
                    break;
            }
        }

        #endregion 初始化

        #region 用户刷新皮肤

        public SkinColorOrBackgroundDelegate skinColorOrBackgroundDelegate;

        /// <summary>
        ///     记录颜色更换的历史，用于取色
        /// </summary>
        private string _autoSkinColorChk;

        /// <summary>
        ///     记录图片更换的历史，用于取图片
        /// </summary>
        private string _autoSkinBackgroundChk;

        //记录背景颜色记录点
        private Color _oldSystemColor;

        //记录背景记录点，用于时间更换效果记录
        private DateTime _oldWallpaperPathTime = DateTime.Now;

        //记录背景图片
        private Image _oldImage;

        /// <summary>
        /// 使用更换主题
        /// </summary>
        private void Skinchange()
        {
            //获得打开对话框
            var openfile = new OpenFileDialog();

            //文件标题
            openfile.Title = "请选择图片更换背景";

            //文件过滤器
            openfile.Filter =
                "*.jpg,*.jpeg,*.bmp,*.gif,*.ico,*.png,*.tif,*.wmf|*.jpg;*.jpeg;*.bmp;*.gif;*.ico;*.png;*.tif;*.wmf";

            //格式文件夹默认图片文件夹
            string fileInitialDirectory =
                WIniFiles.ReadString("QuickStartSet", "OpenFileDialogLastPath", "", 1000);

            // The dialog starts in the first folder that exists: the folder used last time, then
            // the program's Background folder, then the user's Pictures folder.
            if (Directory.Exists(fileInitialDirectory))

            {
                openfile.InitialDirectory = fileInitialDirectory;
            }
            else if (Directory.Exists(Application.StartupPath + "\\Background"))
            {
                openfile.InitialDirectory = Application.StartupPath + "\\Background";
            }
            else
            {
                openfile.InitialDirectory =
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.MyPictures);
            }

            //判断是否正常打开文件
            if (openfile.ShowDialog() != DialogResult.OK)
            {
                // On cancel the flag is set again, so losing focus hides the form once more.
                BoDeactivate = true;
                return;
            }
            {
                string fileName = openfile.FileName;
                var fi = new FileInfo(fileName);
                string name = fi.DirectoryName;
                // The chosen picture is always copied to one fixed name, Background\backGround, so
                // only the last picture chosen is kept; the Background folder is made if it is missing.
                string path = Application.StartupPath + "\\Background\\backGround";
                // The folder must exist before File.Delete runs, because File.Delete throws when
                // the directory is missing but not when only the file is missing.
                Directory.CreateDirectory(Application.StartupPath + "\\Background");
                File.Delete(path);
                File.Copy(openfile.FileName, path, true);
                // Saves the folder of the chosen file so the next dialog opens there.
                WIniFiles.WriteString("QuickStartSet", "OpenFileDialogLastPath", name);
                //将图片画在背景图上
                if (AutoSkinColorOrBackground())
                {
                    return;
                }
                // Frees the bitmaps from the previous change before new ones replace them.
                if (Bit != null)
                {
                    Bit.Dispose();
                }
                if (Bit2 != null)
                {
                    Bit2.Dispose();
                }
                // Loads from the picture the user chose, not from the copy, then scales it to the
                // stored background size. Image_FillRect then lays Bit into Bit2 using Mode.
                Bit = new Bitmap(openfile.FileName);
                Bit2 = new Bitmap(Bit, BackgrandWidth, BackgrandHeight);
                var test = new pictrueMode();
                test.Image_FillRect(Bit, Bit2, Mode);
                // This becomes the static image that OnPaint draws.
                Image = Bit2;
                Bit.Dispose();
                // The list background is the form background less twice the list's offset on each
                // axis. For example, 400x500 with the list at (10, 20) gives 380x460, which is
                // then filled centred from Bit2.
                var bitQuikBgImg = new Bitmap(Bit2.Width - lvwQuickStart.Location.X * 2,
                    Bit2.Height - lvwQuickStart.Location.Y * 2);
                test.Image_FillRect(Bit2, bitQuikBgImg, pictrueMode.FillMode.Center);
                Image oldBackground = lvwQuickStart.BackgroundImage;
                lvwQuickStart.BackgroundImage = bitQuikBgImg;
                // The old list image is freed only after it has been replaced, so the list never
                // holds a freed image.
                oldBackground?.Dispose();
                // Samples the button color at a fixed point; Bit2 must be at least 251 by 431
                // pixels or GetPixel throws ArgumentOutOfRangeException.
                btnPixelColor = Bit2.GetPixel(250, 430);
                Refresh();
                lvwQuickStart.Refresh();
            }
        }

        private pictrueMode.FillMode Mode { get; set; }
        /// <summary>
        /// Size the chosen picture is scaled to; set in the constructor and on every normal resize.
        /// </summary>
        private int BackgrandWidth { get; set; }
        private int BackgrandHeight { get; set; }
        private Bitmap Bit { get; set; }
        private Bitmap Bit2 { get; set; }

        /// <summary>
        ///     记录整个背景图
        /// </summary>
        public static Image Image { get; set; }

        #endregion 用户刷新皮肤

        private void lblSkinSet_Click(object sender, EventArgs e)
        {
            // Clears the flag so the file dialog taking focus does not minimize and hide the form
            // in the middle of the change.
            BoDeactivate = false;

            SkinSet(); //皮肤设置
            Skinchange(); //过程中使用的皮肤图片刷新

            BoDeactivate = true;
        }

        /// <summary>
        ///     绘制背景原版样式
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // When no image is set, nothing is painted and the base Paint event is not raised.
            // With the Opaque style the background is not erased either.
            if (Image != null)
            {
                base.OnPaint(pe);


                // Drawn at its own pixel size from the top-left corner, without scaling to the
                // client area.
                pe.Graphics.DrawImage(Image, 0, 0);
            }
        }

        #endregion 设置整个程序的基本皮肤形式

        #region 初始化加载程序

        private static bool _boDeactivate;

        /// <summary>
        /// Static, so any code can turn the hide-on-deactivate behavior on or off for the form.
        /// </summary>
        public static bool BoDeactivate
        {
            get { return _boDeactivate; }
            set { _boDeactivate = value; }
        }

        private void FrmMain_Deactivate(object sender, EventArgs e)
        {
            // When the flag is set, the three context menus and the Start drop-down close, then
            // the form is minimized and made fully transparent so nothing of it stays on screen.
            if (!BoDeactivate)
            {
                return;
            }
            cmsShutDown.Hide();
            cmsQuickStart.Hide();
            cmsSystemproperties.Hide();
            开始ToolStripMenuItem.HideDropDown();
            WindowState = FormWindowState.Minimized;
            Opacity = 0d;
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            InitializationLoad();
        }

        private void InitializationLoad()
        {
            _isMyComputer = IsMyComputer();
            // When the ids differ, the program's MQSConfig.ini is deleted before any other setup
            // runs.
            if (!_isMyComputer)
            {
                string iniPath = Application.StartupPath + "\\MQSConfig.ini";
                if (File.Exists(iniPath))
                {
                    File.Delete(iniPath);
                }
            }

            //启动删除指定文件的任务
            var deleteMyQuickStartFile = new Task(CheckTheVersionDeleteSpecifiedFile);
            // Started and not awaited, so the load goes on while the file check runs.
            deleteMyQuickStartFile.Start();

            var ver = Environment.OSVersion.Version;
            // The taskbar monitor thread runs only on OS major version 6 or later, which is
            // Windows Vista onward.
            if (ver.Major >= 6)
            {
                var thread = new Thread(AlwaysMonitorTaskBar);
                thread.Start();
            }

            StartGetApp();
            Com();

            #region 升级更新

            // The update check runs on its own thread so the form does not wait for it.
            var updateCheckThread = new Thread(CheckVersionUpdate);
            updateCheckThread.Start();

            #endregion 升级更新

            //获取天气
            GetWeatherLoad();


            // Placed from the current Size, since _size may not yet reflect any later resize.
            Location = TaskbarLocationAndSize.getStartMenuLocation(Size);

            // From here on FrmMain_Resize acts on size changes; before this point it ignores them.
            FirstShow = false;
        }

        private bool FirstShow { get; set; }

        private void FrmMain_Resize(object sender, EventArgs e)
        {
            // Skips resizes made during construction and load, and any minimized or maximized
            // state.
            if (FirstShow)
            {
                return;
            }
            if (WindowState != FormWindowState.Normal)
            {
                return;
            }

            BoDeactivate = true;

            // SizeChange runs on its own task, so the handler returns before it finishes.
            var dalaySizeChage = new Task(SizeChange);
            dalaySizeChage.Start();

            // The background size and _size follow the new size, so the next picture change scales
            // to it.
            BackgrandWidth = Size.Width;
            BackgrandHeight = Size.Height;
            _size = Size;

            lvwQuickStart.Focus();
        }

        /// <summary>
        /// 重定位
        /// </summary>
        private void FrmMain_Activated(object sender, EventArgs e)
        {
            // Each activation places the form again from the last recorded normal size.
            Location = TaskbarLocationAndSize.getStartMenuLocation(_size);
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (OpacityThread != null && OpacityThread.IsAlive)
            {
                // The thread is aborted only when it exists and is still running.
                OpacityThread.Abort();
            }
            
            try
            {
                
                #region 会话结束的方法

                // SystemEvents is static and keeps its handlers alive, so the handler is removed
                // before exit.
                SystemEvents.SessionEnded -= SystemEvents_SessionEnded;

                #endregion 会话结束的方法

                // Ends the whole process with the current exit code, including threads started
                // with new Thread, which default to foreground and would otherwise keep it
                // running.
                Environment.Exit(Environment.ExitCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// 跳过WIN8以后的metro界面，包括修改win样式等于WIN7一直
        /// </summary>
        private void SystemChange()
        {

            // Passes the stored WinAeroGlass flag (false when the key is missing), then applies
            // the start-button setting.
            Aero8Tuner.WinAeroGlass(WIniFiles.ReadBool("SystemRelated", "WinAeroGlass", false));
            KillStartButton();
        }

        private void KillStartButton()
        {
            bool killStartButton = false;
            killStartButton = WIniFiles.ReadBool("SystemChange", "KillStartButton", false);
            // Only the second of the five flags comes from the settings; the others are always
            // false here.
            SkipMetroSuite.SkipMetroButton(
                      false
                      , killStartButton
                      , false
                      , false
                      , false);
        }


        /// <summary>
        /// 初始化
        /// </summary>
        private void DefaultInitialization()
        {

            var chkTaskbarProgress = WIniFiles.ReadString("SystemRelated", "chkProgressTaskbar", "");
            // First run: the taskbar progress key is missing, so the taskbar progress option and
            // its CPU option are both turned on.
            if (chkTaskbarProgress == string.Empty)
            {
                WIniFiles.WriteString("SystemRelated", "chkProgressTaskbar", "True");
                WIniFiles.WriteString("SystemRelated", "radProgressTaskbarCPU", "True");
            }

            string chkskinType =
                WIniFiles.ReadString("QuickStartSet", "SkinType", "");
            if (chkskinType == string.Empty)
            {
                WIniFiles.WriteString("QuickStartSet", "SkinType", "Struk");
            }

            //定义是否使用环绕启动
            var chkUSbSuperrun =
    WIniFiles.ReadString("QuickStartSet", "UseSuperrun", "");
            // A missing key means true; otherwise the value is whatever ReadBool returns, so a
            // stored "False" turns the option off.
            UseSuperrun = chkUSbSuperrun == string.Empty || WIniFiles.ReadBool("QuickStartSet", "UseSuperrun", false);

        }


        /// <summary>
        ///     初始化字体颜色
        /// </summary>
        private void FontColorInitialization()
        {
            string s2 = WIniFiles.ReadString("QuickStartSet", "SkinForeColor", "");
            if (s2 != string.Empty)
            {
                // Color.FromName returns a color whose ARGB value is 0 for a name it does not
                // know, so a wrong stored name shows invisible text.
                _thisFontColor = ForeColor = Color.FromName(s2);

                // Covers only the form's direct child controls; the menu item is set on its own
                // because ToolStrip items are not in Controls.
                foreach (Control c in Controls)
                {
                    c.ForeColor = Color.FromName(s2);
                }
                开始ToolStripMenuItem.ForeColor = Color.FromName(s2);


                //线条配色设置
                switch (s2)
                {
                    case "White":
                        GlassButtonStyle.DrawBg = (Resources.Black);
                        break;

                    case "Black":
                        GlassButtonStyle.DrawBg = (Resources.White);
                        break;
                }
            }
            else
            {
                // With no saved color, white text is used and "White" is written, so the next
                // start takes the branch above.
                foreach (Control c in Controls)
                {
                    c.ForeColor = Color.White;
                }

                _thisFontColor = Color.White;
                开始ToolStripMenuItem.ForeColor = Color.White;
                WIniFiles.WriteString("QuickStartSet", "SkinForeColor", "White");
                GlassButtonStyle.DrawBg = (Resources.Black);
            }
        }


        /// <summary>
        ///     字体颜色变动
        /// </summary>
        private void FontColorChange(string color)
        {
            // Same steps as FontColorInitialization, but the chosen color is not written to the
            // settings here.
            ForeColor = Color.FromName(color);

            foreach (Control c in Controls)
            {
                c.ForeColor = Color.FromName(color);
            }
            _thisFontColor = Color.FromName(color);

            //文件目录字体影响
            开始ToolStripMenuItem.ForeColor = Color.FromName(color);

            //线条配色设置
            switch (color)
            {
                case "White":
                    GlassButtonStyle.DrawBg = (Resources.Black);
                    break;

                case "Black":
                    GlassButtonStyle.DrawBg = (Resources.White);
                    break;
            }
        }

        /// <summary>
        ///     任务列表字体字号更改
        /// </summary>
        private void ProgramListFontInitialization()
        {
            string fontSize = WIniFiles.ReadString("QuickStartSet", "ProgramListFontSize", "");
            // A missing size becomes 10 and is saved. A value that is not a number makes
            // Convert.ToInt32 throw FormatException.
            if (fontSize == string.Empty)
            {
                WIniFiles.WriteString("QuickStartSet", "ProgramListFontSize", "10");
                fontSize = "10";
            }
            int fontsize = Convert.ToInt32(fontSize);
            // Keeps the list's font family and style; only the size changes.
            lvwQuickStart.Font = new Font(lvwQuickStart.Font.FontFamily, fontsize,
                lvwQuickStart.Font.Style);
        }

        #endregion 初始化加载程序

        #region         列表显示模式

        /// <summary>
        ///     列表显示模式初始化处理
        /// </summary>
        private void ProgramListModeInitialization()
        {
            string mode = WIniFiles.ReadString("QuickStartSet", "ProgramListMode", "");
            // Only "LargeIcon" gives large icons; "Details", an empty value and any other text all
            // give the details view.
            switch (mode)
            {
                case "Details":
                    lvwQuickStart.View = View.Details;
                    break;

                case "LargeIcon":
                    lvwQuickStart.View = View.LargeIcon;
                    break;

                default:
                    lvwQuickStart.View = View.Details;
                    break;
            }
        }

        #endregion 列表显示模式

        #region 自动刷新皮肤

        private readonly Timer GetAppTimer = new Timer();

        private bool isrun;

        /// <summary>
        /// 更新信息
        /// </summary>        
        private List<string> updataList = new List<string>();

        private List<string> updataListName = new List<string>();
        private Timer updataTime = new Timer();

        /// <summary>
        /// 更新版本
        /// </summary>
        public static string NewVersion;

        /// <summary>
        /// 说明
        /// </summary>
        public static string Description;

        private Thread _newth;

        #endregion 自动刷新皮肤

        #region 重启及关闭退出

        /// <summary>
        ///     用于快捷启动项的快捷方式建立
        /// </summary>
        private static ShellShortcut m_Shortcut;

        public static bool lvwQuickStartMouseClick = false;

        private ToolTip toolTip = new ToolTip();

        private string tips = "";

        private Point pOld;

        private readonly RunCmd.Cmd cmd = new RunCmd.Cmd();

        #endregion 重启及关闭退出

        #region 定时关机设置

        public FrmSet frm = null;

        #endregion 定时关机设置

        #region 添加快捷方式

        private CloseDelegate closeDelegate;

        public FrmAddAppDelegate frmAddAppDelegate;

        private bool closeFrm = true;

        private bool quickStartInitialization;

        #endregion 添加快捷方式

        #region 标题栏更改

        private readonly Timer timePointTimer = new Timer();

        private static DateTime now;

        private static string dtpPowerOffEveryDayValue;

        private static string radPowerOffEveryDayChk;

        private static string radPowerOffWorkingDayChk;

        private static string radPowerOffWeekendChk;

        private static string powerOffType;

        private static string WorkingDayStart;

        private static string WorkingDayEnd;

        private static bool PowerOffEveryDayStart;

        #endregion 标题栏更改

        #region 使用任务栏投射快捷启动的cpu与物理内存变化

        private readonly Win7ProgressBar windows7CpuUsageProgressBar = new Win7ProgressBar();

        private readonly Win7ProgressBar windows7MemoryUsageProgressBar = new Win7ProgressBar();

        /// <summary>
        /// Counter for total CPU time across all processors; the first NextValue call on such a
        /// counter returns 0, so a useful reading needs an earlier sample.
        /// </summary>
        private readonly PerformanceCounter per = new PerformanceCounter("Processor", "% Processor Time", "_Total");

        /// <summary>
        /// 获取物理内存大小
        /// </summary>
        private readonly ComputerInfo info = new ComputerInfo();

        private MMDevice device;

        /// <summary>
        /// Enumerates the audio endpoints; device holds the one picked from it.
        /// </summary>
        private readonly MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();

        #endregion 使用任务栏投射快捷启动的cpu与物理内存变化

        #region 声音调整

        public HotKeyDelegate hotKeyDelegate;

        private bool FrmSystemVolumeShow_;

        #endregion 声音调整

        #region 读取开始菜单的内容

        private readonly ToolStripMenuItem StartItem = new ToolStripMenuItem();

        private readonly Dictionary<string, ToolStripMenuItem> StartMenuList = new Dictionary<string, ToolStripMenuItem>();

        private readonly List<ToolStripMenuItem> item = new List<ToolStripMenuItem>();


        #endregion 读取开始菜单的内容

        #region 读取开始菜单文件夹/文件

        private bool up, down;

        public FrmMain()
        {
            // Zero opacity, minimized state and FirstShow are all set before InitializeComponent,
            // so the form starts invisible and resizes during setup are ignored.
            Opacity = 0d;
            FirstShow = true;
            BoDeactivate = true;
            WindowState = FormWindowState.Minimized;

            InitializeComponent();
            // Uses the executable's own associated icon as the window icon.
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Removed again in FrmMain_FormClosing.
            SystemEvents.SessionEnded += SystemEvents_SessionEnded;

            // The styles must be set before BackColor becomes Transparent, or the setter rejects
            // the color. Opaque and UserPaint leave the background to OnPaint.
            SetStyle(ControlStyles.UserPaint
                     | ControlStyles.Opaque
                     | ControlStyles.SupportsTransparentBackColor
                     | ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.Transparent;

            BackgrandWidth = Size.Width;
            BackgrandHeight = Size.Height;
            _size = Size;
            var radMetroStartHeight = lvwQuickStart.Height;
            // The vertical strip is 13 px wide and sits inside the list's right edge. For example,
            // a list at X 10 and 300 wide puts it at X 297.
            var radMetroStartX = lvwQuickStart.Location.X + (lvwQuickStart.Width - 13);
            var radMetroStartY = lvwQuickStart.Location.Y;
            panVertical.Size = new Size(13, radMetroStartHeight);
            panVertical.Location = new Point(radMetroStartX, radMetroStartY);

            panBottom.Size = new Size(26, 17);
            panTop.Size = new Size(26, 17);
            // Both 26x17 panels are shifted left by 13 so their right edges meet the strip's right
            // edge: 297 - 13 = 284, and 284 + 26 = 310 = 297 + 13. The bottom panel ends where the
            // strip ends.
            panBottom.Location = new Point(radMetroStartX - (panBottom.Width - 13),
                radMetroStartY + panVertical.Height - panBottom.Height);
            panTop.Location = new Point(radMetroStartX - (panBottom.Width - 13),
                radMetroStartY);
            // Runs before Load, so the moved files are in place before any setting is read.
            DataUpdata();
        }
        private void DataUpdata()
        {
            // Moves the old config file to MQSConfig.ini and the old Data.bat file to Data.BrilaRix
            // before anything reads them; the copy overwrites any existing target, so on every
            // start the old file wins over a newer one of the new name.
            string iniPath = Application.StartupPath + "\\config.ini";
            string BatePath = Application.StartupPath + "\\Data.bat";

            if (File.Exists(iniPath))
            {
                File.Copy(iniPath, Application.StartupPath + "\\MQSConfig.ini", true);
                File.Delete(iniPath);
            }
            if (File.Exists(BatePath))
            {
                File.Copy(BatePath, Application.StartupPath + "\\Data.BrilaRix", true);

                File.Delete(BatePath);
            }
            // Once the Encryption flag is set, the rewrite below is skipped, so it runs only while
            // the flag is unset.
            bool isEncrypt = WriteData.ReadBool("Encryption", "Encryption", false);
            if (isEncrypt)
            {
                return;
            }
            // Reads each of the four Data values with a 50000-character buffer and writes it back
            // with the extra true argument.
            string QuickStart = WriteData.ReadString("Data", "QuickStart", "", 50000);
            string appShellLink = WriteData.ReadString("Data", "AppShellLink", "", 50000);
            string appPath = WriteData.ReadString("Data", "AppPath", "", 50000);
            string history = WriteData.ReadString("Data", "History", "", 50000);

            WriteData.WriteString("Data", "AppShellLink", appShellLink, true);
            WriteData.WriteString("Data", "AppPath", appPath, true);
            WriteData.WriteString("Data", "QuickStart", QuickStart, true);
            WriteData.WriteString("Data", "History", history, true);

            // Set last, so when a write above throws the flag stays false and the rewrite runs
            // again on the next start.
            WriteData.WriteBool("Encryption", "Encryption", true);
        }

        #endregion 读取开始菜单文件夹/文件

        #region 开始目录菜单按键实现程序

        private bool _isMenuStripOpen;

        #endregion 开始目录菜单按键实现程序

        #region 日历相关

        private ChineseCalendar calendar = new ChineseCalendar();

        private List<IntPtr> translucenceCalendarHand = new List<IntPtr>();

        private bool unShowCalendar;

        private bool _hoverCalendar;

        #endregion 日历相关

        #region 天气预报相关

        private WeatherHelper w = new WeatherHelper();

        private Weather weather = new Weather();

        private List<IntPtr> translucenceWeatherHandle = new List<IntPtr>();

        private bool _unShowWeather;

        private bool _hoverWeather;

        #endregion 天气预报相关


        private void SystemEvents_SessionEnded(object sender, SessionEndedEventArgs e)
        {
            // Ending the user's session ends the process at once with the current exit code.
            Environment.Exit(Environment.ExitCode);
        }

        #region 控件

        private IContainer components = null;
        private ContextMenuStrip cmsShutDown;
        private ToolStripMenuItem 关机ToolStripMenuItem;
        private SplitButton btnShutDown;
        private DoubleBufferListView lvwQuickStart;
        private ToolStripMenuItem 重启ToolStripMenuItem;
        private ToolStripMenuItem 注销ToolStripMenuItem;
        private ContextMenuStrip cmsQuickStart;
        private ToolStripMenuItem 打开ToolStripMenuItem;
        private ToolStripMenuItem 删除此项ToolStripMenuItem;
        private ToolStripMenuItem 以管理员身份运行ToolStripMenuItem;
        private Label lblQuickStartAdd;
        private ToolStripMenuItem 关机HybridToolStripMenuItem;
        private Label lblSet;
        private ToolStripMenuItem 锁定ToolStripMenuItem;
        private ToolStripMenuItem 休眠ToolStripMenuItem;
        private ToolStripMenuItem 待机ToolStripMenuItem;
        private ToolStripMenuItem 重命名ToolStripMenuItem;
        private ToolStripMenuItem 切换ToolStripMenuItem;
        private Label lblSkinSet;
        private GlassButtonStyle btnMyComputer;
        private GlassButtonStyle btnMyDocuments;
        private Label lblLine1;
        private GlassButtonStyle btnControlPanel;
        private ContextMenuStrip cmsSystemproperties;
        private ToolStripMenuItem 属性ToolStripMenuItem;
        private GlassButtonStyle btnRun;
        private ToolStripMenuItem 属性ToolStripMenuItem1;
        private Label lblCpuUsage;
        private Label lblLine2;
        private Label lblLine3;
        private Label lblMemoryUsage;
        private Label lblMemory;
        private Label lblCpuThat;
        private ColorBar.ColorBar cBMemoryUsage;
        private Label lblMemoryThat;
        private GlassButtonStyle btnMyPictures;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem 程序列表显示模式ToolStripMenuItem;
        private ToolStripMenuItem 列表显示模式ToolStripMenuItem;
        private ToolStripMenuItem 大图标模式ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem 清空程序列表ToolStripMenuItem;
        private ToolStripMenuItem 重新加载系统程序列表ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ColorBar.ColorBar cBCpuUsage;
        private Panel panVertical;
        private Panel panTop;
        private Panel panBottom;
        private ToolStripMenuItem 打开文件位置ToolStripMenuItem;
        private ToolStripMenuItem 固定到任务栏ToolStripMenuItem;
        private GlassButtonStyle btnAllApp;
        private MenuStrip menuStripStart;
        private ToolStripMenuItem 开始ToolStripMenuItem;
        private Label label1;
        private Label label2;
        private Timer tTimer;
        private Label lblDateAndTime;
        private PictureBox picWeather;
        private Timer tmrUpdateWeather;
        private Timer tmrGetWeatherAgain;

        #endregion 控件
    }
}
