/*
 * Builds a settings window from the static Sections table: one tab per INI section and one control
 * per setting, each showing the value Share.WIniFiles holds or the setting's default. Build picks
 * a check box, radio button, time picker, text box or combo box by Kind and wires its change event
 * to Changed. Changed writes the value and then runs the setting's Apply action, but only when the
 * value differs from what is stored. Apply actions reach the main form through static FrmMain
 * members or the public delegate fields. On Load every control saves what it shows once; closing
 * sets FrmMain.BoDeactivate and calls closeDelegate_ with true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MyQuickStart.Class;

namespace MyQuickStart.Frm
{
    /// <summary>
    /// 设置: one control for each setting the program reads from MQSConfig.ini, a page for each
    /// section; each control is named after its key. A change is written back at once and handed
    /// to the part of the program that uses it.
    /// </summary>
    public class FrmSet : Form
    {
        /// <summary>
        /// These public delegates must be assigned before the window loads: the Load handler saves
        /// every control, and a setting whose stored value differs then runs its Apply action,
        /// which may call them.
        /// </summary>
        public Share.CrossDelegate WeatherDelegateSet;
        public FrmMain.SkinForeColorDelegate skinForeColorDelegate_;
        public FrmMain.ProgramListFontChangeDelegate programListFontChangeDelegate_;
        public FrmMain.ProgramListModeDelegate programListModeDelegate_;
        public FrmMain.SkinColorOrBackgroundDelegate skinColorOrBackgroundDelegate_;

        /// <summary>
        /// These two are taken from the constructor; closeDelegate_ is called on close and
        /// hotKeyDelegate_ by every hotkey setting.
        /// </summary>
        private readonly FrmMain.CloseDelegate closeDelegate_;
        private readonly FrmMain.HotKeyDelegate hotKeyDelegate_;
        private readonly TabControl tabSections = new TabControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Set only while the constructor builds the controls; Changed returns at once while it is
        /// true, so nothing is written or applied during construction.
        /// </summary>
        private bool loading;

        /// <summary>Each control's change handler: run when the window loads, it saves what is shown.</summary>
        private readonly List<Action> shownValues = new List<Action>();

        /// <summary>What a setting is: its key, its label, the kind of control, its choices and default.</summary>
        private class Setting
        {
            public string Key;
            public string Text;
            /// <summary>
            /// Build switches on this value: "check", "radio", "time" and "text" get their own
            /// controls, and anything else becomes a combo box that is a fixed drop-down only for
            /// "list".
            /// </summary>
            public string Kind;
            public string[] Choices;
            /// <summary>
            /// Used when the key is missing from the INI file, and for "list" settings also when
            /// the stored value is not one of the Choices.
            /// </summary>
            public string Default = "";
            /// <summary>
            /// Called after the new value has been written, with this form and the value string; it
            /// may be null, in which case the value is only saved.
            /// </summary>
            public Action<FrmSet, string> Apply;
        }

        /// <summary>
        /// The strings "0" to "23", used for the quiet-hours start and end.
        /// </summary>
        private static readonly string[] Hours = Enumerable.Range(0, 24).Select(h => h.ToString()).ToArray();
        /// <summary>
        /// The strings "0" to "6", with Sunday as 0 according to the WorkingDayStart label.
        /// </summary>
        private static readonly string[] WeekDays = Enumerable.Range(0, 7).Select(d => d.ToString()).ToArray();

        /// <summary>
        /// Check and radio settings are stored as the strings "True" and "False", as bool.ToString
        /// writes them.
        /// </summary>
        private static Setting Check(string key, string text, Action<FrmSet, string> apply = null, string def = "False")
        {
            return new Setting { Key = key, Text = text, Kind = "check", Default = def, Apply = apply };
        }

        /// <summary>
        /// Radio buttons on the same tab page act as one group, so checking one clears the others
        /// and each of them raises its own change handler.
        /// </summary>
        private static Setting Radio(string key, string text, Action<FrmSet, string> apply = null, string def = "False")
        {
            return new Setting { Key = key, Text = text, Kind = "radio", Default = def, Apply = apply };
        }

        /// <summary>
        /// With fixedList false the combo box is editable, and whatever text is typed there is
        /// saved as well as a picked item.
        /// </summary>
        private static Setting Choice(string key, string text, string[] choices, string def, Action<FrmSet, string> apply = null, bool fixedList = true)
        {
            return new Setting { Key = key, Text = text, Kind = fixedList ? "list" : "combo", Choices = choices, Default = def, Apply = apply };
        }

        private static Setting TextSetting(string key, string text, string def, Action<FrmSet, string> apply = null)
        {
            return new Setting { Key = key, Text = text, Kind = "text", Default = def, Apply = apply };
        }

        /// <summary>
        /// The comparison is exact, so "true" in the file counts as off; values this form writes
        /// always match, because bool.ToString gives "True".
        /// </summary>
        private static bool On(string value)
        {
            return value == "True";
        }

        /// <summary>
        /// This ignores the new value and only asks the main form to redo its skin, which is why
        /// several unrelated keys share it.
        /// </summary>
        private static readonly Action<FrmSet, string> Skin = (f, v) => f.skinColorOrBackgroundDelegate_();
        /// <summary>
        /// It rereads all three keys rather than using v, since any one of the three settings may
        /// have triggered it. This works because Changed writes the value before calling Apply.
        /// </summary>
        private static readonly Action<FrmSet, string> TaskbarProgress = (f, v) =>
        {
            FrmMain.windows7ProgressBarShowInTaskbar = Share.WIniFiles.ReadString("SystemRelated", "chkProgressTaskbar", "") == "True";
            FrmMain.windows7CpuUsageProgressBarShowInTaskbar = Share.WIniFiles.ReadString("SystemRelated", "radProgressTaskbarCPU", "") == "True";
            FrmMain.windows7MemoryUsageProgressBarShowInTaskbar = Share.WIniFiles.ReadString("SystemRelated", "radProgressTaskbarMemory", "") == "True";
        };
        /// <summary>
        /// Whichever volume-bar key changed, this rereads only the topmost flag and refreshes the
        /// bar through its delegate, and only while the bar is shown.
        /// </summary>
        private static readonly Action<FrmSet, string> VolumeBar = (f, v) =>
        {
            FrmSystemVolumeTaskBar.TopmostBo = Share.WIniFiles.ReadBool("SystemRelated", "chkTopmostVolumeTaskBar", false);
            if (FrmMain.FrmSystemVolumTaskBarShow) FrmSystemVolumeTaskBar.volumeTaskbarDelegate();
        };
        private static readonly Action<FrmSet, string> PowerOff = (f, v) => FrmMain.PowerOffEveryDayInitialize();
        private static readonly Action<FrmSet, string> Weather = (f, v) => f.WeatherDelegateSet();

        /// <summary>
        /// Each hotkey text setting passes the key of its check box, not its own key, so changing
        /// either the text or the check box re-registers the same hotkey.
        /// </summary>
        private static Action<FrmSet, string> HotKey(string key)
        {
            return (f, v) => f.hotKeyDelegate_(key);
        }

        /// <summary>
        /// Keys are INI section names and serve as the tab captions; each array's order is the row
        /// order on its page. For example, ProgramListFontSize offers Enumerable.Range(8, 13), the
        /// sizes 8 to 20. VolumeBarHeight's last choice is not a number, and the shutdown time is
        /// built directly as a "time" setting.
        /// </summary>
        private static readonly Dictionary<string, Setting[]> Sections = new Dictionary<string, Setting[]>
        {
            ["QuickStartSet"] = new[]
            {
                Choice("SkinType", "皮肤填充", new[] { "Titel", "Center", "Struk", "Zoom" }, "Struk", Skin),
                Choice("SkinForeColor", "字体颜色", new[] { "White", "Black" }, "White", (f, v) => f.skinForeColorDelegate_(v), false),
                Check("AutoSkinColor", "自动皮肤颜色", Skin),
                Check("AutoSkinBackground", "自动桌面背景", Skin),
                Choice("ProgramListFontSize", "列表字号", Enumerable.Range(8, 13).Select(s => s.ToString()).ToArray(), "10", (f, v) => f.programListFontChangeDelegate_()),
                Choice("ProgramListMode", "列表模式", new[] { "Details", "LargeIcon" }, "Details", (f, v) => f.programListModeDelegate_()),
                Check("UseSuperrun", "使用Superrun", (f, v) => FrmMain.UseSuperrun = On(v), "True"),
                Check("LvwQuickStartMouseClick", "单击启动", (f, v) => FrmMain.lvwQuickStartMouseClick = On(v))
            },
            ["SystemRelated"] = new[]
            {
                Check("chkProgressTaskbar", "任务栏显示进度", TaskbarProgress),
                Radio("radProgressTaskbarCPU", "CPU", TaskbarProgress),
                Radio("radProgressTaskbarMemory", "内存", TaskbarProgress),
                Check("chkShowVolumeTaskBar", "任务栏音量条", (f, v) => f.ShowVolumeTaskBar(On(v))),
                Check("chkTopmostVolumeTaskBar", "音量条置顶", VolumeBar),
                Check("chkVolumeTaskBarColor", "音量条渐变色", VolumeBar),
                Check("BackgroundVolumeTaskBar", "音量条置于底层", VolumeBar),
                Choice("VolumeBarHeight", "音量条高度", new[] { "3", "5", "10", "20", "任务栏大小" }, "3", VolumeBar),
                TextSetting("VolumeBarColor", "音量条颜色", "00FFFF", VolumeBar),
                Check("chkShowFrmSystemVolumeToDesktop", "桌面音量", (f, v) => f.ShowVolumeToDesktop(On(v))),
                Check("ScreenLockMute", "锁屏静音", (f, v) => { if (On(v)) ScreenLockLog.EnableScreenLockLog(); else ScreenLockLog.DisableScreenLockLog(); }),
                Check("WinAeroGlass", "Aero玻璃"),
                Check("chkSystemeVolumeAddHotkey", "音量加热键", HotKey("chkSystemeVolumeAddHotkey")),
                TextSetting("txtSystemeVolumeAddHotkey", "音量加", "Ctrl+Alt+Up", HotKey("chkSystemeVolumeAddHotkey")),
                Check("chkSystemeVolumeReduceHotkey", "音量减热键", HotKey("chkSystemeVolumeReduceHotkey")),
                TextSetting("txtSystemeVolumeReduceHotkey", "音量减", "Ctrl+Alt+Down", HotKey("chkSystemeVolumeReduceHotkey")),
                Check("chkSystemMuteHotKeyHotkey", "静音热键", HotKey("chkSystemMuteHotKeyHotkey")),
                TextSetting("txtSystemMuteHotKeyHotkey", "静音", "Ctrl+Alt+M", HotKey("chkSystemMuteHotKeyHotkey")),
                Check("chkSuperrunHotKey", "Superrun热键", HotKey("chkSuperrunHotKey")),
                TextSetting("txtSuperrunHotKey", "Superrun", "Ctrl+Alt+R", HotKey("chkSuperrunHotKey"))
            },
            ["SystemChange"] = new[] { Check("KillStartButton", "跳过开始按钮") },
            ["TimePoint"] = new[]
            {
                Check("TimePoint", "整点报时", (f, v) => FrmMain.TimePoint = On(v)),
                Check("TimePointTwo", "半点报时", (f, v) => FrmMain.TimePointTwo = On(v)),
                Check("checkBoxTimeSound", "报时声音"),
                Check("checkBoxTimeHumanSound", "语音报时"),
                Check("checkBoxTimeUnSound", "时段不报时"),
                Choice("comboBoxTimeUnSoundStart", "不报时开始", Hours, "22"),
                Choice("comboBoxTimeUnSoundEnd", "不报时结束", Hours, "7")
            },
            ["PowerOffEveryDay"] = new[]
            {
                Check("chkPowerOffEveryDaySwitchChk", "每天定时关机", PowerOff),
                new Setting { Key = "dtpPowerOffEveryDayValue", Text = "时间", Kind = "time", Default = "23:00:00", Apply = PowerOff },
                Radio("radPowerOffEveryDayChk", "每天", PowerOff, "True"),
                Radio("radPowerOffWorkingDayChk", "工作日", PowerOff),
                Radio("radPowerOffWeekendChk", "周末", PowerOff),
                Choice("PowerOffType", "操作", new[] { "关机", "重启", "注销" }, "关机", PowerOff),
                Choice("WorkingDayStart", "工作日从（周日为0）", WeekDays, "1", PowerOff),
                Choice("WorkingDayEnd", "工作日到", WeekDays, "5", PowerOff)
            },
            ["Weather"] = new[]
            {
                Check("AutoLocation", "自动定位", Weather),
                TextSetting("CityAreaId", "城市代码", "101010100", Weather)
            }
        };

        public FrmSet(FrmMain.CloseDelegate closeDelegate, FrmMain.HotKeyDelegate hotKeyDelegate)
        {
            closeDelegate_ = closeDelegate;
            hotKeyDelegate_ = hotKeyDelegate;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            Text = "设置";
            Font = new Font("微软雅黑", 9F);
            ClientSize = new Size(460, 560);
            Controls.Add(tabSections);
            // Stays true across the whole build loop; the Load handler below runs only after it is
            // cleared again.
            loading = true;
            foreach (var section in Sections)
            {
                // The AutoScrollMargin keeps 10 px of space below the last row when the page
                // scrolls.
                var page = new TabPage(section.Key) { AutoScroll = true, AutoScrollMargin = new Size(0, 10) };
                // Rows start at y = 10 and are 30 px apart, so the third setting on a page sits at
                // y = 70.
                int y = 10;
                foreach (Setting setting in section.Value)
                {
                    Control control = Build(section.Key, setting);
                    // Check boxes and radio buttons carry their own text; every other control gets
                    // a label at x = 10, set 3 px lower to line up with it, and the control goes
                    // at x = 170.
                    if (!(control is ButtonBase))
                    {
                        page.Controls.Add(new Label { Text = setting.Text, Location = new Point(10, y + 3), AutoSize = true });
                    }
                    control.Location = new Point(control is ButtonBase ? 10 : 170, y);
                    page.Controls.Add(control);
                    y += 30;
                }
                tabSections.TabPages.Add(page);
            }
            loading = false;
            // What the window shows is what is in effect: once the panel has handed over its
            // callbacks, a key that has no value yet, or one the window cannot show, is saved as shown.
            Load += (s, e) => shownValues.ForEach(save => save());
            FormClosed += FrmSet_FormClosed;
        }

        /// <summary>The control of one setting, showing its stored value.</summary>
        private Control Build(string section, Setting setting)
        {
            // A missing key shows its default here, but nothing is written until the Load handler
            // saves what is shown.
            string value = Share.WIniFiles.ReadString(section, setting.Key, setting.Default);
            // Holds how this control's current value is saved; it is wired to the control's event
            // and also queued in shownValues.
            Action changed = null;
            Control control;
            switch (setting.Kind)
            {
                case "check":
                case "radio":
                    ButtonBase button = setting.Kind == "check"
                        ? (ButtonBase)new CheckBox { Checked = On(value), AutoSize = true, Text = setting.Text }
                        : new RadioButton { Checked = On(value), AutoSize = true, Text = setting.Text };
                    control = button;
                    // bool.ToString gives "True" or "False", the same form On tests for.
                    changed = () => Changed(section, setting, (button is CheckBox c ? c.Checked : ((RadioButton)button).Checked).ToString());
                    if (button is CheckBox box) box.CheckedChanged += (s, e) => changed();
                    else ((RadioButton)button).CheckedChanged += (s, e) => changed();
                    break;
                case "time":
                    DateTime time;
                    var picker = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm:ss", ShowUpDown = true, Width = 120 };
                    // A missing or unparseable time falls back to midnight, and only the time of
                    // day is kept; for example "23:00:00" becomes today at 23:00.
                    picker.Value = DateTime.Today.Add(DateTime.TryParse(value, out time) ? time.TimeOfDay : TimeSpan.Zero);
                    // The value is saved in 24-hour form, so the next read parses it back the same
                    // way.
                    changed = () => Changed(section, setting, picker.Value.ToString("HH:mm:ss"));
                    picker.ValueChanged += (s, e) => changed();
                    control = picker;
                    break;
                case "text":
                    var text = new TextBox { Text = value, Width = 200 };
                    changed = () => Changed(section, setting, text.Text);
                    // Text is saved on Validated, when focus leaves the box, not on each
                    // keystroke, so hotkeys and colours are not applied half-typed.
                    text.Validated += (s, e) => changed();
                    control = text;
                    break;
                default:
                    var combo = new ComboBox { Width = 200, DropDownStyle = setting.Kind == "list" ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
                    combo.Items.AddRange(setting.Choices);
                    // A stored value outside the choices falls back to the default; for example
                    // SkinType "Foo" shows "Struk", which the Load handler then writes.
                    if (setting.Kind == "list") combo.SelectedItem = setting.Choices.Contains(value) ? value : setting.Default;
                    else combo.Text = value;
                    changed = () => Changed(section, setting, setting.Kind == "list" ? (string)combo.SelectedItem : combo.Text);
                    combo.SelectedIndexChanged += (s, e) => changed();
                    // SelectedIndexChanged covers only picking from the list, so an editable combo
                    // also saves typed text when focus leaves it.
                    if (setting.Kind == "combo") combo.Validated += (s, e) => changed();
                    control = combo;
                    break;
            }
            // The control is named after its setting's key.
            control.Name = setting.Key;
            shownValues.Add(changed);
            return control;
        }

        private void Changed(string section, Setting setting, string value)
        {
            // Reading with "" as the default makes a missing key always count as changed. An equal
            // value skips both the write and Apply, so the Load save reruns nothing that already
            // matches.
            if (loading || Share.WIniFiles.ReadString(section, setting.Key, "") == value) return;
            Share.WIniFiles.WriteString(section, setting.Key, value);
            setting.Apply?.Invoke(this, value);
        }

        /// <summary>
        /// A new bar is opened only if none is shown, and the open one is closed through its stored
        /// handle; the shown flag is set to the request either way.
        /// </summary>
        private void ShowVolumeTaskBar(bool show)
        {
            if (show && !FrmMain.FrmSystemVolumTaskBarShow)
            {
                new FrmSystemVolumeTaskBar().Show();
                // The topmost flag is read only after Show, applying the stored setting to the new
                // bar.
                FrmSystemVolumeTaskBar.TopmostBo = Share.WIniFiles.ReadBool("SystemRelated", "chkTopmostVolumeTaskBar", false);
            }
            else if (!show && FrmMain.FrmSystemVolumTaskBarShow)
            {
                (FromHandle(FrmSystemVolumeTaskBar.hand) as Form)?.Close();
            }
            FrmMain.FrmSystemVolumTaskBarShow = show;
        }

        private void ShowVolumeToDesktop(bool show)
        {
            // A new desktop window is opened only when the flag says none is shown.
            if (show && !FrmMain.FrmSystemVolumeToDesktopShow)
            {
                new FrmSystemVolumeToDesktopBands().Show();
            }
            else if (!show)
            {
                // The list is copied with ToList first, because closing a form removes it from
                // Application.OpenForms while it is being enumerated.
                foreach (Form bands in Application.OpenForms.OfType<FrmSystemVolumeToDesktopBands>().ToList()) bands.Close();
            }
            FrmMain.FrmSystemVolumeToDesktopShow = show;
        }

        private void FrmSet_FormClosed(object sender, FormClosedEventArgs e)
        {
            FrmMain.BoDeactivate = true;
            // The close delegate is passed true on every close of this window.
            closeDelegate_(true);
        }
    }
}
