/*
 * Runs the main form's startup sequence and its hover panels for calendar and weather. Com posts
 * DataInitialize to the UI thread, which runs the control setup steps in a fixed order. The Asyn*
 * methods block with Thread.Sleep, check a flag, then use Invoke to run a UI method. ShowCalen and
 * ShowWeather wrap a panel in a TranslucenceForm and record its window handle in a list, and the
 * hide methods close every recorded handle and empty that list. The file also fetches weather for
 * a configured or IP-located city, sends arrow keystrokes, and reads static display flags from the
 * ini settings.
 */
using System;
using System.Drawing;
using System.Text;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using System.Management;
using System.Threading;

using System.Xml.Linq;
using Microsoft.Win32;

using MyQuickStart.Class;
using ColorBar;
using Common;
using WeatherComHelper;

namespace MyQuickStart.Frm
{
	public partial class FrmMain : Form
	{
        private delegate void DelegateManger(int i);
        private delegate void AddDelegate();
        public delegate void CloseDelegate(bool bo);
        public delegate void SystemVolumeDelegate(bool bo);
        public delegate void HotKeyDelegate(string str);
        public delegate void FrmAddAppDelegate(string app, string pro);
        public delegate void SkinColorOrBackgroundDelegate();
        public delegate void SkinForeColorDelegate(string colorName);
        public delegate void ProgramListFontChangeDelegate();
        public delegate void ProgramListModeDelegate();


        /// <summary>
        /// BeginInvoke queues DataInitialize on the form's message loop and returns at once; it
        /// throws InvalidOperationException if the form's handle has not been created yet.
        /// </summary>
        void Com()
        {
            BeginInvoke(new Action(DataInitialize));
        }

