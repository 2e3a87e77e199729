using System;
using System.Windows.Forms;
using MyQuickStart.Class;

namespace MyQuickStart.Frm
{
    public class FrmSet : Form
    {
        public Share.CrossDelegate WeatherDelegateSet;
        public FrmMain.SkinForeColorDelegate skinForeColorDelegate_;
        public FrmMain.ProgramListFontChangeDelegate programListFontChangeDelegate_;
        public FrmMain.ProgramListModeDelegate programListModeDelegate_;
        public FrmMain.SkinColorOrBackgroundDelegate skinColorOrBackgroundDelegate_;

        public FrmSet(FrmMain.CloseDelegate closeDelegate, FrmMain.HotKeyDelegate hotKeyDelegate)
        {
            throw new NotImplementedException("Settings window (FrmSet)");
        }
    }
}
