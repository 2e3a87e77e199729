using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// Appends errors to a log file of the day in the given folder.
    /// </summary>
    public static class LogUtil
    {
        private static readonly object Lock = new object();

        public static void WriteError(Exception exception, string folder)
        {
            lock (Lock)
            {
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, exception, Environment.NewLine));
            }
        }
    }
}
