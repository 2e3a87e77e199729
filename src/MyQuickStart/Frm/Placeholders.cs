using System;
using System.Drawing;
using System.Windows.Forms;
using WeatherComHelper;

namespace MyQuickStart.Frm
{
    public class FrmUpdate : Form
    {
    }

}
