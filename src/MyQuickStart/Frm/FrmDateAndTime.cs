/*
 * Builds a multi-line text card of Gregorian and Chinese lunar calendar data for the current
 * moment and renders it as styled text on a layered, click-through window. On Load, the form makes
 * itself mouse-transparent, queries ChineseCalendar and ChineseAlmanac once with a single
 * timestamp, and joins the labelled values into one string. ShowLrc paints that string into a
 * bitmap: soft shadow passes, an eight-direction outline, a green gradient face, and then a
 * light-coloured copy from GetStringImage. ShowLrc and GetStringImage share the X, Y and FT
 * fields, so ShowLrc must set the origin before it asks for the second layer.
 */
using CNDate;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// 公农历日期
    /// </summary>
    public class FrmDateAndTime : Form
    {
        /// <summary>
        /// Win32 extended window style bits, combined with bitwise OR into the extended style
        /// value; the form itself uses only WS_EX_LAYERED and WS_EX_TRANSPARENT.
        /// </summary>
        public const int WS_EX_WINDOWEDGE = 0X00000100;
        public const int WS_EX_CLIENTEDGE = 0X00000200;
        public const int WS_EX_TOOLWINDOW = 0X00000080;
        public const int WS_EX_TOPMOST = 0X00000008;
        public const int WS_EX_OVERLAPPEDWINDOW = (WS_EX_WINDOWEDGE | WS_EX_CLIENTEDGE);
        /// <summary>
        /// The literals equal WS_EX_TOOLWINDOW and WS_EX_TOPMOST, so this is WINDOWEDGE |
        /// TOOLWINDOW | TOPMOST.
        /// </summary>
        public const int WS_EX_PALETTEWINDOW = (WS_EX_WINDOWEDGE | 0X00000080 | 0X00000008); 
        public const int WS_EX_DLGMODALFRAME = 0X00000001;
        public const int WS_EX_NOPARENTNOTIFY = 0X00000004;
        public const int WS_EX_TRANSPARENT = 0X00000020;
        public const int WS_EX_MDICHILD = 0X00000040;
        public const int WS_EX_CONTEXTHELP = 0X00000400;
        public const int WS_EX_RIGHT = 0X00001000;
        public const int WS_EX_RTLREADING = 0X00002000;
        public const int WS_EX_LEFTSCROLLBAR = 0X00004000;
        public const int WS_EX_CONTROLPARENT = 0X00010000;
        public const int WS_EX_STATICEDGE = 0X00020000;
        public const int WS_EX_APPWINDOW = 0X00040000;
        public const int WS_EX_LAYERED = 0X00080000;
        public const int WS_EX_NOINHERITLAYOUT = 0X00100000; // Disable inheritence of mirroring by children
        public const int WS_EX_LAYOUTRTL = 0X00400000; // Right to left mirroring
        public const int WS_EX_NOACTIVATE = 0X08000000;
        /// <summary>
        /// These three are zero, so OR-ing them changes nothing; they name the default
        /// left-to-right behaviour.
        /// </summary>
        public const int WS_EX_LEFT = 0X00000000;
        public const int WS_EX_LTRREADING = 0X00000000;
        public const int WS_EX_RIGHTSCROLLBAR = 0X00000000;
        public const int WS_EX_ACCEPTFILES = 0X00000010;
        public const int WS_EX_COMPOSITED = 0X02000000;

        private const int GWL_STYLE = (-16);
        /// <summary>
        /// Index passed to Get/SetWindowLong to select the extended style word rather than the
        /// basic style.
        /// </summary>
        private const int GWL_EXSTYLE = (-20);
        private const int LWA_ALPHA = 0x00000002;

        [DllImport("user32")]
        private static extern uint SetWindowLong(IntPtr hwnd, int nIndex, uint dwNewLong);

        [DllImport("user32")]
        private static extern uint GetWindowLong(IntPtr hwnd, int nIndex);

        [DllImport("user32")]
        private static extern int SetLayeredWindowAttributes(IntPtr hwnd, int crKey, int bAlpha, int dwFlags);

        /// <summary>
        /// 公历
        /// </summary>
        private ChineseCalendar chineseCalendar;

        /// <summary>
        /// 农历
        /// </summary>
        private ChineseAlmanac chineseAlmanac;

        private System.ComponentModel.IContainer components = null;

        public FrmDateAndTime()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding WS_EX_LAYERED here makes the window layered from the moment its handle is
        /// created, instead of only after a later SetWindowLong.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_LAYERED;
                return cp;
            }
        }

        /// <summary>
        /// Text origin shared by ShowLrc and GetStringImage; both layers must use the same point so
        /// the overlay lines up with the green face.
        /// </summary>
        private int X = 0;
        private int Y = 0;
        private Bitmap BP;
        /// <summary>
        /// An 18-pixel font; its Height also sets the vertical span of the face gradients.
        /// </summary>
        private System.Drawing.Font FT = new Font("华文楷体", 18, FontStyle.Regular, GraphicsUnit.Pixel);
        /// <summary>
        /// Composes the text into a new form-sized bitmap, sets it as BackgroundImage and hands it
        /// to DesktopLyrics.DrawBP with 255 as the last argument. s is the fraction of the width
        /// covered by the light layer: with a 342-pixel width and s = 0.5, the rectangles are 171
        /// pixels wide.
        /// </summary>
        private void ShowLrc(string MusicText, double s)
        {
            BP = new Bitmap(this.Width, this.Height);
            using (Graphics g = Graphics.FromImage(BP))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingMode = CompositingMode.SourceOver;
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                X = 20;
                Y = 20;
                //画字符登边影层
                for (int i = 1; i <= 5; i++)
                {
                    using (LinearGradientBrush b = new LinearGradientBrush(new Point(0, 0), new Point(0, 1), Color.FromArgb(90 - i * 18, 0, 0, 0), Color.FromArgb(100 - i * 20, 0, 0, 0)))
                    {
                        g.DrawString(MusicText, FT, b, X + i, Y + i);
                    }
                }
                //画登边影层
                for (int i = 1; i <= 3; i++)
                {
                    using (LinearGradientBrush b = new LinearGradientBrush(new Point(0, 0), new Point(0, 1), Color.FromArgb(90 - i * 30, 0, 0, 0), Color.FromArgb(90 - i * 30, 0, 0, 0)))
                    {
                        g.DrawString(MusicText, FT, b, X - i, Y);
                        g.DrawString(MusicText, FT, b, X - i, Y - i);
                        g.DrawString(MusicText, FT, b, X, Y - i);
                        g.DrawString(MusicText, FT, b, X + i, Y - i);
                        g.DrawString(MusicText, FT, b, X + i, Y);
                        g.DrawString(MusicText, FT, b, X + i, Y + i);
                        g.DrawString(MusicText, FT, b, X, Y + i);
                        g.DrawString(MusicText, FT, b, X - i, Y + i);
                    }
                }
                 
                //画封面字符
                using (LinearGradientBrush b = new LinearGradientBrush(new Point(X, Y), new Point(X, Y + FT.Height), System.Drawing.Color.YellowGreen, System.Drawing.Color.DarkGreen))
                {
                    g.DrawString(MusicText, FT, b, X, Y);
                }
                // Both rectangles are identical, so the overlay's left part is copied one-to-one
                // with no scaling. With s = 1.0, the whole width of the light text sits on top of
                // the green face.
                Rectangle rectSource = new Rectangle(0, 0, (int)Math.Round(this.Width * s), this.Height);
                Rectangle rectDest = new Rectangle(0, 0, (int)Math.Round(this.Width * s), this.Height);
                g.DrawImage(GetStringImage(MusicText), rectSource, rectDest, GraphicsUnit.Pixel);
            }
            this.BackgroundImage = BP;
            DesktopLyrics.DrawBP(this, BP, 255);
        }

        private Bitmap SecondStringBP;
        /// <summary>
        /// 生成下层
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private Bitmap GetStringImage(string s) {
            if (SecondStringBP != null) { SecondStringBP.Dispose(); }
            SecondStringBP = new Bitmap(this.Width, this.Height);
            using (Graphics g = Graphics.FromImage(SecondStringBP))
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingMode = CompositingMode.SourceOver;
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                using (LinearGradientBrush bs = new LinearGradientBrush(new Point(X, Y), new Point(X, Y + FT.Height), System.Drawing.Color.LightYellow, System.Drawing.Color.White))
                {
                    g.DrawString(s, FT, bs, X, Y);
                }
            }
            return SecondStringBP;
        }
        public void SetPenetrate()
        {
            // Reads the current extended style first so the bits already set, including
            // WS_EX_LAYERED from CreateParams, are kept.
            uint oldWindowLong = GetWindowLong(Handle, GWL_EXSTYLE);
            // TRANSPARENT and LAYERED are added to the extended style the window has. TRANSPARENT
            // lets mouse input pass through the window.
            SetWindowLong(Handle, GWL_EXSTYLE, oldWindowLong | WS_EX_TRANSPARENT | WS_EX_LAYERED);
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmDateAndTime_Load(object sender, EventArgs e)
        {
            // Runs in Load, after the window handle exists, so GetWindowLong/SetWindowLong act on
            // the real window.
            SetPenetrate();
            // One timestamp feeds both calendar objects, so all the date fields describe the same
            // instant.
            DateTime dt = DateTime.Now;
            chineseCalendar = new ChineseCalendar(dt); //公历  
            chineseAlmanac = new ChineseAlmanac(dt); //农历 
            StringBuilder sb = new StringBuilder();
            //公历农历节日

            string ChineseHoliday = chineseAlmanac.ChineseHoliday;
            string Holiday = chineseAlmanac.Holiday;
            // Holiday and ChineseHoliday are compared with string.Empty, so each part is prefixed
            // only when its value is non-empty.
            string lien = string.Format("{0}{1}", Holiday != string.Empty ? "[公]" + Holiday : "", ChineseHoliday != string.Empty ? "[农]" + ChineseHoliday : "");

            //下个农历和公历节日
            string ChineseHolidayFourNextDay = chineseAlmanac.ChineseHolidayFourNextDay;
            string HolidayFourNextDay = chineseAlmanac.HolidayFourNextDay;
            sb.Append("阳历：" + chineseCalendar.DateString + " " + chineseCalendar.WeekDayStr + "\r\n");
            sb.Append("农历：" + chineseCalendar.ChineseDateString + "\r\n");
            // The time text comes from a second read of DateTime.Now, so it can differ slightly
            // from dt, which the hour name derives from.
            sb.Append("时辰：" + chineseCalendar.ChineseHour + " " + DateTime.Now.ToShortTimeString() + "\r\n");
            sb.Append("属相：" + chineseCalendar.AnimalString + "\r\n");
            sb.Append("节日[公]：" + Holiday + "\r\n");
            sb.Append("节日[农]：" + ChineseHoliday + "\r\n");
            sb.Append("下个节日[公]：" + HolidayFourNextDay + "\r\n");
            sb.Append("下个节日[农]：" + ChineseHolidayFourNextDay + "\r\n");
            sb.Append("节气：" + chineseCalendar.ChineseTwentyFourDay + "\r\n");
            sb.Append("前个节气：" + chineseCalendar.ChineseTwentyFourPrevDay + "\r\n");
            sb.Append("下个节气：" + chineseCalendar.ChineseTwentyFourNextDay + "\r\n");
            sb.Append("干支：" + chineseCalendar.GanZhiDateString + "\r\n");
            sb.Append("星座：" + chineseCalendar.Constellation + "\r\n");
            sb.Append("星宿：" + chineseAlmanac.XingXiu + "\r\n");
            // Environment.NewLine is "\r\n" on Windows, matching the explicit line breaks above.
            sb.Append("月相：" + chineseAlmanac.MoonName + System.Environment.NewLine);
            sb.Append("月名：" + chineseAlmanac.ChineseMonthPronoun + System.Environment.NewLine);
            sb.Append("九星：" + chineseAlmanac.JiuXing + System.Environment.NewLine);
            sb.Append("十二建星：" + chineseAlmanac.ShiErJianXing + "日" + System.Environment.NewLine);
            sb.Append("六耀：" + chineseAlmanac.LiuYao + System.Environment.NewLine);
            sb.Append("几牛耕田：" + chineseAlmanac.LiuGenTian + System.Environment.NewLine);
            sb.Append("几龙治水：" + chineseAlmanac.LongZhiShui + System.Environment.NewLine);
            sb.Append("吉神方位：" + chineseAlmanac.LuckyDeity + System.Environment.NewLine);
            sb.Append("岁煞：" + chineseAlmanac.SuiSha + System.Environment.NewLine);
            sb.Append("彭祖百忌：" + chineseAlmanac.PengZuBaiJi + System.Environment.NewLine);
            sb.Append("日禄：" + chineseAlmanac.RiLu + System.Environment.NewLine);
            sb.Append("七十二候：" + chineseAlmanac.WuHou + System.Environment.NewLine);
            sb.Append("相冲：" + chineseAlmanac.XiangChong + System.Environment.NewLine);
            sb.Append("值日星神：" + chineseAlmanac.XingShen + System.Environment.NewLine);
            string yijibao = chineseAlmanac.YiJi;
            // The 宜/忌 lines are added only when a '|' occurs after the first character. For
            // example, "宜：A|忌：B" loses its labels and splits to ["A", "B"], so index 1 exists.
            // Without a separator, both lines are omitted.
            if (yijibao.IndexOf("|") > 0)
            {
                string[] abstring = yijibao.Replace("宜：", "").Replace("忌：", "").Split('|');
                sb.Append("宜：" + abstring[0] + System.Environment.NewLine);
                sb.Append("忌：" + abstring[1] + System.Environment.NewLine);
            }
            // Passes 1.0 so the light layer covers the full width of the card.
            ShowLrc(sb.ToString(), 1.0f);
        }

        /// <summary>
        /// Designer components are disposed first, then the base form. After that, the font and
        /// both bitmaps are released; BP is also the BackgroundImage, so it is freed only once the
        /// form is torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                FT.Dispose();
                BP?.Dispose();
                SecondStringBP?.Dispose();
            }
        }

        /// <summary>
        /// Sets a 342×224 client area, which ShowLrc uses as the bitmap size, and wires the Load
        /// handler that builds and draws the text.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 224);
            this.Name = "FrmDateAndTime";
            this.Text = "FrmDateAndTime";
            this.Load += new System.EventHandler(this.FrmDateAndTime_Load);
            this.ResumeLayout(false);
        }
    }
}
