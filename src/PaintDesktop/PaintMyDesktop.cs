using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PaintDesktop
{
    /// <summary>
    /// The desktop as its wallpaper paints it, and a test of two pictures for sameness.
    /// </summary>
    public static class PaintMyDesktop
    {
        /// <summary>
        /// The wallpaper Windows keeps (the Desktop key's Wallpaper, or else the transcoded
        /// wallpaper file) stretched over the primary screen; the plain desktop colour without one.
        /// </summary>
        public static Image Paint()
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            var desktop = new Bitmap(screen.Width, screen.Height);
            string path;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop"))
            {
                path = key?.GetValue("Wallpaper") as string;
            }
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                path = Environment.ExpandEnvironmentVariables(@"%Appdata%\Microsoft\Windows\Themes\TranscodedWallpaper");
            }
            using (Graphics g = Graphics.FromImage(desktop))
            {
                g.Clear(SystemColors.Desktop);
                if (File.Exists(path))
                {
                    using (var wallpaper = new Bitmap(new MemoryStream(File.ReadAllBytes(path))))
                    {
                        g.DrawImage(wallpaper, new Rectangle(0, 0, screen.Width, screen.Height));
                    }
                }
            }
            return desktop;
        }

        /// <summary>Whether both pictures have the same size and the same pixels.</summary>
        public static bool IsSameImage(Image first, Image second)
        {
            if (first == null || second == null || first.Size != second.Size)
            {
                return first == null && second == null;
            }
            using (var a = new Bitmap(first))
            using (var b = new Bitmap(second))
            {
                for (int x = 0; x < a.Width; x++)
                {
                    for (int y = 0; y < a.Height; y++)
                    {
                        if (a.GetPixel(x, y) != b.GetPixel(x, y)) return false;
                    }
                }
            }
            return true;
        }
    }
}
