/*
 * Shows a bitmap as a layered window through GDI, so the bitmap's own per-pixel alpha decides what
 * shows of the window and of the desktop behind it. DrawBP copies the picture into a memory device
 * context made for the screen and passes it to UpdateLayeredWindow at the form's current position.
 * It then frees every GDI handle it took. The form must already be a layered window for this to
 * take effect.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// Windows drawn like desktop lyrics: a layered window shows a picture with its own
    /// transparency, and is dragged by any point of it.
    /// </summary>
    public static class DesktopLyrics
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X, Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SIZE
        {
            public int Cx, Cy;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct BLENDFUNCTION
        {
            public byte BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat;
        }

        private const int ULW_ALPHA = 2;
        private const byte AC_SRC_ALPHA = 1;

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteDC(IntPtr hDC);

        [DllImport("user32.dll")]
        private static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref POINT pptDst, ref SIZE psize,
            IntPtr hdcSrc, ref POINT pptSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern int SendMessage(int hWnd, int msg, int wParam, int lParam);

        /// <summary>
        /// Shows the picture as the whole of the layered window, at its transparency and the
        /// given opacity.
        /// </summary>
        public static void DrawBP(Form form, Bitmap bitmap, byte opacity)
        {
            IntPtr screen = GetDC(IntPtr.Zero);
            IntPtr memory = CreateCompatibleDC(screen);
            // A fully transparent background colour lets the bitmap's alpha channel carry into the
            // GDI handle.
            IntPtr picture = bitmap.GetHbitmap(Color.FromArgb(0));
            IntPtr old = SelectObject(memory, picture);
            try
            {
                var size = new SIZE { Cx = bitmap.Width, Cy = bitmap.Height };
                var source = new POINT();
                var place = new POINT { X = form.Left, Y = form.Top };
                // AC_SRC_ALPHA makes each pixel's alpha count, and opacity scales the whole
                // picture on top of that: 255 shows it as drawn, 128 at about half. BlendOp stays
                // 0, the source-over blend.
                var blend = new BLENDFUNCTION { SourceConstantAlpha = opacity, AlphaFormat = AC_SRC_ALPHA };
                // The window takes the bitmap's size and keeps its place. The key colour 0 is
                // ignored because only ULW_ALPHA is passed.
                UpdateLayeredWindow(form.Handle, screen, ref place, ref size, memory, ref source, 0, ref blend, ULW_ALPHA);
            }
            finally
            {
                // The old object goes back into the memory context before the bitmap is deleted,
                // because a bitmap still selected into a DC is not freed.
                SelectObject(memory, old);
                DeleteObject(picture);
                DeleteDC(memory);
                ReleaseDC(IntPtr.Zero, screen);
            }
        }
    }
}