        /// <summary>
        /// Passes this assembly's own file path, with true, to Win7Taskbar.LockApp; it touches no
        /// form state.
        /// </summary>
        private static void FileCom()
        {
            Class.Win7Taskbar.LockApp(true, Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// 异步初始化
        /// </summary>
        void DataInitialize()
        {
            // The steps below run one after another on the UI thread, so each one starts only
            // after the previous one has returned.
            DefaultInitialization();

            #region 窗体控件初始化操作

            //风格
            SkinSet();
            //图标背景
            DrawImageInitialization();
            //托运器初始化
            ColorBarInitialization();
            //skin Color
            FontColorInitialization();
            //应用程序时间开始获取
            GetAppTimerAttribute();
            //整点报时
            timePointTimerAttribute();
            //更新时间
            UpdataTimeAttribute();
            //系统音量
            RegAllSystemVolumeHotkeys();
            //SuperRun
            SuperrunInitialization();
            //win7taskbar
            Windows7ProgressBarInitialization();
            //ProgramlistFont
            ProgramListFontInitialization();
            ProgramListModeInitialization();
            //自动关机
            PowerOffEveryDayInitialize();
            //系统音量管理器
            SowFrmSystemVolumTaskBar();
            ShowFrmSystemVolumeToDesktop();

            #endregion

            // Called only after every control setup step above has finished.
            SreenLockLogMute();
            SystemChange();
        }

        void AddAppDic()
        {
            // Fades in from 0 in 0.05 steps, 13 ms apart, so this has to run off the UI thread.
            // Invoke blocks, so setting the captured i to 20 at step 15 ends the loop after that
            // pass: 16 passes, with the last jumping from 0.75 to full opacity and refreshing the
            // list.
            for (int i = 0; i <= 20; i++)
            {
                Invoke(new System.Action(() =>
                                         {
                                             Opacity = 0.05 * i;
                                             if (i >= 15)
                                             {
                                                 Opacity = 1;
                                                 // The lambda captures the loop variable itself, so
                                                 // the loop's i++ then makes it 21, which fails i <=
                                                 // 20 and ends the loop after this pass's sleep.
                                                 i = 20;
                                             }
                                             if (i == 20)
                                                 lvwQuickStart.Refresh();
                                         }));

                Thread.Sleep(13);
            }
        }

        /// <summary>
        /// Each call creates and shows a new modeless, topmost FrmUpdate, and no reference to it is
        /// kept here.
        /// </summary>
        static void fRunUpdata()
        {
            var fu = new FrmUpdate();
            fu.TopMost = true;
            fu.Show();
        }

        /// <summary>
        /// Waits 500 ms. When _isMyComputer is set, it queues PerformLayout4Bk on the UI thread and
        /// starts watchers on the Quick Launch, user Start Menu and common Start Menu folders.
        /// Otherwise it empties the stored lists, turns AutoRun off and calls SearchApp.
        /// </summary>
        void AppTimerInitialzie()
        {
            Thread.Sleep(500);

            if (_isMyComputer)
            {
                {
                    BeginInvoke(new Share.CrossDelegate(PerformLayout4Bk));
                }

                // SHGetFolderPath expects an output buffer of MAX_PATH (260) characters. The
                // SpecialFolder values passed below match the shell's CSIDL numbers for the same
                // folders.
                var documentStr = new StringBuilder(260);
                SHGetFolderPath(IntPtr.Zero, (int)System.Environment.SpecialFolder.StartMenu, IntPtr.Zero, 0, documentStr);

                FileWatcherRun(
                    System.Environment.ExpandEnvironmentVariables("%Appdata%\\Microsoft\\Internet Explorer\\Quick Launch"));
                AllFileWatcherRun(documentStr.ToString());

                var startMenuStr = new StringBuilder(260);
                SHGetFolderPath(IntPtr.Zero, (int)System.Environment.SpecialFolder.CommonStartMenu, IntPtr.Zero, 0, startMenuStr);

                AllFileWatcherRun(startMenuStr.ToString());
            }
            else
            {
                // The History and QuickStart entries are emptied and AutoRun is written as "False"
                // before SearchApp runs.
                Share.WriteData.WriteString("Data", "History", "", true);
                Share.WriteData.WriteString("Data", "QuickStart", "", true);
                Share.WIniFiles.WriteString("QuickStartSet", "AutoRun", "False");

                SearchApp();
            }
        }

        /// <summary>
        /// Reads shell links and history first, then runs QuickStartInitialization only while
        /// quickStartInitialization is false.
        /// </summary>
        void PerformLayout4Bk()
        {
            ReadShellLinkTxt();
            ReadHistory();

            if (!quickStartInitialization)
            {
                QuickStartInitialization();
            }
        }

        /// <summary>
        /// Same guard as PerformLayout4Bk, but without reading links or history first.
        /// </summary>
        void WeatherTimerInitialzie()
        {
            if (!quickStartInitialization)
            {
                QuickStartInitialization();
            }
        }

        void UnShowMenu()
        {
            开始ToolStripMenuItem.DropDownItems.Clear();
        }

        /// <summary>
        /// Waits 650 ms. If unShowCalendar has been set during the wait, nothing is shown. Invoke
        /// blocks until ShowCalen returns.
        /// </summary>
        void AsynShowCalen()
        {
            Thread.Sleep(650);
            if (unShowCalendar)
                return;
            Invoke(new Share.CrossDelegate(ShowCalen));
        }

        void ShowCalen()
        {
            BoDeactivate = false;

            Rectangle r = Screen.PrimaryScreen.WorkingArea;
            int ScreenHeight = r.Height; //屏幕高度

            var ftime = new FrmDateAndTime();
            // The working area's height, so the panel ends at its bottom whichever side the
            // taskbar is on.
            Size startMenuSize = new System.Drawing.Size(460, ScreenHeight);
            ftime.Size = startMenuSize;
            ftime.ShowInTaskbar = false;
            var translucence = new TranslucenceForm(ftime);
            translucence.TFOpacity = 0.6;
            translucence.TFBackColor = System.Drawing.Color.Black;
            translucence.TFShadowSpeed = 18;

            var tb = new TaskbarLocationAndSize();

            // For any position other than Bottom, Top or Left, the panel is placed to the left of
            // this form: X = Location.X - 460, at the same Y.
            if (tb.TskbrPos != TaskbarLocationAndSize.TaskBarPosition.Bottom &&
                tb.TskbrPos != TaskbarLocationAndSize.TaskBarPosition.Top &&
                tb.TskbrPos != TaskbarLocationAndSize.TaskBarPosition.Left)
            {
                Point location = Location;
                ftime.Location = new Point(location.X - ftime.Width, location.Y);
            }
            else
            {
                // Otherwise it is placed beside this form: with a start menu location of (0, 40)
                // and a form width of 300, the panel goes to (300, 40).
                Point menuLocation = TaskbarLocationAndSize.getStartMenuLocation(startMenuSize);
                ftime.Location = new Point(menuLocation.X + this.Width, menuLocation.Y);
            }

            // Adding the shared FrmSetTime.labelCalen makes this panel its parent, which takes it
            // off any earlier parent.
            if (!string.IsNullOrEmpty(FrmSetTime.CalendarPlan))
                ftime.Controls.Add(FrmSetTime.labelCalen);

            translucence.MouseLeave += translucence_MouseLeave;
            translucence.MouseEnter += translucence_MouseEnter;

            translucence.Show();
            // The handle is stored so HideCalendar and UnHideCalendar can find and close this
            // window later.
            translucenceCalendarHand.Add(translucence.Handle);
        }

		/// <summary>
		/// Closes the calendar after 800 ms whatever the pointer is doing. AsynHideCalendar waits
		/// the same time but keeps the panel open while _hoverCalendar is set.
		/// </summary>
		void HideCalen()
        {
            Thread.Sleep(800);
            Invoke(new Share.CrossDelegate(HideCalendar));
        }

        void HideCalendar()
        {
            BoDeactivate = true;
            // Control.FromHandle gives null for a window that has already been destroyed, so
            // handles whose panels are gone are skipped. The list is cleared afterwards either
            // way.
            foreach (var clenhand in translucenceCalendarHand)
            {
                var translucence = Control.FromHandle(clenhand) as TranslucenceForm;
                if (translucence != null)
                {
                    translucence.Close();
                }
            }
            translucenceCalendarHand.Clear();
        }

        void AsynHideCalendar()
        {
            Thread.Sleep(800);
            if (_hoverCalendar)
                return;
            Invoke(new Share.CrossDelegate(UnHideCalendar));
        }

        void UnHideCalendar()
        {
            BoDeactivate = true;
            foreach (var clenhand in translucenceCalendarHand)
            {
                var translucence = Control.FromHandle(clenhand) as TranslucenceForm;
                if (translucence!=null)
                {
                    translucence.Close();
                }
            }
            translucenceCalendarHand.Clear();
        }

		/// <summary>
        /// 显示控件
        /// </summary>
        void WeatherShowControls()
        {
        	var isDayTime = Share.DayOrNight(DateTime.Now);
            // "101010100" is only the fallback used when the CityAreaId key is absent.
            var cityId = Share.WIniFiles.ReadString("Weather", "CityAreaId", "101010100");
			var autoLocation = Share.WIniFiles.ReadBool("Weather", "AutoLocation", false);
			
			if (autoLocation)
            {
				var cid=new CityId();
				var gl=new GetIpLocation();
				// With auto location this parameterless fetch is the result whenever the IP lookup
				// yields a city that is not in CityDic.
				weather = w.GetWeather();
			
				if (!string.IsNullOrEmpty(gl.City))
				{
					// Every 市 character is removed from the IP city name before it is looked up in
					// CityDic. When the lookup returns no city at all, the configured cityId is
					// used.
					var city = gl.City.Replace("市", "");
					if (cid.CityDic.ContainsKey(city))
					{
						weather = w.GetWeather(cid.CityDic[city]);
					}else
					{
						weather = w.GetWeather();
					}
				}else
				{
					weather = w.GetWeather(cityId);
				}
			}else
			{
			    weather = w.GetWeather(cityId);
			}

		 	// An empty Cityid counts as a failed fetch: isPing goes false and tmrGetWeatherAgain
		 	// is enabled. A successful fetch disables that timer.
		 	if (string.IsNullOrEmpty(weather.Cityid))
            {
                isPing = false;
                tmrGetWeatherAgain.Enabled = true;
            }
            else
            {
                isPing = true;
                tmrGetWeatherAgain.Enabled = false;
            }
            
        	// Share.DayOrNight chooses between the night image ImgN1 and the day image ImgD1.
        	picWeather.Image = !isDayTime ? weather.ImgN1 : weather.ImgD1;
        }

        void AsynShowWeather()
        {
            // The flag is cleared before the 301 ms wait, so only a request to hide made during
            // this wait stops the panel from showing.
            _unShowWeather = false;
            Thread.Sleep(301);
            if (_unShowWeather)
                return;
            Invoke(new Share.CrossDelegate(ShowWeather));
        }

        void ShowWeather()
        {
            BoDeactivate = false;
            var fwea = new FrmWeather();
            fwea.Weather = weather;

            // The panel is 350 wide and as tall as this form. It is placed by the same taskbar
            // rule as the calendar.
            fwea.Size = new System.Drawing.Size(350, Height);
            fwea.ShowInTaskbar = false;
            var translucence = new TranslucenceForm(fwea);
            translucence.TFOpacity = 0.6;
            translucence.TFBackColor = System.Drawing.Color.Black;
            translucence.TFShadowSpeed = 18;

            var tb = new TaskbarLocationAndSize();

            if (tb.TskbrPos != TaskbarLocationAndSize.TaskBarPosition.Bottom &&
                tb.TskbrPos != TaskbarLocationAndSize.TaskBarPosition.Top &&
                tb.TskbrPos != TaskbarLocationAndSize.TaskBarPosition.Left)
            {
                Point location = Location;
                fwea.Location = new Point(location.X - fwea.Width, location.Y);
            }
            else
            {
                Point menuLocation = TaskbarLocationAndSize.getStartMenuLocation(fwea.Size);
                fwea.Location = new Point(menuLocation.X + this.Width, menuLocation.Y);
            }

            translucence.Show();
            translucenceWeatherHandle.Add(translucence.Handle);

            translucence.MouseEnter += translucenceWeather_MouseEnter;
            translucence.MouseLeave += translucenceWeather_MouseLeave;
        }

        /// <summary>
        /// Closes the weather panel after 500 ms whatever the pointer is doing. AsynHide keeps it
        /// open while _hoverWeather is set.
        /// </summary>
        void AsynHideWeather()
        {
            Thread.Sleep(500);
            Invoke(new Share.CrossDelegate(HideWeather));
        }

        /// <summary>
        /// Closes every recorded weather panel that still exists and empties the handle list.
        /// </summary>
        void HideWeather()
        {
            BoDeactivate = true;
            foreach (var clenhand in translucenceWeatherHandle)
            {
                var translucence = Control.FromHandle(clenhand) as TranslucenceForm;
                if (translucence != null)
                {
                    translucence.Close();
                }
            }
            translucenceWeatherHandle.Clear();
        }

        void AsynHide()
        {
            Thread.Sleep(500);

            if (_hoverWeather)
                return;

            Invoke(new Share.CrossDelegate(UnHide));
        }

        void UnHide()
        {
            BoDeactivate = true;
            foreach (var clenhand in translucenceWeatherHandle)
            {
                var translucence = Control.FromHandle(clenhand) as TranslucenceForm;
                if (translucence!=null)
                {
                    translucence.Close();
                }
            }
            translucenceWeatherHandle.Clear();
        }

        /// <summary>
        /// keybd_event sends a press and then a release of the Down or Up arrow to whichever window
        /// has keyboard focus. The press carries the extended-key flag, since arrow keys are
        /// extended keys, and the release passes only KEYUP.
        /// </summary>
        public static class Keyboard
        {
            private const int KEYEVENTF_EXTENDEDKEY = 1;
            private const int KEYEVENTF_KEYUP = 2;
            const byte VK_UP = 0x26;
            const byte VK_DOWN = 0x28;

            [System.Runtime.InteropServices.DllImport("user32.dll")]
            static extern uint keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

            public static void KeyDown()
            {
                keybd_event(VK_DOWN, 0, KEYEVENTF_EXTENDEDKEY, 0);
                keybd_event(VK_DOWN, 0, KEYEVENTF_KEYUP, 0);
            }

            public static void KeyUp()
            {
                keybd_event(VK_UP, 0, KEYEVENTF_EXTENDEDKEY, 0);
                keybd_event(VK_UP, 0, KEYEVENTF_KEYUP, 0);
            }
        }

        /// <summary>
        /// Set once, when the FrmMain type is first used. Only the exact, case-sensitive value
        /// "True" gives true, so "true" or a missing key gives false.
        /// </summary>
        public static bool TimePointTwo =Share.WIniFiles.ReadString("TimePoint", "TimePointTwo", "", 500) == "True";
        public static bool TimePoint = Share.WIniFiles.ReadString("TimePoint", "TimePoint", "", 500) == "True";
        /// <summary>
        /// These show flags all start false.
        /// </summary>
        public static bool windows7ProgressBarShowInTaskbar = false;
        public static bool windows7CpuUsageProgressBarShowInTaskbar = false;
        public static bool windows7MemoryUsageProgressBarShowInTaskbar = false;
        public static bool FrmSystemVolumeToDesktopShow = false;
        public static bool FrmSystemVolumTaskBarShow = false;
	}
}
