using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CoreAudioApi;
using MSjogren.Samples.ShellLink;
using MyQuickStart.Class;
using RegisteredHotkey;

namespace MyQuickStart.Frm
{
    public partial class FrmMain : Form
    {
        /// <summary>Behind UseSuperrun.</summary>
        private static bool ca;

        /// <summary>The update popup, created once.</summary>
        private Share.CrossDelegate cf;

        /// <summary>Whether the last weather fetch succeeded.</summary>
        private bool isPing;

        /// <summary>
        /// Runs on the UI thread when SearchApp has scanned the folders: the list is built from the
        /// new tables, unless this was a rescan of a panel that already has its list.
        /// </summary>
        private void OnLoadCompleted()
        {
            if (!quickStartInitialization)
            {
                QuickStartInitialization();
            }
            quickStartInitialization = false;
        }

        /// <summary>
        /// Started when the panel is shown again (a resize to Normal): it fades in.
        /// </summary>
        private void SizeChange()
        {
            AddAppDic();
        }

        /// <summary>
        /// Keeps the panel at the start-menu position while the taskbar moves or changes size,
        /// for as long as the panel lives.
        /// </summary>
        private void AlwaysMonitorTaskBar()
        {
            Point last = TaskbarLocationAndSize.getStartMenuLocation(_size);
            while (!IsDisposed)
            {
                Thread.Sleep(1000);
                Point current = TaskbarLocationAndSize.getStartMenuLocation(_size);
                if (current != last && IsHandleCreated && !IsDisposed)
                {
                    last = current;
                    BeginInvoke(new Share.CrossDelegate(() => Location = current));
                }
            }
        }

        private void tTimer_Tick(object sender, EventArgs e)
        {
            lblDateAndTime.Text = DateTime.Now.ToString("yyyy-MM-dd dddd HH:mm:ss");
        }

        private readonly object startMenuLock = new object();

        /// <summary>
        /// Builds 「开始」菜单 from the Start-menu folders (the common one and the user's, as
        /// SearchApp finds them): a submenu for each folder, the two trees joined where their
        /// folders share a path, and an item for each shortcut. The folders are walked off the UI
        /// thread; the menu items are made on it, where they can be painted.
        /// </summary>
        private void StartMenuItem()
        {
            lock (startMenuLock)
            {
                var entries = new List<Tuple<string, string, bool>>();
                foreach (int csidl in new[] { 0x16, 11 })
                {
                    var folder = new StringBuilder(260);
                    SHGetFolderPath(IntPtr.Zero, csidl, IntPtr.Zero, 0, folder);
                    if (Directory.Exists(folder.ToString()))
                    {
                        AddStartMenuFolder(folder.ToString(), "", entries);
                    }
                }
                if (IsDisposed || !IsHandleCreated) return;
                Invoke(new Share.CrossDelegate(delegate
                {
                    var menus = new Dictionary<string, ToolStripMenuItem>();
                    var top = new List<ToolStripMenuItem>();
                    foreach (var entry in entries)
                    {
                        Action<ToolStripMenuItem> add = entry.Item1 == "" ? top.Add : m => menus[entry.Item1].DropDownItems.Add(m);
                        if (entry.Item3 && !menus.ContainsKey(entry.Item2))
                        {
                            menus[entry.Item2] = new ToolStripMenuItem(Path.GetFileName(entry.Item2));
                            add(menus[entry.Item2]);
                        }
                        else if (!entry.Item3)
                        {
                            var shortcut = new ToolStripMenuItem(Path.GetFileNameWithoutExtension(entry.Item2)) { Tag = entry.Item2 };
                            shortcut.Click += StartMenuShortcut_Click;
                            add(shortcut);
                        }
                    }
                    UnShowMenu();
                    StartMenuList.Clear();
                    foreach (var pair in menus) StartMenuList[pair.Key] = pair.Value;
                    item.Clear();
                    item.AddRange(top.OrderBy(m => m.HasDropDownItems ? 0 : 1).ThenBy(m => m.Text));
                    开始ToolStripMenuItem.DropDownItems.AddRange(item.ToArray());
                }));
            }
        }

        /// <summary>
        /// Walks one Start-menu folder: for each folder (true) and shortcut (false) under it, the key
        /// of the folder it is in ("" at the top) and its own key or the shortcut's path.
        /// </summary>
        private void AddStartMenuFolder(string folder, string relative, List<Tuple<string, string, bool>> entries)
        {
            foreach (string sub in Directory.GetDirectories(folder).OrderBy(d => d))
            {
                string key = Path.Combine(relative, Path.GetFileName(sub));
                entries.Add(Tuple.Create(relative, key, true));
                AddStartMenuFolder(sub, key, entries);
            }
            foreach (string link in Directory.GetFiles(folder, "*.lnk").OrderBy(f => f))
            {
                entries.Add(Tuple.Create(relative, link, false));
            }
        }

