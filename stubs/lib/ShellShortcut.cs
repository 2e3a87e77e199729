// Stand-in for the MSjogren ShellLink sample library (outside code): reads a .lnk file's target
// from the Shell Link binary format ([MS-SHLLINK]) instead of through the shell's IShellLink.
using System;
using System.IO;
using System.Text;

namespace MSjogren.Samples.ShellLink
{
    public class ShellShortcut
    {
        private const int HasLinkTargetIdList = 0x1;
        private const int HasLinkInfo = 0x2;
        private const int IsUnicode = 0x80;

        public ShellShortcut(string linkPath)
        {
            Path = ReadTarget(File.ReadAllBytes(linkPath));
        }

        /// <summary>The target's path; empty when the file holds none.</summary>
        public string Path { get; private set; }

        /// <summary>
        /// Only the local path in a link's LinkInfo is read in this stub, so a link that holds just
        /// an ID list, or only a network path, gives an empty Path; the library asks the shell's
        /// IShellLink for the path and resolves such links too.
        /// </summary>
        private static string ReadTarget(byte[] data)
        {
            if (data.Length < 0x4C || BitConverter.ToInt32(data, 0) != 0x4C)
            {
                return string.Empty;
            }
            int flags = BitConverter.ToInt32(data, 0x14);
            int offset = 0x4C;
            if ((flags & HasLinkTargetIdList) != 0)
            {
                offset += 2 + BitConverter.ToUInt16(data, offset);
            }
            if ((flags & HasLinkInfo) != 0 && offset + 0x1C <= data.Length && (BitConverter.ToInt32(data, offset + 8) & 1) != 0)
            {
                int info = offset;
                int headerSize = BitConverter.ToInt32(data, info + 4);
                int localBasePath = BitConverter.ToInt32(data, info + 0x10);
                int commonPathSuffix = BitConverter.ToInt32(data, info + 0x18);
                string basePath = headerSize >= 0x24 && info + 0x24 <= data.Length
                    ? ReadUnicode(data, info + BitConverter.ToInt32(data, info + 0x1C))
                    : ReadAnsi(data, info + localBasePath);
                string suffix = headerSize >= 0x24 && info + 0x24 <= data.Length
                    ? ReadUnicode(data, info + BitConverter.ToInt32(data, info + 0x20))
                    : ReadAnsi(data, info + commonPathSuffix);
                return basePath + suffix;
            }
            return string.Empty;
        }

        private static string ReadAnsi(byte[] data, int start)
        {
            int end = start;
            while (end < data.Length && data[end] != 0)
            {
                end++;
            }
            return Encoding.Default.GetString(data, start, end - start);
        }

        private static string ReadUnicode(byte[] data, int start)
        {
            int end = start;
            while (end + 1 < data.Length && (data[end] != 0 || data[end + 1] != 0))
            {
                end += 2;
            }
            return Encoding.Unicode.GetString(data, start, end - start);
        }
    }
}
