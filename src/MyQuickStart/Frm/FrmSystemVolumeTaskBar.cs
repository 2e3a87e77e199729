/*
 * Draws a thin, borderless bar along the primary screen's taskbar edge that shows the live master
 * peak level of the default playback device. Load reads the taskbar side and size,
 * VolumeBarInitialize applies the INI height, colour and layering options, and SetBarDimensions
 * stretches and places the form. Volume then picks the audio endpoint, starts both timers and
 * registers the window as an app bar. timer1 copies the peak level into the bar. timer2 keeps the
 * z-order in line with full-screen apps and rebuilds the layout when the taskbar moves or resizes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Forms;
using CoreAudioApi;
using MyQuickStart.Class;

namespace MyQuickStart.Frm
{
    public class FrmSystemVolumeTaskBar : Form
    {
        /// <summary>
        /// Static list shared by every instance. VolumeBarInitialize clears and refills it on each
        /// run; it holds one colour only in solid mode.
        /// </summary>
        static List<Color> cBMasterLstColors = new List<Color>();
        /// <summary>
        /// 设置成无边框显示时添加
        /// </summary>
        internal class User32
        {
            /// <summary>  
            /// 关机需要的特权  
            /// </summary>  
            public const int SE_SHUTDOWN_PRIVILEGE = 0x13;
            /// <summary>  
            /// 获取窗口句柄  
            /// </summary>  
            /// <param name="lpClassName"></param>  
            /// <param name="lpWindowName"></param>  
            /// <returns></returns>  
            [DllImport("user32.dll")]
            public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            /// <summary>  
            /// 设置父窗口  
            /// </summary>  
            /// <param name="hWndChild">windwos的Handle</param>  
            /// <param name="hWndNewParent">新的parent的Handle</param>  
            /// <returns></returns>  
            [DllImport("user32.dll")]
            public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
            /// <summary>  
            /// 改变窗体z轴顺序  
            /// </summary>  
            /// <param name="X">X坐标</param>  
            /// <param name="Y">Y坐标</param>  
            /// <param name="cx">宽度</param>  
            /// <param name="cy">高度</param>  
            /// <param name="hWnd">当前窗体句柄</param>  
            /// <param name="hWndInsertAfter">参考窗体句柄</param>  
            /// <param name="uFlags">显示变化时是否涉及z轴</param>  
            /// <returns>成功将返回true</returns>  
            [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
            public static extern bool SetWindowPos(
            IntPtr hWnd,
           int hWndInsertAfter,
            int X, int Y, int cx, int cy,
            uint uFlags
            );

        };

        /// <summary>
        /// Matching TransparencyKey to BackColor makes the SlateGray form background see-through,
        /// so only the bar shows. Reading Handle creates the window handle early and stores it in
        /// the static hand field; the static delegate lets other code re-run VolumeBarInitialize on
        /// this form.
        /// </summary>
        public FrmSystemVolumeTaskBar()
        {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            BackColor = Color.SlateGray;
            TransparencyKey = Color.SlateGray;
            hand = Handle;
            volumeTaskbarDelegate = VolumeBarInitialize;
        }

        /// <summary>
        /// Must run after GetTaskbarPos and after the taskbar size has been read, because both the
        /// taskbar-size height option and SetBarDimensions depend on tskbrPos. Load calls it first,
        /// and timer2 calls it again whenever the taskbar changes.
        /// </summary>
        private void VolumeBarInitialize()
        {

            string iniHeightStr = MyQuickStart.Class.Share.WIniFiles.ReadString("SystemRelated", "VolumeBarHeight", "");
            string iniColorStr = MyQuickStart.Class.Share.WIniFiles.ReadString("SystemRelated", "VolumeBarColor", "");
            BackgroundVolumeTaskBar = MyQuickStart.Class.Share.WIniFiles.ReadBool("SystemRelated", "BackgroundVolumeTaskBar", false);
            VolumeTaskBarColors = MyQuickStart.Class.Share.WIniFiles.ReadBool("SystemRelated", "chkVolumeTaskBarColor", false);

            if (iniHeightStr != string.Empty)
            {
                // The literal option means "match the taskbar". For a bottom taskbar 40 px tall,
                // _Height becomes 42; for a left taskbar 48 px wide, it becomes 50. The extra 2 px
                // cover the 1 px the form is offset on each side.
                if (iniHeightStr == "任务栏大小")
                {
                    if (tskbrPos == TaskBarPosition.Bottom || tskbrPos == TaskBarPosition.Top)
                    {
                        Size QuickStartSize = TaskbarLocationAndSize.getCurTaskbarSize();
                        _Height = QuickStartSize.Height + 2;
                    }
                    else if (tskbrPos == TaskBarPosition.Left || tskbrPos == TaskBarPosition.Right)
                    {
                        Size QuickStartSize = TaskbarLocationAndSize.getCurTaskbarSize();
                        _Height = QuickStartSize.Width + 2;
                    }
                    else
                    {
                        _Height = 3;
                    }
                }
                else
                    _Height = Convert.ToInt32(iniHeightStr);
            }
            else
            {
                _Height = 3;
            }

            Color VolumeBarColor = Color.Empty;

            if (iniColorStr != string.Empty)
            {
                try
                {
                    // A bare hex value such as FF8800 is tried as #FF8800 first. If that throws,
                    // the text is parsed as given, so a named colour like Red still works. A
                    // failure on the second attempt propagates.
                    VolumeBarColor = System.Drawing.ColorTranslator.FromHtml("#" + iniColorStr);
                }
                catch
                {
                    VolumeBarColor = System.Drawing.ColorTranslator.FromHtml(iniColorStr);
                }
            }
            else
            {
                VolumeBarColor = Color.Aqua;
            }

            // Background mode sends the window down the z-order, makes it click-through and keeps
            // it fully opaque. timer2 then leaves its z-order alone.
            if (BackgroundVolumeTaskBar)
            {
                User32.SetWindowPos(this.Handle, 1, 0, 0, 0, 0, 19U);
                SetPenetrate();
                Opacity = 1;
            }
            else
            {
                User32.SetWindowPos(this.Handle, -1, 0, 0, 0, 0, 19U);
                // In normal mode a bar 20 px or thicker covers the taskbar, so it is made
                // click-through and 40% opaque. Thinner bars stay fully opaque and still take
                // mouse input.
                if (_Height >= 20)
                {
                    SetPenetrate();
                    Opacity = 0.4;
                }
                else
                {
                    Opacity = 1;
                }
            }

            VolumeBar.BorderStyle = BorderStyle.None;

            cBMasterLstColors.Clear();
            if (!VolumeTaskBarColors)
            {
                cBMasterLstColors.Add(VolumeBarColor);
                VolumeBar.Style = ColorBar.ColorBar.BarStyle.Solid;
            }
            else
            {
                VolumeBar.Style = ColorBar.ColorBar.BarStyle.Gradient;
            }
            VolumeBar.ColorList = cBMasterLstColors;

            SetBarDimensions();
        }

        /// <summary>
        /// Read on every timer2 tick. While true, the window is put back on top even in background
        /// mode or while a full-screen app runs.
        /// </summary>
        public static bool TopmostBo = false;
        public const int WS_EX_WINDOWEDGE = 0x00000100;
        public const int WS_EX_CLIENTEDGE = 0x00000200;
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WS_EX_TOPMOST = 0x00000008;
        public const int WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE);
        public const int WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST);
        public const int WS_EX_DLGMODALFRAME = 0x00000001;
        public const int WS_EX_NOPARENTNOTIFY = 0x00000004;
        public const int WS_EX_TRANSPARENT = 0x00000020;
        public const int WS_EX_MDICHILD = 0x00000040;
        public const int WS_EX_CONTEXTHELP = 0x00000400;
        public const int WS_EX_RIGHT = 0x00001000;
        public const int WS_EX_RTLREADING = 0x00002000;
        public const int WS_EX_LEFTSCROLLBAR = 0x00004000;
        public const int WS_EX_CONTROLPARENT = 0x00010000;
        public const int WS_EX_STATICEDGE = 0x00020000;
        public const int WS_EX_APPWINDOW = 0x00040000;
        public const int WS_EX_LAYERED = 0x00080000;
        public const int WS_EX_NOINHERITLAYOUT = 0x00100000; // Disable inheritence of mirroring by children
        public const int WS_EX_LAYOUTRTL = 0x00400000; // Right to left mirroring
        public const int WS_EX_NOACTIVATE = 0x08000000;

        // Since these are "default" values (i.e. zeros), I'm not sure its necessary to expose this - but whatever.
        public const int WS_EX_LEFT = 0x00000000;
        public const int WS_EX_LTRREADING = 0x00000000;
        public const int WS_EX_RIGHTSCROLLBAR = 0x00000000;

        public const int WS_EX_ACCEPTFILES = 0x00000010;
        public const int WS_EX_COMPOSITED = 0x02000000;
        [DllImport("user32")]
        private static extern UInt32 SetWindowLong(IntPtr hwnd, int nIndex, UInt32 dwNewLong);

        [DllImport("user32")]
        private static extern UInt32 GetWindowLong(IntPtr hwnd, int nIndex);

        [DllImport("user32")]
        private static extern int SetLayeredWindowAttributes(IntPtr hwnd, int crKey, int bAlpha, int dwFlags);

        /// <summary>
        /// Index -20 selects the extended style for GetWindowLong/SetWindowLong. LWA_ALPHA makes
        /// SetLayeredWindowAttributes apply bAlpha instead of a colour key.
        /// </summary>
        private const int GWL_STYLE = -16;
        private const int GWL_EXSTYLE = -20;
        private const int LWA_ALPHA = 0x2;
        public static IntPtr hand;
        /// <summary>
        /// Set by the constructor to this form's VolumeBarInitialize. A later instance overwrites
        /// it, like hand.
        /// </summary>
        public static VolumeTaskbarDelegate volumeTaskbarDelegate;

        public static bool BackgroundVolumeTaskBar;
        public static bool VolumeTaskBarColors;

        /// <summary>
        /// Default render endpoint chosen in Volume. timer1_Tick dereferences it, so the timers
        /// must not start before it is set.
        /// </summary>
        MMDevice device;
        int uCallBackMsg;
        /// <summary>
        /// Set by WndProc from app-bar full-screen notifications and read by timer2 to decide the
        /// z-order.
        /// </summary>
        bool RunningFullScreenApp;
        private TaskBarPosition tskbrPos;

        /// <summary>
        /// Thickness of the bar across the taskbar edge. It is the form height for a top or bottom
        /// taskbar and the form width for a side taskbar.
        /// </summary>
        public static int _Height = 0;

        /// <summary>
        /// Last taskbar size read. SetBarDimensions uses it for placement, and timer2 compares
        /// against it to spot changes.
        /// </summary>
        private static Size taskbar = new Size();

        /// <summary>
        /// Reads the current extended style and ORs in the layered and transparent bits, so
        /// existing bits are kept. It then sets a window alpha of 100 out of 255; callers then
        /// assign Opacity.
        /// </summary>
        public void SetPenetrate()
        {
            // WS_EX_LAYERED | WS_EX_TRANSPARENT are added to the extended style the window has;
            // TRANSPARENT makes mouse input pass through.
            uint p = GetWindowLong(this.Handle, GWL_EXSTYLE);
            //设置窗体为透明 
            SetWindowLong(this.Handle, GWL_EXSTYLE, p | 0x80000 | 0x20);
            // The colour-key argument 0 is ignored because only LWA_ALPHA is passed.
            SetLayeredWindowAttributes(this.Handle, 0, 100, LWA_ALPHA);
        }

        private void FrmSystemVolumeTaskBar_Load(object sender, EventArgs e)
        {
            // Order matters: the position and taskbar size must be known before
            // VolumeBarInitialize sizes the form, and Volume starts the timers only after setup.
            GetTaskbarPos();
            taskbar = MyQuickStart.Class.TaskbarLocationAndSize.getCurTaskbarSize();
            VolumeBar.Minimum = 0;
            VolumeBar.Maximum = 100;
            VolumeBar.Value = 0;
            // These settings replace the designer values and fix the bar to a 0–100 range that
            // matches timer1's scaling.
            VolumeBar.Smoothness = 7;

            VolumeBarInitialize();
            Volume();
        }

        /// <summary>
        /// Binds to the default multimedia playback device at start-up only; timer2 never
        /// re-selects it. timer2 is enabled before its Interval is set, so it ticks every 500 ms
        /// from the start.
        /// </summary>
        void Volume()
        {
            MMDeviceEnumerator DevEnum = new MMDeviceEnumerator();

            device = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender,ERole.eMultimedia);
            timer1.Enabled = true;
            timer2.Enabled = true;
            timer2.Interval = 500;
            RegisterAppBar(false);
        }

        /// <summary>
        /// Pass false to register the window as an app bar with a callback message, and true to
        /// remove it on close. RegisterWindowMessage returns the same number for the same string,
        /// so the id stays stable for the session.
        /// </summary>
        private void RegisterAppBar(bool registered)
        {
            APPBARDATA abd = new APPBARDATA();
            abd.cbSize = Marshal.SizeOf(abd);
            abd.hWnd = Handle;
            if (!registered)
            {
                // 给此系统注册自定义窗体消息,返回的uCallBackMsg就是定义的消息编号
                // 以后这个窗体会以这个编号接受系统的通知
                uCallBackMsg = APIWrapper.RegisterWindowMessage("APPBARMSG_CSDN_HELPER");
                abd.uCallbackMessage = uCallBackMsg;
                uint ret = APIWrapper.SHAppBarMessage((int)APIWrapper.ABM.NEW, ref abd);
            }
            else
            {
                APIWrapper.SHAppBarMessage((int)APIWrapper.ABM.REMOVE, ref abd);
            }
        }

        /// <summary>
        /// 重载窗体过程方法
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // 如果收到的消息是系统通知
            if (m.Msg == uCallBackMsg)
            {
                // The callback's WParam carries the notification code, so only FULLSCREENAPP is
                // acted on; other codes fall through to base handling.
                switch ((int)m.WParam)
                {
                    // 如果是全屏程序状态发生改变
                    case (int)APIWrapper.ABN.FULLSCREENAPP:
                        {
                            // LParam 1 means a full-screen app has opened; any other value clears
                            // the flag.
                            if ((int)m.LParam == 1)
                                RunningFullScreenApp = true;
                            else
                                RunningFullScreenApp = false;
                            break;
                        }

                    default:
                        {
                            break;
                        }
                }
            }
            // Every message, including the app-bar callback, still reaches the default handler.
            base.WndProc(ref m);
        }

        /// <summary>
        /// MasterPeakValue lies from 0 to 1, and the cast truncates it: 0.456 gives 45. With no
        /// Interval set, the Windows Forms timer ticks at its default of 100 ms.
        /// </summary>
        void timer1_Tick(object sender, EventArgs e)
        {
            VolumeBar.Value = (int)(device.AudioMeterInformation.MasterPeakValue * 100);
        }

        /// <summary>
        /// Compares the primary screen's working area with its full bounds. For example, 1920x1080
        /// with a 48 px left taskbar gives a working-area width of 1872 and X 48, so Left. If the
        /// working area equals the bounds, as with an auto-hidden taskbar, the result is Bottom.
        /// </summary>
        private void GetTaskbarPos()
        {
            Rectangle DeskArea = Screen.PrimaryScreen.WorkingArea;
            Rectangle DeskRect = Screen.PrimaryScreen.Bounds;

            if (DeskArea.Width != DeskRect.Width)//Taskbar is on either side
                if (DeskArea.X != 0)// Taskbar is on the left
                    tskbrPos = TaskBarPosition.Left;
                else
                    tskbrPos = TaskBarPosition.Right;
            else//Taskbar is either on top or bottom
                if (DeskArea.Y != 0)// Taskbar is on the top
                tskbrPos = TaskBarPosition.Top;
            else
                tskbrPos = TaskBarPosition.Bottom;
        }

        /// <summary>
        /// The bar spans the whole screen length plus 2 px and starts at -1, overhanging by 1 px at
        /// each end.
        /// </summary>
        private void SetBarDimensions()
        {

            if (tskbrPos == TaskBarPosition.Bottom || tskbrPos == TaskBarPosition.Top)
            {

                Rectangle DeskRect = Screen.PrimaryScreen.Bounds;
                Rectangle DeskArea = Screen.PrimaryScreen.WorkingArea;
                Height = _Height;

                var bounds = Screen.PrimaryScreen.Bounds;
                Width = bounds.Width + 2;

                VolumeBar.Height = Height;
                VolumeBar.Location = new Point(0, 0);
                VolumeBar.Width = Width;
                VolumeBar.Orientation = ColorBar.ColorBar.enumOrientation.Horizontal;

                if (tskbrPos != TaskBarPosition.Bottom)
                {
                    // For a top taskbar, DeskArea.Y equals the taskbar height, so this works out
                    // to -1, flush with the top edge.
                    this.Location = new Point(-1, DeskArea.Y - taskbar.Height - 1);
                }
                else
                {
                    var screen = Screen.PrimaryScreen.WorkingArea;
                    // Example: a 1080 px screen with a 40 px taskbar gives a working height of
                    // 1040. _Height 3 puts the bar at y = 1040-3+40+1 = 1078. _Height 42 gives
                    // 1039, covering the taskbar with 1 px to spare on each side.
                    this.Location = new Point(-1, screen.Height - this.Height + taskbar.Height + 1);
                }
            }
            else if (tskbrPos == TaskBarPosition.Left || tskbrPos == TaskBarPosition.Right)
            {
                Rectangle DeskRect = Screen.PrimaryScreen.Bounds;
                Rectangle DeskArea = Screen.PrimaryScreen.WorkingArea;

                Width = _Height;
                VolumeBar.Width = Width;
                VolumeBar.Orientation = ColorBar.ColorBar.enumOrientation.Vertical;
                VolumeBar.Location = new Point(0, 0);
                // length from bounds is the full height of the display
                var bounds = Screen.PrimaryScreen.Bounds;
                Height = bounds.Height + 2;
                VolumeBar.Height = Height;

                if (tskbrPos == TaskBarPosition.Right)
                {
                    // move the whole form based on TaskBar location
                    var screen = Screen.PrimaryScreen.WorkingArea;
                    // Mirrors the bottom case horizontally: working width plus taskbar width puts
                    // the bar's right edge 1 px past the screen edge.
                    this.Location = new Point(DeskArea.Width - VolumeBar.Width + taskbar.Width + 1, -1);
                }
                else
                {
                    // For a left taskbar, DeskArea.X equals its width, so x is -1.
                    this.Location = new Point(DeskArea.X - taskbar.Width - 1, -1);
                }
            }
        }

        /// <summary>
        /// Runs every 500 ms. It first reasserts the z-order, then re-reads the taskbar side and
        /// size and rebuilds the layout if either changed since the last tick.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            if (TopmostBo)
            {
                User32.SetWindowPos(this.Handle, -1, 0, 0, 0, 0, 19U);
            }
            else
            {
                if (!BackgroundVolumeTaskBar)
                {
                    if (RunningFullScreenApp)
                    {
                        // While a full-screen app runs, the bar is moved down the z-order instead
                        // of staying over it.
                        User32.SetWindowPos(this.Handle, 1, 0, 0, 0, 0, 19U);
                    }
                    else
                    {
                        User32.SetWindowPos(this.Handle, -1, 0, 0, 0, 0, 19U);
                    }
                }
            }

            // Snapshots are taken before the refresh so both comparisons below see the previous
            // values.
            TaskBarPosition TPP = tskbrPos;
            Size size = taskbar;

            taskbar = MyQuickStart.Class.TaskbarLocationAndSize.getCurTaskbarSize();
            GetTaskbarPos();

            if (tskbrPos != TPP)
            {
                VolumeBarInitialize();
            }

            if (taskbar != size)
            {
                VolumeBarInitialize();
            }
        }

        /// <summary>
        /// Removes the app-bar registration made in Volume when the form closes.
        /// </summary>
        private void FrmSystemVolumeTaskBar_FormClosed(object sender, FormClosedEventArgs e)
        {
            RegisterAppBar(true);
        }

        private enum TaskBarPosition
        {
            Bottom, Top, Left, Right
        }

        public delegate void VolumeTaskbarDelegate();

        private System.ComponentModel.IContainer components = null;
        private ColorBar.ColorBar VolumeBar;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;

        /// <summary>
        /// The timers belong to components, so disposing it also stops and frees them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Load and VolumeBarInitialize later replace the border, smoothness, size
        /// and location set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.VolumeBar = new ColorBar.ColorBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // VolumeBar
            // 
            this.VolumeBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.VolumeBar.ColorList = null;
            this.VolumeBar.HeightThickness = 0.2F;
            this.VolumeBar.Location = new System.Drawing.Point(12, 12);
            this.VolumeBar.Maximum = 100;
            this.VolumeBar.Minimum = 0;
            this.VolumeBar.Name = "VolumeBar";
            this.VolumeBar.Orientation = ColorBar.ColorBar.enumOrientation.Horizontal;
            this.VolumeBar.Reversed = false;
            this.VolumeBar.Size = new System.Drawing.Size(197, 10);
            this.VolumeBar.Smoothness = 0;
            this.VolumeBar.Style = ColorBar.ColorBar.BarStyle.Solid;
            this.VolumeBar.TabIndex = 0;
            this.VolumeBar.Value = 0;
            this.VolumeBar.WidthThickness = 0.2F;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // FrmSystemVolumeTaskBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(233, 40);
            this.Controls.Add(this.VolumeBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmSystemVolumeTaskBar";
            this.ShowInTaskbar = false;
            this.Text = "SystemVolumeTaskBar";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSystemVolumeTaskBar_FormClosed);
            this.Load += new System.EventHandler(this.FrmSystemVolumeTaskBar_Load);
            this.ResumeLayout(false);
        }
    }
}
