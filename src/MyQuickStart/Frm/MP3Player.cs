using System.Runtime.InteropServices;
using System.Text;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// Plays a sound file (mp3 or wav) through Windows' media control interface.
    /// </summary>
    public class MP3Player
    {
        [DllImport("winmm.dll", CharSet = CharSet.Unicode)]
        private static extern int mciSendString(string command, StringBuilder returnString, int returnLength, System.IntPtr callback);

        public string FilePath { get; set; }

        public void Play()
        {
            // Frees the alias first, since opening under an alias still in use fails.
            mciSendString("close media", null, 0, System.IntPtr.Zero);
            // Quoted so a path with spaces stays one argument.
            mciSendString(string.Format("open \"{0}\" type mpegvideo alias media", FilePath), null, 0, System.IntPtr.Zero);
            mciSendString("play media", null, 0, System.IntPtr.Zero);
        }
    }
}
