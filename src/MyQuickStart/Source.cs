/*
 * Picks an accent color on demand and offers drawing and string helpers beside it. MakeNextColor,
 * only while desktop composition is on, sets the shared V.RainbowColor according to iColorMode: a
 * random color, the next entry of V.Colors, the current wallpaper, or the foreground window's
 * screen image or icon. For the image sources it reduces the image to a small bitmap, averages its
 * pixels and then keeps either the average or only its largest channel, as iColorCalcMode selects.
 * V's static fields hold both the settings and the state between calls, including the last
 * wallpaper write time and the last foreground window handle, so an unchanged source is skipped.
 * Separately, pictrueMode draws one bitmap into another in one of four layouts, and
 * EncryptionHelper converts strings to Base64 DES ciphertext and back with a fixed key and IV.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using AeroRainbow;



namespace MyQuickStart
{
    /// <summary>
    /// Draws SourceBmp onto TargetBmp in place; the caller owns and disposes both bitmaps.
    /// </summary>
    class pictrueMode
    {
        /// <summary>
        /// 图片铺满整个指定区域
        /// </summary>
        /// <param name="SourceBmp">需要载入的图片</param>
        /// <param name="TargetBmp">目标区域</param>
        public void Image_FillRect(Bitmap SourceBmp, Bitmap TargetBmp,FillMode _FillMode)
        {
            // Any drawing exception is caught and only its message is written to the console, so
            // TargetBmp may be left untouched or partly drawn.
            try
            {
                switch (_FillMode)
                {
                    case FillMode.Title:
                        // Title tiles the source from the target's top-left corner; a 100x100
                        // source on a 250x150 target shows 2.5 tiles across and 1.5 down.
                        using (TextureBrush brush = new TextureBrush(SourceBmp))
                        {
                            brush.WrapMode = System.Drawing.Drawing2D.WrapMode.Tile;
                            using (Graphics g = Graphics.FromImage(TargetBmp))
                            {
                                g.FillRectangle(brush, new Rectangle(0, 0, TargetBmp.Width, TargetBmp.Height));
                            }
                        }
                        break;
                    case FillMode.Center:
                        int StartX, StartY;
                        using (Graphics g = Graphics.FromImage(TargetBmp))
                        {
                            // When the source is larger than the target the offset goes negative
                            // and the source is clipped equally on both sides; a 300-wide source
                            // on a 200-wide target gets StartX = -50.
                            StartX = (TargetBmp.Width - SourceBmp.Width) / 2;
                            StartY = (TargetBmp.Height - SourceBmp.Height) / 2;
                            g.DrawImage(SourceBmp, new Rectangle(StartX, StartY, SourceBmp.Width, SourceBmp.Height),
                                new Rectangle(0, 0, SourceBmp.Width, SourceBmp.Height), GraphicsUnit.Pixel);
                        }
                        break;
                    case FillMode.Struk:
                        using (Graphics g = Graphics.FromImage(TargetBmp))
                        {
                            // Struk stretches the whole source to the target size, so the aspect
                            // ratio is not kept.
                            g.DrawImage(SourceBmp, new Rectangle(0, 0, TargetBmp.Width, TargetBmp.Height),
                                new Rectangle(0, 0, SourceBmp.Width, SourceBmp.Height), GraphicsUnit.Pixel);
                        }
                        break;
                    case FillMode.Zoom:
                        // Zoom only shrinks, keeping the aspect ratio; a source that already fits
                        // is centered at its own size.
                        double Scale = 0;
                        int NewWidth = SourceBmp.Width, NewHeight = SourceBmp.Height, NewStartX, NewStartY;

                        // Width is fitted first: a 400x300 source on a 200x200 target gives Scale
                        // 0.5 and 200x150, which then passes the height check and is placed at
                        // offset (0, 25).
                        if (NewWidth > TargetBmp.Width)
                        {
                            Scale = System.Convert.ToDouble(TargetBmp.Width) / System.Convert.ToDouble(NewWidth);
                            NewWidth = (int)(NewWidth * Scale);
                            NewHeight = (int)(NewHeight * Scale);
                        }
                        // Catches sources that are still too tall after the width fit, or that
                        // were only too tall; a 100x400 source on a 200x200 target becomes 50x200.
                        if (NewHeight > TargetBmp.Height)
                        {
                            Scale = System.Convert.ToDouble(TargetBmp.Height) / System.Convert.ToDouble(NewHeight);
                            NewWidth = (int)(NewWidth * Scale);
                            NewHeight = (int)(NewHeight * Scale); ;
                        }
                        // The (int) casts truncate, so a very thin source can shrink to a zero
                        // width or height, which the Bitmap constructor rejects with an exception
                        // that the outer catch absorbs.
                        using (Bitmap NewBmp = new Bitmap(NewWidth, NewHeight))
                        {
                            using (Graphics g = Graphics.FromImage(NewBmp))
                            {
                                g.DrawImage(SourceBmp, new Rectangle(0, 0, NewWidth, NewHeight),
                                    new Rectangle(0, 0, SourceBmp.Width, SourceBmp.Height), GraphicsUnit.Pixel);
                                using (Graphics fg = Graphics.FromImage(TargetBmp))
                                {
                                    NewStartX = (TargetBmp.Width - NewWidth) / 2;
                                    NewStartY = (TargetBmp.Height - NewHeight) / 2;
                                    fg.DrawImage(NewBmp, new Rectangle(NewStartX, NewStartY, NewWidth, NewHeight),
                                        new Rectangle(0, 0, NewWidth, NewHeight), GraphicsUnit.Pixel);
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception e) { Console.WriteLine(e.Message); }

        }
        /// <summary>
        /// Selects the branch of Image_FillRect; a value outside these four draws nothing.
        /// </summary>
        public enum FillMode
        {
            Title, Center, Struk, Zoom
        }
    }
}

namespace AeroRainbow
{
    /// <summary>
    /// Win32 declarations used to find the foreground window, its rectangle and its icon.
    /// </summary>
    public class User32
    {
        /// <summary>
        /// Sequential layout makes the four ints match the Win32 RECT that GetWindowRect fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;		        // x position of upper-left corner 
            public int top;                 // y position of upper-left corner 
            public int right;               // x position of lower-right corner 
            public int bottom;              // y position of lower-right corner 
        }
        /// <summary>
        /// The GCL_ values are nIndex arguments for GetClassLong/GetClassLongPtr, and WM_GETICON is
        /// the message id sent through DLL.SendMessage.
        /// </summary>
        public const Int32 GCL_HICONSM = -34;
        public const Int32 GCL_HICON = -14;
        public const Int32 WM_GETICON = 0x7F;

        /// <summary>
        /// CaptureActiveWindow calls GetClassLong when IntPtr.Size is 4 and GetClassLongPtr
        /// otherwise.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetClassLong")]
        public static extern IntPtr GetClassLong(IntPtr hWnd, Int32 nIndex);
        [DllImport("user32.dll", EntryPoint = "GetClassLongPtr")]
        public static extern IntPtr GetClassLongPtr(IntPtr hWnd, Int32 nIndex);
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, ref RECT rect);

    }
    /// <summary>
    /// Static settings and running state shared by MakeNextColor and its callers.
    /// </summary>
    public static class V
    {
        /// <summary>
        /// The INI file sits in the executable's own directory.
        /// </summary>
        public static string cIniPath = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\AeroRainbow.ini";

        /// <summary>
        /// Values for iColorMode, each matched by one case in MakeNextColor.
        /// </summary>
        public const int COLOR_RANDOM = 0;
        public const int COLOR_LIST = 1;
        public const int COLOR_WALLPAPER = 2;
        public const int COLOR_ACTIVEWINDOW = 3;

        /// <summary>
        /// Values for iColorCalcMode, used by the wallpaper and active-window cases.
        /// </summary>
        public const int COLORCALCMODE_DOMINATE = 0;
        public const int COLORCALCMODE_AVERAGE = 1;

        public static int iColorCalcMode = 0;

        public static int iUIShow = 0;

        public static int iColorMode = 0;
        /// <summary>
        /// Index of the color last taken from Colors; MakeNextColor advances it before reading, so
        /// starting at 0 the first call yields Colors[1] when the list has more than one entry.
        /// </summary>
        public static int iColorIndex = 0;
        /// <summary>
        /// Must be non-empty when iColorMode is COLOR_LIST: with zero entries the index resets to 0
        /// and Colors[0] throws, and that branch has no catch.
        /// </summary>
        public static List<Color> Colors = new List<Color>();

        public static bool lTrayIcon = false;

        /// <summary>
        /// When true, the active-window mode reads the window's icon instead of a screenshot of the
        /// window.
        /// </summary>
        public static bool lWindowIconColor = false;

        /// <summary>
        /// Result of MakeNextColor; it keeps its old value whenever a call skips or fails.
        /// </summary>
        public static Color RainbowColor;
        public static System.Windows.Forms.Timer RainbowTimer;
        public static System.Windows.Forms.Timer WallpaperTimer;
        /// <summary>
        /// Write time of the wallpaper file already turned into a color; MinValue makes the first
        /// call always compute.
        /// </summary>
        static DateTime dtWalppaper = DateTime.MinValue;

        /// <summary>
        /// Last foreground window handle processed; the active-window color is recomputed only when
        /// this changes.
        /// </summary>
        static IntPtr _handle = (IntPtr)0;

        /// <summary>
        /// Returns null for a zero handle, otherwise a new bitmap that the caller must dispose: the
        /// window's on-screen pixels or its icon, depending on lWindowIconColor.
        /// </summary>
        static System.Drawing.Bitmap CaptureActiveWindow(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            if (!lWindowIconColor)
            {
                User32.RECT rc = new User32.RECT();
                User32.GetWindowRect(handle, ref rc);

                // A minimized or zero-sized window gives a zero width or height, which the Bitmap
                // constructor rejects; MakeNextColor's catch absorbs that.
                int width = rc.right - rc.left;
                int height = rc.bottom - rc.top;

                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(width, height);
                Rectangle bounds = new System.Drawing.Rectangle(new System.Drawing.Point(rc.top, rc.left), new System.Drawing.Size(width, height));
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    // Copies the screen area starting at the window's top-left screen corner into
                    // the bitmap's origin; only bounds.Size is used here.
                    graphics.CopyFromScreen(new System.Drawing.Point(rc.left, rc.top), System.Drawing.Point.Empty, bounds.Size);
                }
                return bitmap;
            }
            else
            {
                // Asks the window itself for its icon first and falls back to the icon registered
                // with its window class when the reply is zero.
                IntPtr result = (IntPtr)(long)DLL.SendMessage(handle, User32.WM_GETICON, 2, 0);
                if (result == IntPtr.Zero)
                {
                    if (IntPtr.Size == 4)
                    {
                        result = User32.GetClassLong(handle, User32.GCL_HICON);
                    }
                    else
                    {
                        result = User32.GetClassLongPtr(handle, User32.GCL_HICON);
                    }
                }
                // ToBitmap yields a separate bitmap that the caller disposes.
                return System.Drawing.Icon.FromHandle(result).ToBitmap();
            }
        }


        /// <summary>
        /// Does nothing when composition is off or the query fails; the image cases also leave
        /// RainbowColor as is when their source has not changed.
        /// </summary>
        public static void MakeNextColor()
        {
            if (DWM.DwmIsCompositionEnabled())
            {
                switch (iColorMode)
                {
                    case COLOR_RANDOM:
                        {
                            // Random's upper bound is exclusive, so each channel falls in 1..254.
                            Random rd = new Random();
                            RainbowColor = Color.FromArgb(rd.Next(1, 255), rd.Next(1, 255), rd.Next(1, 255));
                        }
                        break;
                    case COLOR_LIST:
                        {
                            // Wraps to the start: with 3 colors and index 2 the next index is 0.
                            iColorIndex = iColorIndex < (Colors.Count - 1) ? iColorIndex + 1 : 0;
                            RainbowColor = Colors[iColorIndex];
                        }
                        break;
                    case COLOR_WALLPAPER:
                        {
                            string _path = "";
                            try
                            {
                                // The wallpaper path comes from the current user's Desktop
                                // registry key; if the key is missing or reading throws, a default
                                // Windows image path is used instead.
                                Microsoft.Win32.RegistryKey wpKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop");
                                if (wpKey == null) throw new Exception("Fail");
                                _path = wpKey.GetValue("Wallpaper", "").ToString();
                                wpKey.Close();
                            }
                            catch
                            {
                                _path = System.Environment.ExpandEnvironmentVariables(@"%windir%\web\wallpaper\Windows\img0.jpg");
                            }
                            // A path that does not exist leaves the color unchanged.
                            if (!System.IO.File.Exists(_path))
                                break;

                            try
                            {
                                // Recomputes only when the file's last write time differs from the
                                // one already processed.
                                DateTime _dt = System.IO.File.GetLastWriteTime(_path);
                                if (!_dt.Equals(dtWalppaper))
                                {
                                    var oImage = new Bitmap(_path);
                                    Bitmap _wp;
                                    // Reduces the wallpaper to 32x32 so that at most 1024 pixels
                                    // are summed; the abort callback is required by
                                    // GetThumbnailImage.
                                    using (Image thumbnail = oImage.GetThumbnailImage(32, 32, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero))
                                        _wp = new Bitmap(thumbnail);
                                    oImage.Dispose();
                                    int R = 0, G = 0, B = 0, Count = 0;

                                    // The sums stay small: at most 1024 × 255 = 261120 per
                                    // channel. DoEvents keeps the UI pumping messages during the
                                    // loop, so other handlers can run in the middle of this call.
                                    for (int x = 0; x < 32; x++)
                                    {
                                        for (int y = 0; y < 32; y++)
                                        {
                                            System.Windows.Forms.Application.DoEvents();
                                            Color pxl = _wp.GetPixel(x, y);
                                            R += pxl.R;
                                            G += pxl.G;
                                            B += pxl.B;
                                            Count++;
                                        }
                                    }
                                    _wp.Dispose();

                                    // Integer division truncates: a red sum of 130000 over 1024
                                    // pixels gives 126.
                                    R = R / Count;
                                    G = G / Count;
                                    B = B / Count;

                                    // Recorded only after the pixels were read, so a failed
                                    // attempt is retried on the next call.
                                    dtWalppaper = _dt;

                                    switch (iColorCalcMode)
                                    {
                                        case COLORCALCMODE_DOMINATE:
                                            // Keeps only the largest channel. On ties the later
                                            // checks overwrite the earlier ones, so blue beats
                                            // green and green beats red: an average of (120, 120,
                                            // 80) gives (0, 120, 0).
                                            var max = Math.Max(R, Math.Max(G, B));
                                            if (max == R)
                                            {
                                                RainbowColor = Color.FromArgb(255, R, 0, 0);
                                            }
                                            if (max == G)
                                            {
                                                RainbowColor = Color.FromArgb(255, 0, G, 0);
                                            }
                                            if (max == B)
                                            {
                                                RainbowColor = Color.FromArgb(255, 0, 0, B);
                                            }
                                            break;
                                        case COLORCALCMODE_AVERAGE:
                                            RainbowColor = Color.FromArgb(255, R, G, B);
                                            break;
                                    }
                                }
                            }
                            catch { }
                        }
                        break;

                    case COLOR_ACTIVEWINDOW:
                        {
                            try
                            {
                                // Only a change of foreground window triggers a new capture.
                                IntPtr cw = User32.GetForegroundWindow();
                                if (_handle != cw)
                                {
                                    // The handle is stored before the capture, so a capture that
                                    // throws is not retried until a different window comes to the
                                    // front.
                                    _handle = cw;
                                    var _oImg = CaptureActiveWindow(_handle);
                                    Bitmap _wp;
                                    // A screenshot is reduced to 32x32, while an icon is used at
                                    // its own size, which is why the loops below use the bitmap's
                                    // real dimensions.
                                    if (!lWindowIconColor)
                                        using (Image thumbnail = _oImg.GetThumbnailImage(32, 32, new Image.GetThumbnailImageAbort(ThumbnailCallback), IntPtr.Zero))
                                            _wp = new Bitmap(thumbnail);
                                    else
                                        _wp = new Bitmap(_oImg);

                                    _oImg.Dispose();

                                    int R = 0, G = 0, B = 0, Count = 0;

                                    for (int x = 0; x < _wp.Width; x++)
                                    {
                                        for (int y = 0; y < _wp.Height; y++)
                                        {
                                            System.Windows.Forms.Application.DoEvents();
                                            Color pxl = _wp.GetPixel(x, y);
                                            R += pxl.R;
                                            G += pxl.G;
                                            B += pxl.B;
                                            Count++;
                                        }
                                    }
                                    _wp.Dispose();

                                    R = R / Count;
                                    G = G / Count;
                                    B = B / Count;

                                    switch (iColorCalcMode)
                                    {
                                        case COLORCALCMODE_DOMINATE:
                                            var max = Math.Max(R, Math.Max(G, B));
                                            if (max == R)
                                            {
                                                RainbowColor = Color.FromArgb(255, R, 0, 0);
                                            }
                                            if (max == G)
                                            {
                                                RainbowColor = Color.FromArgb(255, 0, G, 0);
                                            }
                                            if (max == B)
                                            {
                                                RainbowColor = Color.FromArgb(255, 0, 0, B);
                                            }
                                            break;
                                        case COLORCALCMODE_AVERAGE:
                                            RainbowColor = Color.FromArgb(255, R, G, B);
                                            break;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                        break;
                }

            }

        }

        /// <summary>
        /// Always returns false, so GetThumbnailImage never aborts.
        /// </summary>
        private static bool ThumbnailCallback() { return false; }
    }
}



namespace ReadWriteIni
{
    /// <summary>
    /// 加密及解密帮助类
    /// </summary>
    class EncryptionHelper
    {
        /// <summary>
        /// 解密字符串
        /// </summary>
        /// <param name="sString">要解密的内容</param>
        /// <returns></returns>
        public static string DecryptString(string sString)
        {
            // Null or empty input returns an empty string. Other input must be valid Base64 of DES
            // ciphertext made with the same key and IV, or the decode or decrypt step throws to
            // the caller.
            if (sString != null && !string.Empty.Equals(sString))
            {
                byte[] bt = new byte[sString.Length];
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                bt = Convert.FromBase64String(sString);
                MemoryStream ms = new MemoryStream();
                CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateDecryptor(ArrKey, ArrIv), CryptoStreamMode.Write);
                cst.Write(bt, 0, bt.Length);
                // FlushFinalBlock processes the last block and strips its padding before the bytes
                // are read back.
                cst.FlushFinalBlock();
                cst.Close();
                ms.Close();
                // MemoryStream.ToArray still returns the contents after the stream is closed.
                return Encoding.UTF8.GetString(ms.ToArray());
            }
            return string.Empty;
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        /// <param name="sString">要加密的内容</param>
        /// <returns></returns>
        public static string EncryptString(string sString)
        {
            // An empty string is returned unchanged, so it round-trips through DecryptString. Null
            // input throws here.
            if (sString.Equals(string.Empty))
            {
                return sString;
            }
            else
            {
                DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
                byte[] bt = Encoding.UTF8.GetBytes(sString);
                MemoryStream ms = new MemoryStream();
                CryptoStream cst = new CryptoStream(ms, cryptoProvider.CreateEncryptor(ArrKey, ArrIv), CryptoStreamMode.Write);
                cst.Write(bt, 0, bt.Length);
                cst.FlushFinalBlock();
                cst.Close();
                ms.Close();
                // DES works on 8-byte blocks with padding, so "abc" (3 bytes) becomes 8 bytes and
                // 12 Base64 characters, and an 8-byte input becomes 16 bytes and 24 characters.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// <para>加密密钥</para>
        /// <para>目前不支持自定义秘钥</para>
        /// </summary>
        /// <remarks>8位，必须是8位</remarks>
        private static readonly byte[] ArrKey = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
        /// <summary>
        /// <para>加密向量</para>
        /// <para>目前不支持自定义秘钥</para>
        /// </summary>
        /// <remarks>8位，必须是8位</remarks>
        private static readonly byte[] ArrIv = { 0x10, 0x32, 0x54, 0x76, 0x98, 0xBA, 0xDC, 0xFE };
    }
}

namespace AeroRainbow
{
    /// <summary>
    /// SendMessage with int arguments, used by CaptureActiveWindow to query a window's icon.
    /// </summary>
    public class DLL
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }

    /// <summary>
    /// Wraps the composition check that gates MakeNextColor.
    /// </summary>
    public class DWM
    {
        [DllImport("dwmapi.dll", EntryPoint = "DwmIsCompositionEnabled")]
        private static extern int IsCompositionEnabled(out bool enabled);

        public static bool DwmIsCompositionEnabled()
        {
            bool enabled;
            // True only when the call returns 0 (S_OK) and reports composition as enabled; any
            // failure code counts as disabled.
            return IsCompositionEnabled(out enabled) == 0 && enabled;
        }
    }
}
