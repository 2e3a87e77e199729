using System;
using System.IO;
using System.Windows.Forms;
using IFileHelperGetIco;
using MSjogren.Samples.ShellLink;

namespace MyQuickStart.Class
{
    /// <summary>
    /// What the panel keeps of one quick-start entry, in the order of its list columns.
    /// </summary>
    public class QuickStartParam
    {
        public string QName;
        public string QPath;
        public string QArguments;
        public string QOrders;
        public string QOrdering;
        public string QHistory;
        public string QTime;
        public string QResUseOpts;
    }

    /// <summary>
    /// Turns a new Start-menu shortcut into a quick-start entry.
    /// </summary>
    public static class QuickSearchShellLink
    {
        /// <summary>
        /// Reads the shortcut. Null when its target does not exist. A new entry has not been run
        /// yet, so its run count and ordering are 0.
        /// </summary>
        public static QuickStartParam GetAttributes(string path)
        {
            bool isLink;
            ShellShortcut shortcut = Share.IsLinkToPath(path, out isLink);
            if (!isLink)
            {
                return null;
            }
            return new QuickStartParam
            {
                QName = Path.GetFileNameWithoutExtension(path),
                QPath = shortcut.Path,
                QArguments = "",
                QOrders = "0",
                QOrdering = "0",
                QHistory = "",
                QTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                QResUseOpts = ""
            };
        }

        public static ListViewItem ListViewAttribute(QuickStartParam param)
        {
            return new ListViewItem
            {
                Text = param.QName,
                ToolTipText = string.Format("{0}=>{1}", param.QName, param.QPath),
                ImageIndex = new IFileHelper().FileIconIndex(param.QPath)
            };
        }

        /// <summary>
        /// The number in sub-item i; 0 when the item has no such sub-item or it holds no number.
        /// </summary>
        public static int GetSubItemInt(ListViewItem item, int i)
        {
            int value;
            return i < item.SubItems.Count && int.TryParse(item.SubItems[i].Text, out value) ? value : 0;
        }
    }
}
