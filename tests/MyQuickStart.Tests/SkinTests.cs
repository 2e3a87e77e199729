/*
 * Tests for the panel's skin: a chosen picture, a colour or wallpaper that follows the system, the
 * font colour, and the image helpers behind them. Pictures are written as temporary PNGs whose top
 * and bottom halves differ, so a single pixel shows which part of the source landed where. The
 * system settings are changed through the current user's registry and the transcoded wallpaper
 * file, and Host.Pump waits for the panel to notice each change. Every test that touches files or
 * the registry puts them back in a finally block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Win32;
using MyQuickStart.Class;
using MyQuickStart.Frm;
using PaintDesktop;
using Xunit;

namespace MyQuickStart.Tests
{
    /// <summary>"Skins: picture, automatic colour or wallpaper, font colour".</summary>
    public class SkinTests
    {
        /// <summary>
        /// The bottom band has height minus half the height, so an odd height such as 5 gives rows
        /// 0–1 the top colour and rows 2–4 the bottom colour with no gap.
        /// </summary>
        private static string PictureFile(Color top, Color bottom, int width = 40, int height = 40)
        {
            string file = Path.Combine(Path.GetTempPath(), "mqs-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.FillRectangle(new SolidBrush(top), 0, 0, width, height / 2);
                    g.FillRectangle(new SolidBrush(bottom), 0, height / 2, width, height - height / 2);
                }
                bitmap.Save(file, ImageFormat.Png);
            }
            return file;
        }

        /// <summary>
        /// Reads the panel's shared background image at a point and returns it as an ARGB integer,
        /// so colours compare by value.
        /// </summary>
        private static int Pixel(int x, int y)
        {
            return ((Bitmap)FrmMain.Image).GetPixel(x, y).ToArgb();
        }

        [Fact]
        public void 换肤DrawsTheChosenPictureAndKeepsIt_CancelChangesNothing()
        {
            Host.Reset();
            // This is where the panel keeps a chosen picture; the test expects it to be created
            // and to match the picked file byte for byte.
            string kept = Path.Combine(Host.AppDir, "Background", "backGround");
            var panel = Host.StartPanel();
            string picture = PictureFile(Color.Red, Color.Red);
            try
            {
                // The click opens a file dialog that Host.Answer fills with "Open" and the picture
                // path.
                Host.Answer(() => Host.Call(panel, "lblSkinSet_Click", panel, EventArgs.Empty), "Open", picture);
                Assert.True(File.Exists(kept));
                Assert.Equal(Color.Red.ToArgb(), Pixel(10, 10));
                Assert.True(FrmMain.BoDeactivate);
                // The panel is restarted, and the red background must come back from the kept file
                // within three seconds.
                Host.End(panel);
                panel = Host.StartPanel();
                Assert.True(Host.Pump(() => Pixel(10, 10) == Color.Red.ToArgb(), 3000));

                // After a cancelled dialog, the colour and the kept file must both stay as they
                // were.
                Host.Answer(() => Host.Call(panel, "lblSkinSet_Click", panel, EventArgs.Empty), "Cancel");
                Assert.Equal(Color.Red.ToArgb(), Pixel(10, 10));
                Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(kept));

                // Without a Background folder the picture is kept in a new one.
                string background = Path.GetDirectoryName(kept);
                // The folder is moved aside rather than deleted, and the finally block removes any
                // new folder before moving it back.
                Directory.Move(background, background + ".away");
                try
                {
                    Host.Answer(() => Host.Call(panel, "lblSkinSet_Click", panel, EventArgs.Empty), "Open", picture);
                    Assert.Equal(File.ReadAllBytes(picture), File.ReadAllBytes(kept));
                }
                finally
                {
                    if (Directory.Exists(background)) Directory.Delete(background, true);
                    Directory.Move(background + ".away", background);
                }
            }
            finally
            {
                File.Delete(kept);
                File.Delete(picture);
                Host.End(panel);
            }
        }

        /// <summary>
        /// CreateSubKey opens the key or creates it. A null value deletes the name, and passing
        /// false means a missing name does not throw.
        /// </summary>
        private static void Registry(string key, string name, object value)
        {
            using (RegistryKey opened = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key))
            {
                if (value == null) opened.DeleteValue(name, false);
                else opened.SetValue(name, value);
            }
        }

        [Fact]
        public void TheAutomaticColourFillsThePanelAndFollowsTheSystem()
        {
            Host.Reset();
            // The ARGB value 0xC000FF00 has alpha C0 and RGB 00FF00. The panel is expected to
            // paint opaque Color.Lime, so the alpha part is dropped.
            Registry(@"Software\Microsoft\Windows\DWM", "ColorizationColor", unchecked((int)0xC000FF00));
            Host.Set("QuickStartSet", "AutoSkinColor", "True");
            var panel = Host.StartPanel();
            try
            {
                Assert.True(Host.Pump(() => Pixel(100, 100) == Color.Lime.ToArgb(), 3000));
                // Changing the registry value to opaque blue must repaint the panel within four
                // seconds, without a restart.
                Registry(@"Software\Microsoft\Windows\DWM", "ColorizationColor", unchecked((int)0xFF0000FF));
                Assert.True(Host.Pump(() => Pixel(100, 100) == Color.Blue.ToArgb(), 4000));
            }
            finally
            {
                Registry(@"Software\Microsoft\Windows\DWM", "ColorizationColor", null);
                Host.End(panel);
            }
        }

        [Fact]
        public void TheAutomaticWallpaperShowsThePartUnderThePanelAndFollowsAChange()
        {
            Host.Reset();
            var screen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // Both pictures are screen-sized, so the panel's cut of the wallpaper lines up pixel
            // for pixel with screen coordinates.
            string first = PictureFile(Color.Black, Color.Yellow, screen.Width, screen.Height);
            string second = PictureFile(Color.White, Color.White, screen.Width, screen.Height);
            string transcoded = Environment.ExpandEnvironmentVariables(@"%Appdata%/Microsoft/Windows/Themes/TranscodedWallpaper");
            Directory.CreateDirectory(Path.GetDirectoryName(transcoded));
            File.Copy(first, transcoded, true);
            Registry(@"Control Panel\Desktop", "Wallpaper", first);
            Host.Set("QuickStartSet", "AutoSkinBackground", "True");
            var panel = Host.StartPanel();
            try
            {
                // The panel image sits at the bottom of the working area, so image row y shows
                // screen row y + top. The black-to-yellow edge at screen.Height / 2 is therefore
                // checked five rows above and five rows below in image rows.
                int top = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Bottom - FrmMain.Image.Height;
                Assert.Equal(Color.Black.ToArgb(), Pixel(10, screen.Height / 2 - top - 5));
                Assert.Equal(Color.Yellow.ToArgb(), Pixel(10, screen.Height / 2 - top + 5));
                Registry(@"Control Panel\Desktop", "Wallpaper", second);
                File.Copy(second, transcoded, true);
                // The write time is pushed a minute ahead, so the copy counts as a newer file even
                // if the clock has not moved since the first copy.
                File.SetLastWriteTime(transcoded, DateTime.Now.AddMinutes(1));
                Assert.True(Host.Pump(() => Pixel(10, 10) == Color.White.ToArgb(), 4000));
            }
            finally
            {
                Registry(@"Control Panel\Desktop", "Wallpaper", null);
                File.Delete(transcoded);
                Host.End(panel);
            }
        }

        [Fact]
        public void TheFontColourColoursTheTextAndPicksTheGlassPicture()
        {
            Host.Reset();
            Host.Set("QuickStartSet", "SkinForeColor", "Black");
            var panel = Host.StartPanel();
            Assert.Equal(Color.Black.ToArgb(), Host.Field<System.Windows.Forms.Label>(panel, "lblSet").ForeColor.ToArgb());
            // A black font colour must again give a glass picture whose first pixel is white.
            Assert.Equal(Color.White.ToArgb(), ((Bitmap)CrystalGlassButton.GlassButtonStyle.DrawBg).GetPixel(0, 0).ToArgb());
            Host.End(panel);
        }

        [Fact]
        public void FillModesPartsAndSameness()
        {
            // The 4×4 source has red rows 0–1 and blue rows 2–3, and each fill mode is drawn onto
            // an empty 8×8 target.
            var source = new Bitmap(PictureFile(Color.Red, Color.Blue, 4, 4));
            Func<string, Bitmap> fill = mode =>
            {
                var target = new Bitmap(8, 8);
                var modeType = typeof(FrmMain).Assembly.GetType("MyQuickStart.pictrueMode");
                var fillMode = Enum.Parse(modeType.GetNestedType("FillMode"), mode);
                // The mode type and its FillMode enum are looked up by name, and a non-public
                // instance is created to call Image_FillRect by reflection.
                Host.Call(Activator.CreateInstance(modeType, true), "Image_FillRect", source, target, fillMode);
                return target;
            };
            Bitmap tiled = fill("Title");
            // When tiling, row 5 is source row 5 mod 4 = 1, so red, and row 6 is source row 2, so
            // blue.
            Assert.Equal(Color.Red.ToArgb(), tiled.GetPixel(2, 5).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), tiled.GetPixel(2, 6).ToArgb());
            Bitmap centred = fill("Center");
            // Centred, the 4×4 source lands at offset (2,2), so the corner stays transparent and
            // (2,2) is the source's red top-left.
            Assert.Equal(0, centred.GetPixel(0, 0).A);
            Assert.Equal(Color.Red.ToArgb(), centred.GetPixel(2, 2).ToArgb());
            Bitmap stretched = fill("Struk");
            // Stretched by 2, target rows 0–3 come from red and rows 4–7 from blue.
            Assert.Equal(Color.Red.ToArgb(), stretched.GetPixel(1, 1).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), stretched.GetPixel(6, 6).ToArgb());
            Bitmap zoomed = fill("Zoom");
            // Zoom on a square source into a square target gives the same 2× scale, so the
            // red–blue edge falls between rows 3 and 4.
            Assert.Equal(Color.Red.ToArgb(), zoomed.GetPixel(3, 3).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), zoomed.GetPixel(3, 4).ToArgb());

            // From a 10×10 picture with red rows 0–4 and blue rows 5–9, a 4×3 cut is expected
            // whose row 0 is red and row 1 is blue, which fits a cut starting at source row 4.
            var part = (Bitmap)Share.GetPartOfImage(new Bitmap(PictureFile(Color.Red, Color.Blue, 10, 10)), 4, 3, 2, 4);
            Assert.Equal(new Size(4, 3), part.Size);
            Assert.Equal(Color.Red.ToArgb(), part.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), part.GetPixel(3, 1).ToArgb());

            // A copy must count as the same image, while a different picture or a null must not.
            Assert.True(PaintMyDesktop.IsSameImage(new Bitmap(source), source));
            Assert.False(PaintMyDesktop.IsSameImage(tiled, stretched));
            Assert.False(PaintMyDesktop.IsSameImage(source, tiled));
            Assert.False(PaintMyDesktop.IsSameImage(null, source));
        }
    }
}
