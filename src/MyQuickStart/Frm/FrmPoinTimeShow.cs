/*
 * Shows the current time as "HH:mm" in a small frameless, topmost, layered window. The window
 * slides up into the bottom-right corner of the primary screen's work area, may play an hourly
 * chime, and closes itself after 15 seconds. On load, ShowLrc draws the glowing text into a
 * bitmap, and TimePlayer uses the TimePoint section of the ini settings to decide whether to play
 * a sound and which one. A worker thread later hands Close back to the UI thread. ShowLrc and
 * GetStringImage share the X and Y origin and the font, so ShowLrc must set X and Y before it
 * calls GetStringImage.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace MyQuickStart.Frm
{
	//分层窗体+定时报时器
	public class FrmPoinTimeShow : Form
	{
		#region --动画效果显示窗体---
		private const int AW_HOR_POSITIVE = 1;          //'自左向右显示窗口
		private const int AW_HOR_NEGATIVE = 2;          // '自右向左显示窗口
		private const int AW_VER_POSITIVE = 4;          //'自顶向下显示窗口
		private const int AW_VER_NEGATIVE = 8;          //'自下向上显示窗口
		private const int AW_CENTER = 16;               //'若使用了AW_HIDE标志，则使窗口向内重叠；若未使用AW_HIDE标志，则使窗口向外扩展:
		private const int AW_HIDE = 65536;              // '隐藏窗口，缺省则显示窗口:
		private const int AW_ACTIVE = 131072;           // '激活窗口，在使用了AW_HIDE标志后不要使用这个标志:
		private const int AW_SLIDE = 262144;            //'使用滑动类型。缺省则为滚动动画类型。当使用AW_CENTER标志时，这个标志就被忽略:
		private const int AW_BLEND = 524288;            //'使用淡入效果，只有当hwnd为顶层窗口的时候才可以使用:

		#endregion

		#region --窗体拖动---
		/// <summary>
		/// Sent with WM_SysCommand, 0xF012 starts the system move loop as if the title bar had been
		/// grabbed, so Form1_MouseDown can drag the frameless window from any point.
		/// </summary>
		public const int SC_MOVE = 0xF012;
		public const int SC_NCLBUTTONDOWN = 0xA1;
		public const int WM_SysCommand = 0x112;
		#endregion

		#region--变量--
		/// <summary>
		/// Text origin, set by ShowLrc and reused by GetStringImage; both coordinates are 20 once
		/// the first frame is drawn.
		/// </summary>
		int X;
		int Y;
		Bitmap BP; // 歌词图片
		Font FT; // 字体对象
		#endregion

		#region 声明动画效果函数
		[DllImport("user32")]
		private static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);
		#endregion

		#region 获取系统短路径控制区
		[DllImport("kernel32.dll ", CharSet = CharSet.Auto)]
		public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] String path,
			[MarshalAs(UnmanagedType.LPTStr)]StringBuilder shortPath, int shortPathLength);
		#endregion

		public FrmPoinTimeShow()
		{
			FT = new Font("Georgia", 60, FontStyle.Regular, GraphicsUnit.Pixel);
			InitializeComponent();
			Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			this.ShowInTaskbar = false;
			// Reading Handle creates the window here, so CreateParams takes effect now. -1 is
			// HWND_TOPMOST and 19 combines SWP_NOSIZE, SWP_NOMOVE and SWP_NOACTIVATE, so the
			// window stays above others without being moved, resized or activated.
			User32.SetWindowPos(this.Handle, -1, 0, 0, 0, 0, 19);
			this.Load += new EventHandler(FrmPoinTimeShow_Load);
			this.MouseDown += new MouseEventHandler(Form1_MouseDown);
		}

		#region --播放报时声音---
		/// <summary>
		/// Converts the path to its short 8.3 form in an 80-character buffer and hands that to a
		/// new MP3Player. Nothing plays unless checkBoxTimeSound or checkBoxTimeHumanSound is
		/// stored as the exact string "True".
		/// </summary>
		private void playSound(string path)
		{
			StringBuilder strB = new StringBuilder(80);
			int length = GetShortPathName(path, strB, strB.Capacity);
			string fileSound = strB.ToString();
			if (MyQuickStart.Class.Share.WIniFiles.ReadString("TimePoint", "checkBoxTimeSound", "", 500) != "True" && (MyQuickStart.Class.Share.WIniFiles.ReadString("TimePoint", "checkBoxTimeHumanSound", "", 500) != "True"))
			{
				return;
			}
			MP3Player mp = new MP3Player();
			mp.FilePath = fileSound;
			mp.Play();
		}

		#endregion

		#region ---分段整点播放报时声音---
		/// <summary>
		/// Acts only when the form loads during minute 0 of an hour, so a window shown at 9:01
		/// stays silent. If the quiet-period option is on, the hour is checked against the
		/// configured start and end hours, and no sound plays inside that span.
		/// </summary>
		private void TimePlayer()
		{
			DateTime now = DateTime.Now;
			if (now.Minute == 0)
			{
				// The plain hour, such as "9", so the sound files are looked up as 9.mp3 or 9.wav,
				// and TimeSection parses that string back to 9.
				string str = now.Hour.ToString();
				//未开启固定时段不报时功能
				if (MyQuickStart.Class.Share.WIniFiles.ReadString("TimePoint", "checkBoxTimeUnSound", "", 500)
					!= "True")
				{
					TimeModer(str); //完成分段播报
				}
				else
				{
					//完成固定时间段禁止报时
					if (TimeSection(MyQuickStart.Class.Share.WIniFiles.ReadString("TimePoint", "comboBoxTimeUnSoundStart", "", 500),
						MyQuickStart.Class.Share.WIniFiles.ReadString("TimePoint", "comboBoxTimeUnSoundEnd", "", 500),
						str) == false)
					{
						TimeModer(str);
					}
				}
			}
		}
		#endregion

		#region --判断 timenow 是否在 [strartTime , endTime] 这一时间段内--
		/// <summary >
		/// 判断 timeNow 是否在[strartTime , endTime] 这一时间段内
		/// </summary>
		/// <param name="strartTime">开始时间</param>
		/// <param name="endTime">结束时间</param>
		/// <param name="timeNow">当前时间</param>
		/// <returns >在该时间段内（可跨零点，如 23 - 01）返回 true，否则返回 false</returns>
		/// 使用示例

		///bool time = TimeSection("21", "00", "22");//时间在这个时间段内，返回true
		///bool time = TimeSection("15", "16", "14");//时间不在这个时间段，返回false
		///bool time = TimeSection("23", "01", "0");//时间在这个时间段内，返回true
		///bool time = TimeSection("21", "00", "21");//时间在这个时间段内，返回true
		public static bool TimeSection(string strartTime, string endTime, string timeNow)
		{
			// Convert.ToInt32 gives 0 for a null string but throws FormatException for an empty or
			// non-numeric one, and that exception reaches the caller.
			int start = Convert.ToInt32(strartTime);
			int end = Convert.ToInt32(endTime);
			int now = Convert.ToInt32(timeNow);

			// When start >= end the span wraps past midnight: start 23, end 1 and now 0 gives 0 >=
			// 23 false, then 0 <= 1 true. Otherwise both bounds must hold, so 15, 16 with now 14
			// is false. Equal bounds such as 5 and 5 take the wrapping branch and accept every
			// hour, since any value is >= 5 or <= 5.
			return start >= end ? (now >= start ? true : now <= end) : (now >= start && now <= end);
		}
		#endregion

		#region --对整点时间播放相应的时间语音文件--
		/// <summary>
		/// With the human-voice option on, plays the hour file such as 9.mp3 from
		/// Background\TimeBar; otherwise plays Background\Ring. In both cases the .mp3 is used if
		/// it exists, and otherwise the .wav path is passed on without checking that it exists.
		/// </summary>
		private void TimeModer(string str)//mp3模式 传参数str 例如 "2"
		{
			bool fileSounds = true;
			string fileMP3 = Application.StartupPath + "\\Background\\TimeBar\\" + str + ".mp3";
			string fileWAV = Application.StartupPath + "\\Background\\TimeBar\\" + str + ".wav";
			if (MyQuickStart.Class.Share.WIniFiles.ReadString("TimePoint", "checkBoxTimeHumanSound", "", 500) == "True")
			{
				if (File.Exists(fileMP3) == fileSounds) playSound(fileMP3);
				else playSound(fileWAV);
			}
			else
			{
				fileMP3 = Application.StartupPath + "\\Background\\Ring.mp3";
				fileWAV = Application.StartupPath + "\\Background\\Ring.wav";
				if (File.Exists(fileMP3) == fileSounds) playSound(fileMP3);
				else playSound(fileWAV);
			}
		}
		#endregion

		#region ---计算光晕歌词---

		/// <summary>
		/// Renders MusicText into a new bitmap the size of the form, in layers from back to front.
		/// First comes a fading shadow offset down-right, then a dark halo at eight offsets around
		/// the origin, then the green gradient text. Last, the left fraction s of GetStringImage's
		/// yellow-to-red text is copied over it. The result becomes the background and goes to
		/// DesktopLyrics.DrawBP with alpha 255.
		/// </summary>
		private void ShowLrc(string MusicText, double s)
		{
			BP = new Bitmap(this.Width, this.Height);
			using (Graphics g = Graphics.FromImage(BP))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.CompositingMode = CompositingMode.SourceOver;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				//先定一个基准点
				X = 20;
				Y = 20;
				//最外侧的光晕
				for (int i = 1; i <= 5; i++)
				{
					// Each brush runs from (0,0) to (0,1) in near-uniform black. Alpha drops from
					// 72/80 at offset 1 to 0/0 at offset 5, so copies farther from the text are
					// fainter.
					using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, 1), Color.FromArgb((90 - 18 * i), 0, 0, 0), Color.FromArgb((100 - i * 20), 0, 0, 0)))
					{
						g.DrawString(MusicText, FT, brush, X + i, Y + i);
					}
				}
				//内测光晕
				for (int i = 1; i <= 3; i++)
				{
					// Alpha is 60, 30 and 0 for i = 1, 2 and 3, so the ring at 3 pixels draws
					// nothing visible.
					using (LinearGradientBrush brush = new LinearGradientBrush(new Point(0, 0), new Point(0, 1), Color.FromArgb((90 - 30 * i), 0, 0, 0), Color.FromArgb((90 - 30 * i), 0, 0, 0)))
					{
						g.DrawString(MusicText, FT, brush, (X - i), Y);
						g.DrawString(MusicText, FT, brush, (X - i), (Y - i));
						g.DrawString(MusicText, FT, brush, X, (Y - i));
						g.DrawString(MusicText, FT, brush, X + i, (Y - i));
						g.DrawString(MusicText, FT, brush, (X + i), Y);
						g.DrawString(MusicText, FT, brush, (X + i), (Y + i));
						g.DrawString(MusicText, FT, brush, X, (Y + i));
						g.DrawString(MusicText, FT, brush, (X - i), (Y + i));
					}
				}
				//最内层文字
				using (LinearGradientBrush brush = new LinearGradientBrush(new Point(X, Y), new Point(X, (Y + FT.Height)), Color.YellowGreen, Color.DarkGreen))
				{
					g.DrawString(MusicText, FT, brush, X, Y);
				}
				//卡拉OK效果
				Rectangle rectDest = new Rectangle(0, 0, (int)Math.Round((this.Width * s)), this.Height);
				Rectangle rectSrcClone = new Rectangle(0, 0, (int)Math.Round((this.Width * s)), this.Height);
				g.DrawImage(GetStringImage(MusicText), rectDest, rectSrcClone, GraphicsUnit.Pixel);
			}
			this.BackgroundImage = BP;
			DesktopLyrics.DrawBP(this, BP, 255);
		}

		Bitmap SecondStringBP; //白色光晕矩阵图片
		/// <summary>
		/// Disposes the previous overlay bitmap, then draws s once at the shared X, Y in a
		/// light-yellow-to-red gradient on a transparent bitmap the size of the form. That bitmap
		/// stays cached in SecondStringBP until the next call.
		/// </summary>
		private Bitmap GetStringImage(String s)
		{
			if (SecondStringBP != null)
			{
				SecondStringBP.Dispose();
			}

			SecondStringBP = new Bitmap(this.Width, this.Height);
			using (Graphics g = Graphics.FromImage(SecondStringBP))
			{
				g.SmoothingMode = SmoothingMode.HighQuality;
				g.CompositingMode = CompositingMode.SourceOver;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
				{
					//白色的光晕
					using (LinearGradientBrush brush = new LinearGradientBrush(new Point(X, Y), new Point(X, (Y + FT.Height)), Color.LightYellow, Color.Red))
					{
						g.DrawString(s, FT, brush, X, Y);
					}
				}
			}
			return SecondStringBP;
		}
		#endregion

		#region --窗口轮显加载--
		/// <summary>
		/// Draws the current time, runs the hourly sound check, moves the window so its
		/// bottom-right corner meets the work area's, and then slides it in from the bottom upward
		/// over 1000 ms. Last, it starts the thread that closes the form.
		/// </summary>
		private void FrmPoinTimeShow_Load(object sender, EventArgs e)
		{
			DateTime now = DateTime.Now;
			string str = now.ToString("HH:mm");
			//赋值滚动歌词
			DesktopLyrics.ReleaseCapture();
			ShowLrc(str, 1);
			TimePlayer();
			//声明报时窗口随屏幕滚动
			int Width = Screen.PrimaryScreen.WorkingArea.Right - this.Width;
			int Height = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height;
			this.Location = new Point(Width, Height);
			//完成窗体动画效果
			AnimateWindow(Handle, 1000, AW_SLIDE + AW_ACTIVE + AW_VER_NEGATIVE);
			// 创建新的线程
			Thread t = new Thread(dj);
			// 启动线程
			t.Start();
		}
		#endregion

		#region ---窗口拖动事件注册---
		//注册窗体拖动事件
		private void Form1_MouseDown(object sender, MouseEventArgs e)
		{
			DesktopLyrics.ReleaseCapture();
			IntPtr formHnandle = this.Handle;
			DesktopLyrics.SendMessage(formHnandle.ToInt32(), WM_SysCommand, SC_MOVE, 0);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams baseParams = base.CreateParams;
				// AW_BLEND has the value 0x80000, which as an extended window style is the
				// layered-window bit, so the form is created as a layered window.
				baseParams.ExStyle |= AW_BLEND;
				return baseParams;
			}
		}
		#endregion

		#region ---winform应用程序闲置不执行---
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FrmPoinTimeShow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(177, 79);
			this.Name = "FrmPoinTimeShow";
			this.Text = "FrmPoinTimeShow";
			this.ResumeLayout(false);

		}
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region  WinApi
		internal class User32
		{
			public const int SE_SHUTDOWN_PRIVILEGE = 0x13;
			[DllImport("user32.dll", EntryPoint = "FindWindow")]
			public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
			[DllImport("user32.dll", EntryPoint = "SetParent")]
			public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
			[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
			public static extern bool SetWindowPos(
			   IntPtr hWnd,             // window handle
				int hWndInsertAfter,
			   int X,                   // horizontal position
			   int Y,                   // vertical position
			   int cx,                  // width
			   int cy,                  // height
			   uint uFlags              // window positioning flags
			);
		}
		#endregion

		#region --淡入小窗口任意位置启动结束程序--
		/// <summary>
		/// Runs on its own foreground thread, so it keeps the process alive through the 15-second
		/// wait even if every window closes first.
		/// </summary>
		private void dj()
		{
			Thread.Sleep(15000);
			// Close must run on the UI thread, so it is marshalled there with BeginInvoke instead
			// of being called from this worker thread; a form the user has closed already is left.
			try
			{
				// CrossAppDomainDelegate serves here as a parameterless void delegate type that
				// matches Close.
				this.BeginInvoke(new CrossAppDomainDelegate(Close));
			}
			catch (InvalidOperationException)
			{
			}
		}
		#endregion
	}
}