        /// <summary>
        /// Starts the shortcut's target (the shortcut itself when it has none that exists) and
        /// hides the panel.
        /// </summary>
        private void StartMenuShortcut_Click(object sender, EventArgs e)
        {
            string link = (string)((ToolStripMenuItem)sender).Tag;
            bool isLink;
            ShellShortcut shortcut = Share.IsLinkToPath(link, out isLink);
            try
            {
                Process.Start(isLink ? shortcut.Path : link);
            }
            catch (Exception exception)
            {
                Common.LogUtil.WriteError(exception, Application.StartupPath + "\\Log");
            }
            BoDeactivate = true;
            WindowState = FormWindowState.Minimized;
            OnDeactivate(null);
        }

        private void 开始ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            开始ToolStripMenuItem.ShowDropDown();
        }

        /// <summary>
        /// While the menu is open the panel stays.
        /// </summary>
        private void 开始ToolStripMenuItem_DropDownOpened(object sender, EventArgs e)
        {
            _isMenuStripOpen = true;
            BoDeactivate = false;
        }

        private void 开始ToolStripMenuItem_DropDownClosed(object sender, EventArgs e)
        {
            _isMenuStripOpen = false;
            BoDeactivate = true;
        }

        /// <summary>
        /// The highlighted item is light, so its text turns dark while the pointer is on it.
        /// </summary>
        private void 开始ToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            开始ToolStripMenuItem.ForeColor = Color.Black;
        }

        private void 开始ToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            开始ToolStripMenuItem.ForeColor = _thisFontColor;
        }

        /// <summary>
        /// While the menu is open the wheel moves its selection: up and down arrow keys.
        /// </summary>
        private void menuStripStart_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!_isMenuStripOpen) return;
            up = e.Delta > 0;
            down = e.Delta < 0;
            if (up) Keyboard.KeyUp();
            if (down) Keyboard.KeyDown();
        }

        /// <summary>
        /// Resting the pointer on the date opens the calendar after AsynShowCalen's delay.
        /// </summary>
        private void lblDateAndTime_MouseHover(object sender, EventArgs e)
        {
            unShowCalendar = false;
            new Thread(AsynShowCalen).Start();
        }

        /// <summary>
        /// Leaving the date cancels a pending show, and closes the calendar after the delay unless
        /// the pointer has gone on to it.
        /// </summary>
        private void lblDateAndTime_MouseLeave(object sender, EventArgs e)
        {
            unShowCalendar = true;
            new Thread(AsynHideCalendar).Start();
        }

        private void translucence_MouseEnter(object sender, EventArgs e)
        {
            _hoverCalendar = true;
        }

        private void translucence_MouseLeave(object sender, EventArgs e)
        {
            _hoverCalendar = false;
            new Thread(HideCalen).Start();
        }

        /// <summary>
        /// The weather picture is fetched once the panel has loaded.
        /// </summary>
        private void GetWeatherLoad()
        {
            BeginInvoke(new Share.CrossDelegate(GetWeather));
        }

        private void GetWeather()
        {
            WeatherShowControls();
        }

        private void picWeather_MouseHover(object sender, EventArgs e)
        {
            new Thread(AsynShowWeather).Start();
        }

        private void picWeather_MouseLeave(object sender, EventArgs e)
        {
            _unShowWeather = true;
            new Thread(AsynHide).Start();
        }

        private void translucenceWeather_MouseEnter(object sender, EventArgs e)
        {
            _hoverWeather = true;
        }

        private void translucenceWeather_MouseLeave(object sender, EventArgs e)
        {
            _hoverWeather = false;
            new Thread(AsynHideWeather).Start();
        }

        private void tmrUpdateWeather_Tick(object sender, EventArgs e)
        {
            GetWeather();
        }

        /// <summary>
        /// Runs every 30 s while the last fetch failed, until one succeeds.
        /// </summary>
        private void tmrGetWeatherAgain_Tick(object sender, EventArgs e)
        {
            if (!isPing)
            {
                GetWeather();
            }
        }

        /// <summary>
        /// Shows the one Superrun window; closing it only hides it.
        /// </summary>
        private void Superru()
        {
            FrmSuperRun superRun = Application.OpenForms.OfType<FrmSuperRun>().FirstOrDefault() ?? new FrmSuperRun();
            superRun.Show();
            superRun.Activate();
        }

        /// <summary>
        /// Shows on the UI thread what a console command printed for name: an error in a message
        /// box, otherwise the output in a result window; a command that ran is kept in history.
        /// </summary>
        private void InvokeLoadName(string name, ComboBox comboBox, string output, string error)
        {
            Invoke(new Share.CrossDelegate(delegate
            {
                if (error != string.Empty)
                {
                    MessageBox.Show(error, name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    BoDeactivate = true;
                    return;
                }
                if (output != string.Empty)
                {
                    var frmCmdResult = new FrmCmdResult { Str = output, Text = string.Format("[{0}]运行结果", name), ShowIcon = false, ShowInTaskbar = false };
                    frmCmdResult.Show();
                }
                StorageHistory(name, comboBox);
                BoDeactivate = true;
            }));
        }

        /// <summary>
        /// Registers again the hotkey whose setting (its check box's key) FrmSet changed: the old
        /// registration goes, and the new text is registered while the setting is on.
        /// </summary>
        private void RegSystemVolumeHotkeys(string name)
        {
            var hotkeys = new Dictionary<string, KeyValuePair<HotKey.HotKeyCallBackHanlder, Action>>
            {
                ["chkSystemeVolumeAddHotkey"] = new KeyValuePair<HotKey.HotKeyCallBackHanlder, Action>(VolumeUp, RegSystemVolumeAddHotkeys),
                ["chkSystemeVolumeReduceHotkey"] = new KeyValuePair<HotKey.HotKeyCallBackHanlder, Action>(VolumeDown, RegSystemVolumeReduceHotkeys),
                ["chkSystemMuteHotKeyHotkey"] = new KeyValuePair<HotKey.HotKeyCallBackHanlder, Action>(VolumeMute, RegSystemMuteHotkeys),
                ["chkSuperrunHotKey"] = new KeyValuePair<HotKey.HotKeyCallBackHanlder, Action>(Superru, RegSuperrunHotkeys)
            };
            HotKey.UnRegist(Handle, hotkeys[name].Key);
            if (Share.WIniFiles.ReadString("SystemRelated", name, "") == "True")
            {
                hotkeys[name].Value();
            }
        }

        private void RegSystemVolumeAddHotkeys()
        {
            HotKey.RegistFromStr(Handle, Share.WIniFiles.ReadString("SystemRelated", "txtSystemeVolumeAddHotkey", "Ctrl+Alt+Up"), VolumeUp);
        }

        private void RegSystemVolumeReduceHotkeys()
        {
            HotKey.RegistFromStr(Handle, Share.WIniFiles.ReadString("SystemRelated", "txtSystemeVolumeReduceHotkey", "Ctrl+Alt+Down"), VolumeDown);
        }

        private void RegSystemMuteHotkeys()
        {
            HotKey.RegistFromStr(Handle, Share.WIniFiles.ReadString("SystemRelated", "txtSystemMuteHotKeyHotkey", "Ctrl+Alt+M"), VolumeMute);
        }

        private void RegSuperrunHotkeys()
        {
            HotKey.RegistFromStr(Handle, Share.WIniFiles.ReadString("SystemRelated", "txtSuperrunHotKey", "Ctrl+Alt+R"), Superru);
        }

        private AudioEndpointVolume Volume()
        {
            device = DevEnum.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);
            return device.AudioEndpointVolume;
        }

        private void VolumeUp()
        {
            Volume().VolumeStepUp();
        }

        private void VolumeDown()
        {
            Volume().VolumeStepDown();
        }

        private void VolumeMute()
        {
            Volume().Mute = !Volume().Mute;
        }

        /// <summary>
        /// A newer version is out: its window shows.
        /// </summary>
        private void VersionPopMessage()
        {
            fRunUpdata();
        }

        /// <summary>
        /// Removes the program an update replaced, once the new one runs (the old one may take a
        /// moment to end).
        /// </summary>
        private void CheckTheVersionDeleteSpecifiedFile()
        {
            for (int i = 0; i < 10 && File.Exists(FrmUpdate.OldProgram); i++)
            {
                try
                {
                    File.Delete(FrmUpdate.OldProgram);
                }
                catch (IOException)
                {
                    Thread.Sleep(1000);
                }
                catch (UnauthorizedAccessException)
                {
                    Thread.Sleep(1000);
                }
            }
        }
    }
}
