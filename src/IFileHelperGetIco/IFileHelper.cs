using System;
using System.Runtime.InteropServices;

namespace IFileHelperGetIco
{
    /// <summary>
    /// The shell's file icons for list views (moved here from FrmAllApp, which used it under its own name).
    /// </summary>
    public class IFileHelper
    {
        #region 获取文件图标

        //API定义
        [DllImport("Shell32.dll")]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, Int32 cbfileInfo, uint uFlags);

        //获取文件信息
        public struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public int dwAttributes;
            public string szDisplayName;
            public string szTypeName;
        };

        /// <summary>
        /// Flags for SHGetFileInfo's uFlags; they are OR-ed together.
        /// </summary>
        public static uint SHGFI_ICON = 0x100;// get icon
        public static uint SHGFI_DISPLAYNAME = 0x200;// get display name
        public static uint SHGFI_TYPENAME = 0x400;// get type name
        public static uint SHGFI_ATTRIBUTES = 0x800;// get attributes
        public static uint SHGFI_ICONLOCATION = 0x1000;// get icon location
        public static uint SHGFI_EXETYPE = 0x2000;// return exe type
        public static uint SHGFI_SYSICONINDEX = 0x4000;// get system icon index
        public static uint SHGFI_LINKOVERLAY = 0x8000;// put a link overlay on icon
        public static uint SHGFI_SELECTED = 0x10000;// show icon in selected state
        public static uint SHGFI_LARGEICON = 0x0;// get large icon
        public static uint SHGFI_SMALLICON = 0x1;// get small icon
        public static uint SHGFI_OPENICON = 0x2;// get open icon
        public static uint SHGFI_SHELLICONSIZE = 0x4;// get shell size icon
        public static uint SHGFI_PIDL = 0x8;// pszPath is a pidl
        public static uint SHGFI_USEFILEATTRIBUTES = 0x10;// use passed dwFileAttribute
        public static uint FILE_ATTRIBUTE_NORMAL = 0x80;


        //加载系统图标到ImageList
        [DllImport("User32.DLL")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static uint LVM_FIRST = 0x1000;
        /// <summary>
        /// LVM_FIRST + 3, that is 0x1003.
        /// </summary>
        public static uint LVM_SETIMAGELIST = (LVM_FIRST + 3);

        /// <summary>
        /// Selects which of the ListView's image lists is replaced: the normal one of the
        /// large-icon view, or the small one.
        /// </summary>
        public static uint LVSIL_NORMAL = 0;
        public static uint LVSIL_SMALL = 1;

        /// <summary>
        /// Attaches the shell's system image list to the ListView through LVM_SETIMAGELIST, so item
        /// ImageIndex values can be system icon indices rather than images copied into an
        /// ImageList.
        /// </summary>
        public void ListViewSysImages(System.Windows.Forms.ListView AListView)
        {
            SHFILEINFO sfi = new SHFILEINFO();

            //使用大图标
            IntPtr h = SHGetFileInfo("", 0, ref sfi, Marshal.SizeOf(sfi), SHGFI_SHELLICONSIZE | SHGFI_SYSICONINDEX | SHGFI_LARGEICON);
            // With SHGFI_SYSICONINDEX the returned handle is the system image list itself, which
            // the ListView then draws from.
            SendMessage(AListView.Handle, LVM_SETIMAGELIST, (IntPtr)LVSIL_NORMAL, h);


            //使用小图标
            h = SHGetFileInfo("", 0, ref sfi, Marshal.SizeOf(sfi), SHGFI_SHELLICONSIZE | SHGFI_SYSICONINDEX | SHGFI_LARGEICON);
            SendMessage(AListView.Handle, LVM_SETIMAGELIST, (IntPtr)LVSIL_SMALL, h);
        }


        //得到文件图标
        public int FileIconIndex(string AFileName)
        {
            SHFILEINFO sfi = new SHFILEINFO();

            // Only the index is asked for, so no icon handle is created and nothing needs
            // destroying afterwards.
            SHGetFileInfo(AFileName, 0, ref sfi, Marshal.SizeOf(sfi), SHGFI_SYSICONINDEX);

            // When the call fills nothing, iIcon keeps the 0 of the new struct.
            int iIcon = sfi.iIcon;
            return iIcon;
        }
        #endregion
    }
}
