/*
 * Builds the borderless main form, which starts fully transparent, with its menus, buttons,
 * labels, usage bars, list view, timers and event handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MyQuickStart.Frm
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// tTimer ticks every second, tmrUpdateWeather every 30 minutes, and tmrGetWeatherAgain (30
        /// s) starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMain));
            cmsShutDown = new ContextMenuStrip(components);
            关机HybridToolStripMenuItem = new ToolStripMenuItem();
            关机ToolStripMenuItem = new ToolStripMenuItem();
            重启ToolStripMenuItem = new ToolStripMenuItem();
            注销ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            锁定ToolStripMenuItem = new ToolStripMenuItem();
            切换ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            休眠ToolStripMenuItem = new ToolStripMenuItem();
            待机ToolStripMenuItem = new ToolStripMenuItem();
            cmsQuickStart = new ContextMenuStrip(components);
            打开ToolStripMenuItem = new ToolStripMenuItem();
            以管理员身份运行ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            重命名ToolStripMenuItem = new ToolStripMenuItem();
            删除此项ToolStripMenuItem = new ToolStripMenuItem();
            程序列表显示模式ToolStripMenuItem = new ToolStripMenuItem();
            列表显示模式ToolStripMenuItem = new ToolStripMenuItem();
            大图标模式ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            清空程序列表ToolStripMenuItem = new ToolStripMenuItem();
            重新加载系统程序列表ToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            固定到任务栏ToolStripMenuItem = new ToolStripMenuItem();
            打开文件位置ToolStripMenuItem = new ToolStripMenuItem();
            属性ToolStripMenuItem1 = new ToolStripMenuItem();
            lblQuickStartAdd = new Label();
            lblSet = new Label();
            lblSkinSet = new Label();
            lblLine1 = new Label();
            cmsSystemproperties = new ContextMenuStrip(components);
            属性ToolStripMenuItem = new ToolStripMenuItem();
            lblCpuUsage = new Label();
            lblLine2 = new Label();
            lblLine3 = new Label();
            lblMemoryUsage = new Label();
            lblMemory = new Label();
            lblCpuThat = new Label();
            cBMemoryUsage = new ColorBar.ColorBar();
            lblMemoryThat = new Label();
            cBCpuUsage = new ColorBar.ColorBar();
            panVertical = new Panel();
            panTop = new Panel();
            panBottom = new Panel();
            menuStripStart = new MenuStrip();
            开始ToolStripMenuItem = new ToolStripMenuItem();
            label1 = new Label();
            label2 = new Label();
            tTimer = new Timer(components);
            lblDateAndTime = new Label();
            picWeather = new PictureBox();
            btnMyComputer = new CrystalGlassButton.GlassButtonStyle();
            btnRun = new CrystalGlassButton.GlassButtonStyle();
            btnAllApp = new CrystalGlassButton.GlassButtonStyle();
            btnControlPanel = new CrystalGlassButton.GlassButtonStyle();
            btnMyPictures = new CrystalGlassButton.GlassButtonStyle();
            btnMyDocuments = new CrystalGlassButton.GlassButtonStyle();
            btnShutDown = new SplitButtonDemo.SplitButton();
            lvwQuickStart = new Gui.DoubleBufferListView();
            tmrUpdateWeather = new Timer(components);
            tmrGetWeatherAgain = new Timer(components);
            cmsShutDown.SuspendLayout();
            cmsQuickStart.SuspendLayout();
            cmsSystemproperties.SuspendLayout();
            menuStripStart.SuspendLayout();
            ((ISupportInitialize)picWeather).BeginInit();
            SuspendLayout();
            // cmsShutDown
            cmsShutDown.Items.AddRange(new ToolStripItem[] {
                关机HybridToolStripMenuItem,
                关机ToolStripMenuItem,
                重启ToolStripMenuItem,
                注销ToolStripMenuItem,
                toolStripSeparator3,
                锁定ToolStripMenuItem,
                切换ToolStripMenuItem,
                toolStripSeparator4,
                休眠ToolStripMenuItem,
                待机ToolStripMenuItem });
            cmsShutDown.Name = "contextMenuStrip1";
            cmsShutDown.Size = new Size(162, 192);
            // 关机HybridToolStripMenuItem
            关机HybridToolStripMenuItem.Image = Properties.Resources.PowerShut_Down;
            关机HybridToolStripMenuItem.Name = "关机HybridToolStripMenuItem";
            关机HybridToolStripMenuItem.Size = new Size(161, 22);
            关机HybridToolStripMenuItem.Text = "关机（Hybrid）";
            关机HybridToolStripMenuItem.Click += new EventHandler(关机HybridToolStripMenuItem_Click);
            // 关机ToolStripMenuItem
            关机ToolStripMenuItem.Image = Properties.Resources.PowerShut_Down;
            关机ToolStripMenuItem.Name = "关机ToolStripMenuItem";
            关机ToolStripMenuItem.Size = new Size(161, 22);
            关机ToolStripMenuItem.Text = "关机";
            关机ToolStripMenuItem.Click += new EventHandler(关机ToolStripMenuItem_Click);
            // 重启ToolStripMenuItem
            重启ToolStripMenuItem.Image = Properties.Resources.PowerRestart;
            重启ToolStripMenuItem.Name = "重启ToolStripMenuItem";
            重启ToolStripMenuItem.Size = new Size(161, 22);
            重启ToolStripMenuItem.Text = "重启";
            重启ToolStripMenuItem.Click += new EventHandler(重启ToolStripMenuItem_Click);
            // 注销ToolStripMenuItem
            注销ToolStripMenuItem.Image = Properties.Resources.PowerLogOff;
            注销ToolStripMenuItem.Name = "注销ToolStripMenuItem";
            注销ToolStripMenuItem.Size = new Size(161, 22);
            注销ToolStripMenuItem.Text = "注销";
            注销ToolStripMenuItem.Click += new EventHandler(注销ToolStripMenuItem_Click);
            // toolStripSeparator3
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(158, 6);
            // 锁定ToolStripMenuItem
            锁定ToolStripMenuItem.Image = Properties.Resources.PowerLock;
            锁定ToolStripMenuItem.Name = "锁定ToolStripMenuItem";
            锁定ToolStripMenuItem.Size = new Size(161, 22);
            锁定ToolStripMenuItem.Text = "锁定";
            锁定ToolStripMenuItem.Click += new EventHandler(锁定ToolStripMenuItem_Click);
            // 切换ToolStripMenuItem
            切换ToolStripMenuItem.Image = Properties.Resources.PowerSwitch_User;
            切换ToolStripMenuItem.Name = "切换ToolStripMenuItem";
            切换ToolStripMenuItem.Size = new Size(161, 22);
            切换ToolStripMenuItem.Text = "切换";
            切换ToolStripMenuItem.Click += new EventHandler(切换ToolStripMenuItem_Click);
            // toolStripSeparator4
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(158, 6);
            // 休眠ToolStripMenuItem
            休眠ToolStripMenuItem.Image = Properties.Resources.PowerHibernate;
            休眠ToolStripMenuItem.Name = "休眠ToolStripMenuItem";
            休眠ToolStripMenuItem.Size = new Size(161, 22);
            休眠ToolStripMenuItem.Text = "休眠";
            休眠ToolStripMenuItem.Click += new EventHandler(休眠ToolStripMenuItem_Click);
            // 待机ToolStripMenuItem
            待机ToolStripMenuItem.Image = Properties.Resources.PowerStandby;
            待机ToolStripMenuItem.Name = "待机ToolStripMenuItem";
            待机ToolStripMenuItem.Size = new Size(161, 22);
            待机ToolStripMenuItem.Text = "待机";
            待机ToolStripMenuItem.Click += new EventHandler(待机ToolStripMenuItem_Click);
            // cmsQuickStart
            cmsQuickStart.Items.AddRange(new ToolStripItem[] {
                打开ToolStripMenuItem,
                以管理员身份运行ToolStripMenuItem,
                toolStripSeparator1,
                重命名ToolStripMenuItem,
                删除此项ToolStripMenuItem,
                程序列表显示模式ToolStripMenuItem,
                toolStripSeparator2,
                清空程序列表ToolStripMenuItem,
                重新加载系统程序列表ToolStripMenuItem,
                toolStripSeparator5,
                固定到任务栏ToolStripMenuItem,
                打开文件位置ToolStripMenuItem,
                属性ToolStripMenuItem1 });
            cmsQuickStart.Name = "cmsQuickStart";
            cmsQuickStart.Size = new Size(171, 242);
            // 打开ToolStripMenuItem
            打开ToolStripMenuItem.Font = new Font("Microsoft YaHei UI", 9F, FontStyle.Bold, GraphicsUnit.Point, (byte)134);
            打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
            打开ToolStripMenuItem.Size = new Size(170, 22);
            打开ToolStripMenuItem.Text = "打开";
            打开ToolStripMenuItem.Click += new EventHandler(打开ToolStripMenuItem_Click);
            // 以管理员身份运行ToolStripMenuItem
            以管理员身份运行ToolStripMenuItem.Image = (Image)resources.GetObject("以管理员身份运行ToolStripMenuItem.Image");
            以管理员身份运行ToolStripMenuItem.Name = "以管理员身份运行ToolStripMenuItem";
            以管理员身份运行ToolStripMenuItem.Size = new Size(170, 22);
            以管理员身份运行ToolStripMenuItem.Text = "以管理员身份运行";
            以管理员身份运行ToolStripMenuItem.Click += new EventHandler(以管理员身份运行ToolStripMenuItem_Click);
            // toolStripSeparator1
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(167, 6);
            // 重命名ToolStripMenuItem
            重命名ToolStripMenuItem.Image = Properties.Resources.reName;
            重命名ToolStripMenuItem.Name = "重命名ToolStripMenuItem";
            重命名ToolStripMenuItem.Size = new Size(170, 22);
            重命名ToolStripMenuItem.Text = "重命名";
            重命名ToolStripMenuItem.Click += new EventHandler(重命名ToolStripMenuItem_Click);
            // 删除此项ToolStripMenuItem
            删除此项ToolStripMenuItem.Image = (Image)resources.GetObject("删除此项ToolStripMenuItem.Image");
            删除此项ToolStripMenuItem.Name = "删除此项ToolStripMenuItem";
            删除此项ToolStripMenuItem.Size = new Size(170, 22);
            删除此项ToolStripMenuItem.Text = "移除此项(可多选)";
            删除此项ToolStripMenuItem.Click += new EventHandler(删除此项ToolStripMenuItem_Click);
            // 程序列表显示模式ToolStripMenuItem
            程序列表显示模式ToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                列表显示模式ToolStripMenuItem,
                大图标模式ToolStripMenuItem });
            程序列表显示模式ToolStripMenuItem.Name = "程序列表显示模式ToolStripMenuItem";
            程序列表显示模式ToolStripMenuItem.Size = new Size(170, 22);
            程序列表显示模式ToolStripMenuItem.Text = "显示模式";
            // 列表显示模式ToolStripMenuItem
            列表显示模式ToolStripMenuItem.Name = "列表显示模式ToolStripMenuItem";
            列表显示模式ToolStripMenuItem.Size = new Size(134, 22);
            列表显示模式ToolStripMenuItem.Text = "列表模式";
            列表显示模式ToolStripMenuItem.Click += new EventHandler(列表显示模式ToolStripMenuItem_Click);
            // 大图标模式ToolStripMenuItem
            大图标模式ToolStripMenuItem.Name = "大图标模式ToolStripMenuItem";
            大图标模式ToolStripMenuItem.Size = new Size(134, 22);
            大图标模式ToolStripMenuItem.Text = "大图标模式";
            大图标模式ToolStripMenuItem.Click += new EventHandler(大图标模式ToolStripMenuItem_Click);
            // toolStripSeparator2
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(167, 6);
            // 清空程序列表ToolStripMenuItem
            清空程序列表ToolStripMenuItem.Name = "清空程序列表ToolStripMenuItem";
            清空程序列表ToolStripMenuItem.Size = new Size(170, 22);
            清空程序列表ToolStripMenuItem.Text = "清空程序列表";
            清空程序列表ToolStripMenuItem.Click += new EventHandler(清空程序列表ToolStripMenuItem_Click);
            // 重新加载系统程序列表ToolStripMenuItem
            重新加载系统程序列表ToolStripMenuItem.Name = "重新加载系统程序列表ToolStripMenuItem";
            重新加载系统程序列表ToolStripMenuItem.Size = new Size(170, 22);
            重新加载系统程序列表ToolStripMenuItem.Text = "重新加载系统程序";
            重新加载系统程序列表ToolStripMenuItem.Click += new EventHandler(重新加载系统程序列表ToolStripMenuItem_Click);
            // toolStripSeparator5
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(167, 6);
            // 固定到任务栏ToolStripMenuItem
            固定到任务栏ToolStripMenuItem.Image = Properties.Resources.pin;
            固定到任务栏ToolStripMenuItem.Name = "固定到任务栏ToolStripMenuItem";
            固定到任务栏ToolStripMenuItem.Size = new Size(170, 22);
            固定到任务栏ToolStripMenuItem.Text = "固定到任务栏";
            固定到任务栏ToolStripMenuItem.Click += new EventHandler(固定到任务栏ToolStripMenuItem_Click);
            // 打开文件位置ToolStripMenuItem
            打开文件位置ToolStripMenuItem.Name = "打开文件位置ToolStripMenuItem";
            打开文件位置ToolStripMenuItem.Size = new Size(170, 22);
            打开文件位置ToolStripMenuItem.Text = "打开文件位置";
            打开文件位置ToolStripMenuItem.Click += new EventHandler(打开文件位置ToolStripMenuItem_Click);
            // 属性ToolStripMenuItem1
            属性ToolStripMenuItem1.Image = Properties.Resources.attribute;
            属性ToolStripMenuItem1.Name = "属性ToolStripMenuItem1";
            属性ToolStripMenuItem1.Size = new Size(170, 22);
            属性ToolStripMenuItem1.Text = "属性";
            属性ToolStripMenuItem1.Click += new EventHandler(属性ToolStripMenuItem1_Click);
            // lblQuickStartAdd
            lblQuickStartAdd.AutoSize = true;
            lblQuickStartAdd.Cursor = Cursors.Hand;
            lblQuickStartAdd.Font = new Font("微软雅黑", 9F);
            lblQuickStartAdd.ForeColor = SystemColors.ControlText;
            lblQuickStartAdd.Location = new Point(310, 406);
            lblQuickStartAdd.Margin = new Padding(4, 0, 4, 0);
            lblQuickStartAdd.Name = "lblQuickStartAdd";
            lblQuickStartAdd.Size = new Size(32, 17);
            lblQuickStartAdd.TabIndex = 36;
            lblQuickStartAdd.Text = "添加";
            lblQuickStartAdd.Click += new EventHandler(lblQuickStartAdd_Click);
            // lblSet
            lblSet.AutoSize = true;
            lblSet.Cursor = Cursors.Hand;
            lblSet.Font = new Font("微软雅黑", 9F);
            lblSet.ForeColor = SystemColors.ControlText;
            lblSet.Location = new Point(281, 406);
            lblSet.Margin = new Padding(4, 0, 4, 0);
            lblSet.Name = "lblSet";
            lblSet.Size = new Size(32, 17);
            lblSet.TabIndex = 37;
            lblSet.Text = "设置";
            lblSet.Click += new EventHandler(lblSet_Click);
            // lblSkinSet
            lblSkinSet.AutoSize = true;
            lblSkinSet.Cursor = Cursors.Hand;
            lblSkinSet.Font = new Font("微软雅黑", 9F);
            lblSkinSet.ForeColor = SystemColors.ControlText;
            lblSkinSet.Location = new Point(253, 406);
            lblSkinSet.Margin = new Padding(4, 0, 4, 0);
            lblSkinSet.Name = "lblSkinSet";
            lblSkinSet.Size = new Size(32, 17);
            lblSkinSet.TabIndex = 38;
            lblSkinSet.Text = "换肤";
            lblSkinSet.Click += new EventHandler(lblSkinSet_Click);
            // lblLine1
            lblLine1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblLine1.AutoSize = true;
            lblLine1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblLine1.ForeColor = Color.White;
            lblLine1.Location = new Point(254, 111);
            lblLine1.Margin = new Padding(4, 0, 4, 0);
            lblLine1.Name = "lblLine1";
            lblLine1.Size = new Size(87, 20);
            lblLine1.TabIndex = 41;
            lblLine1.Text = "_____________";
            // cmsSystemproperties
            cmsSystemproperties.Items.AddRange(new ToolStripItem[] {
                属性ToolStripMenuItem });
            cmsSystemproperties.Name = "cmsSystemproperties";
            cmsSystemproperties.Size = new Size(99, 26);
            // 属性ToolStripMenuItem
            属性ToolStripMenuItem.Name = "属性ToolStripMenuItem";
            属性ToolStripMenuItem.Size = new Size(98, 22);
            属性ToolStripMenuItem.Text = "属性";
            属性ToolStripMenuItem.Click += new EventHandler(属性ToolStripMenuItem_Click);
            // lblCpuUsage
            lblCpuUsage.AutoSize = true;
            lblCpuUsage.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblCpuUsage.ForeColor = SystemColors.ControlText;
            lblCpuUsage.Location = new Point(308, 183);
            lblCpuUsage.Margin = new Padding(4, 0, 4, 0);
            lblCpuUsage.Name = "lblCpuUsage";
            lblCpuUsage.Size = new Size(93, 17);
            lblCpuUsage.TabIndex = 45;
            lblCpuUsage.Text = "00%CpuUsage";
            // lblLine2
            lblLine2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblLine2.AutoSize = true;
            lblLine2.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblLine2.ForeColor = Color.White;
            lblLine2.Location = new Point(254, 158);
            lblLine2.Margin = new Padding(4, 0, 4, 0);
            lblLine2.Name = "lblLine2";
            lblLine2.Size = new Size(87, 20);
            lblLine2.TabIndex = 46;
            lblLine2.Text = "_____________";
            // lblLine3
            lblLine3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblLine3.AutoSize = true;
            lblLine3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblLine3.ForeColor = Color.White;
            lblLine3.Location = new Point(254, 267);
            lblLine3.Margin = new Padding(4, 0, 4, 0);
            lblLine3.Name = "lblLine3";
            lblLine3.Size = new Size(87, 20);
            lblLine3.TabIndex = 47;
            lblLine3.Text = "_____________";
            // lblMemoryUsage
            lblMemoryUsage.AutoSize = true;
            lblMemoryUsage.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblMemoryUsage.ForeColor = SystemColors.ControlText;
            lblMemoryUsage.Location = new Point(308, 216);
            lblMemoryUsage.Margin = new Padding(4, 0, 4, 0);
            lblMemoryUsage.Name = "lblMemoryUsage";
            lblMemoryUsage.Size = new Size(57, 17);
            lblMemoryUsage.TabIndex = 48;
            lblMemoryUsage.Text = "Memory";
            // lblMemory
            lblMemory.AutoSize = true;
            lblMemory.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblMemory.ForeColor = SystemColors.ControlText;
            lblMemory.Location = new Point(255, 247);
            lblMemory.Margin = new Padding(4, 0, 4, 0);
            lblMemory.Name = "lblMemory";
            lblMemory.Size = new Size(79, 17);
            lblMemory.TabIndex = 49;
            lblMemory.Text = "MemoryUse";
            // lblCpuThat
            lblCpuThat.AutoSize = true;
            lblCpuThat.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblCpuThat.ForeColor = SystemColors.ControlText;
            lblCpuThat.Location = new Point(255, 183);
            lblCpuThat.Margin = new Padding(4, 0, 4, 0);
            lblCpuThat.Name = "lblCpuThat";
            lblCpuThat.Size = new Size(59, 17);
            lblCpuThat.TabIndex = 51;
            lblCpuThat.Text = "CPU占用:";
            // cBMemoryUsage
            cBMemoryUsage.BorderStyle = BorderStyle.FixedSingle;
            cBMemoryUsage.ColorList = null;
            cBMemoryUsage.HeightThickness = 0.2F;
            cBMemoryUsage.Location = new Point(259, 236);
            cBMemoryUsage.Margin = new Padding(5, 4, 5, 4);
            cBMemoryUsage.Maximum = 100;
            cBMemoryUsage.Minimum = 0;
            cBMemoryUsage.Name = "cBMemoryUsage";
            cBMemoryUsage.Orientation = ColorBar.ColorBar.enumOrientation.Horizontal;
            cBMemoryUsage.Reversed = false;
            cBMemoryUsage.Size = new Size(77, 7);
            cBMemoryUsage.Smoothness = 0;
            cBMemoryUsage.Style = ColorBar.ColorBar.BarStyle.Block;
            cBMemoryUsage.TabIndex = 52;
            cBMemoryUsage.Value = 0;
            cBMemoryUsage.WidthThickness = 0.2F;
            // lblMemoryThat
            lblMemoryThat.AutoSize = true;
            lblMemoryThat.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lblMemoryThat.ForeColor = SystemColors.ControlText;
            lblMemoryThat.Location = new Point(255, 215);
            lblMemoryThat.Margin = new Padding(4, 0, 4, 0);
            lblMemoryThat.Name = "lblMemoryThat";
            lblMemoryThat.Size = new Size(59, 17);
            lblMemoryThat.TabIndex = 53;
            lblMemoryThat.Text = "内存占用:";
            // cBCpuUsage
            cBCpuUsage.BorderStyle = BorderStyle.FixedSingle;
            cBCpuUsage.ColorList = null;
            cBCpuUsage.HeightThickness = 0.2F;
            cBCpuUsage.Location = new Point(259, 203);
            cBCpuUsage.Margin = new Padding(5, 4, 5, 4);
            cBCpuUsage.Maximum = 100;
            cBCpuUsage.Minimum = 0;
            cBCpuUsage.Name = "cBCpuUsage";
            cBCpuUsage.Orientation = ColorBar.ColorBar.enumOrientation.Horizontal;
            cBCpuUsage.Reversed = false;
            cBCpuUsage.Size = new Size(77, 7);
            cBCpuUsage.Smoothness = 0;
            cBCpuUsage.Style = ColorBar.ColorBar.BarStyle.Block;
            cBCpuUsage.TabIndex = 50;
            cBCpuUsage.Value = 0;
            cBCpuUsage.WidthThickness = 0.2F;
            // panVertical
            panVertical.Location = new Point(240, 11);
            panVertical.Margin = new Padding(4);
            panVertical.Name = "panVertical";
            panVertical.Size = new Size(14, 414);
            panVertical.TabIndex = 57;
            // panTop
            panTop.Location = new Point(229, 11);
            panTop.Margin = new Padding(4);
            panTop.Name = "panTop";
            panTop.Size = new Size(26, 17);
            panTop.TabIndex = 58;
            // panBottom
            panBottom.Location = new Point(229, 408);
            panBottom.Margin = new Padding(4);
            panBottom.Name = "panBottom";
            panBottom.Size = new Size(26, 17);
            panBottom.TabIndex = 59;
            // menuStripStart
            menuStripStart.BackColor = Color.Transparent;
            menuStripStart.Dock = DockStyle.None;
            menuStripStart.Items.AddRange(new ToolStripItem[] {
                开始ToolStripMenuItem });
            menuStripStart.Location = new Point(241, 375);
            menuStripStart.Name = "menuStripStart";
            menuStripStart.Size = new Size(192, 25);
            menuStripStart.TabIndex = 63;
            menuStripStart.Text = "menuStrip1";
            // 开始ToolStripMenuItem
            开始ToolStripMenuItem.BackColor = Color.Transparent;
            开始ToolStripMenuItem.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            开始ToolStripMenuItem.Name = "开始ToolStripMenuItem";
            开始ToolStripMenuItem.Overflow = ToolStripItemOverflow.AsNeeded;
            开始ToolStripMenuItem.Size = new Size(92, 21);
            开始ToolStripMenuItem.Text = "「开始」菜单";
            开始ToolStripMenuItem.DropDownClosed += new EventHandler(开始ToolStripMenuItem_DropDownClosed);
            开始ToolStripMenuItem.DropDownOpened += new EventHandler(开始ToolStripMenuItem_DropDownOpened);
            开始ToolStripMenuItem.Click += new EventHandler(开始ToolStripMenuItem_Click);
            开始ToolStripMenuItem.MouseEnter += new EventHandler(开始ToolStripMenuItem_MouseEnter);
            开始ToolStripMenuItem.MouseLeave += new EventHandler(开始ToolStripMenuItem_MouseLeave);
            // label1
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            label1.ForeColor = Color.White;
            label1.Location = new Point(254, 355);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(87, 20);
            label1.TabIndex = 64;
            label1.Text = "_____________";
            // label2
            label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            label2.ForeColor = Color.White;
            label2.Location = new Point(254, 384);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(87, 20);
            label2.TabIndex = 65;
            label2.Text = "_____________";
            // tTimer
            tTimer.Enabled = true;
            tTimer.Interval = 1000;
            tTimer.Tick += new EventHandler(tTimer_Tick);
            // lblDateAndTime
            lblDateAndTime.AutoSize = true;
            lblDateAndTime.Font = new Font("微软雅黑", 9F);
            lblDateAndTime.Location = new Point(12, 428);
            lblDateAndTime.Name = "lblDateAndTime";
            lblDateAndTime.Size = new Size(86, 17);
            lblDateAndTime.TabIndex = 66;
            lblDateAndTime.Text = "DateAndTime";
            lblDateAndTime.MouseLeave += new EventHandler(lblDateAndTime_MouseLeave);
            lblDateAndTime.MouseHover += new EventHandler(lblDateAndTime_MouseHover);
            // picWeather
            picWeather.InitialImage = null;
            picWeather.Location = new Point(255, 4);
            picWeather.Name = "picWeather";
            picWeather.Size = new Size(83, 29);
            picWeather.SizeMode = PictureBoxSizeMode.Zoom;
            picWeather.TabIndex = 67;
            picWeather.TabStop = false;
            picWeather.MouseLeave += new EventHandler(picWeather_MouseLeave);
            picWeather.MouseHover += new EventHandler(picWeather_MouseHover);
            // btnMyComputer
            btnMyComputer.BackColor = Color.Transparent;
            btnMyComputer.Font = new Font("微软雅黑", 9F);
            btnMyComputer.ForeColor = SystemColors.ControlText;
            btnMyComputer.Icon = null;
            btnMyComputer.Location = new Point(255, 36);
            btnMyComputer.Margin = new Padding(4);
            btnMyComputer.Name = "btnMyComputer";
            btnMyComputer.Size = new Size(81, 26);
            btnMyComputer.TabIndex = 39;
            btnMyComputer.Text = "我的电脑";
            btnMyComputer.Click += new EventHandler(btnMyComputer_Click);
            btnMyComputer.MouseClick += new MouseEventHandler(btnMyComputer_MouseClick);
            // btnRun
            btnRun.BackColor = Color.Transparent;
            btnRun.Font = new Font("微软雅黑", 9F);
            btnRun.ForeColor = SystemColors.ControlText;
            btnRun.Icon = null;
            btnRun.Location = new Point(255, 345);
            btnRun.Margin = new Padding(4);
            btnRun.Name = "btnRun";
            btnRun.Size = new Size(81, 26);
            btnRun.TabIndex = 44;
            btnRun.Text = "运行";
            btnRun.Click += new EventHandler(btnRun_Click);
            // btnAllApp
            btnAllApp.BackColor = Color.Transparent;
            btnAllApp.Font = new Font("微软雅黑", 9F);
            btnAllApp.ForeColor = SystemColors.ControlText;
            btnAllApp.Icon = null;
            btnAllApp.Location = new Point(255, 311);
            btnAllApp.Margin = new Padding(4);
            btnAllApp.Name = "btnAllApp";
            btnAllApp.Size = new Size(81, 26);
            btnAllApp.TabIndex = 61;
            btnAllApp.Text = "所有程序";
            btnAllApp.Click += new EventHandler(btnAllApp_Click);
            // btnControlPanel
            btnControlPanel.BackColor = Color.Transparent;
            btnControlPanel.Font = new Font("微软雅黑", 9F);
            btnControlPanel.ForeColor = SystemColors.ControlText;
            btnControlPanel.Icon = null;
            btnControlPanel.Location = new Point(255, 138);
            btnControlPanel.Margin = new Padding(4);
            btnControlPanel.Name = "btnControlPanel";
            btnControlPanel.Size = new Size(81, 26);
            btnControlPanel.TabIndex = 42;
            btnControlPanel.Text = "控制面板";
            btnControlPanel.Click += new EventHandler(btnControlPanel_Click);
            // btnMyPictures
            btnMyPictures.BackColor = Color.Transparent;
            btnMyPictures.Font = new Font("微软雅黑", 9F);
            btnMyPictures.ForeColor = SystemColors.ControlText;
            btnMyPictures.Icon = null;
            btnMyPictures.Location = new Point(255, 95);
            btnMyPictures.Margin = new Padding(4);
            btnMyPictures.Name = "btnMyPictures";
            btnMyPictures.Size = new Size(81, 26);
            btnMyPictures.TabIndex = 55;
            btnMyPictures.Text = "我的图片";
            btnMyPictures.Click += new EventHandler(btnMyPictures_Click);
            // btnMyDocuments
            btnMyDocuments.BackColor = Color.Transparent;
            btnMyDocuments.Font = new Font("微软雅黑", 9F);
            btnMyDocuments.ForeColor = SystemColors.ControlText;
            btnMyDocuments.Icon = null;
            btnMyDocuments.Location = new Point(255, 67);
            btnMyDocuments.Margin = new Padding(4);
            btnMyDocuments.Name = "btnMyDocuments";
            btnMyDocuments.Size = new Size(81, 26);
            btnMyDocuments.TabIndex = 40;
            btnMyDocuments.Text = "我的文档";
            btnMyDocuments.Click += new EventHandler(btnMyDocuments_Click);
            // btnShutDown
            btnShutDown.BackColor = Color.Transparent;
            btnShutDown.ClickedImage = "Clicked";
            btnShutDown.ContextMenuStrip = cmsShutDown;
            btnShutDown.DisabledImage = "Disabled";
            btnShutDown.FlatStyle = FlatStyle.Flat;
            btnShutDown.FocusedImage = "Focused";
            btnShutDown.Font = new Font("微软雅黑", 10.5F);
            btnShutDown.ForeColor = SystemColors.ControlText;
            btnShutDown.HoverImage = "Hover";
            btnShutDown.ImageAlign = ContentAlignment.MiddleRight;
            btnShutDown.ImageKey = "Normal";
            btnShutDown.Location = new Point(255, 432);
            btnShutDown.Margin = new Padding(4);
            btnShutDown.Name = "btnShutDown";
            btnShutDown.NormalImage = "Normal";
            btnShutDown.Size = new Size(83, 28);
            btnShutDown.TabIndex = 5;
            btnShutDown.Text = "    关机";
            btnShutDown.TextImageRelation = TextImageRelation.TextBeforeImage;
            btnShutDown.UseVisualStyleBackColor = false;
            btnShutDown.Click += new EventHandler(btnShutDown_Click);
            btnShutDown.MouseEnter += new EventHandler(btnShutDown_MouseEnter);
            btnShutDown.MouseLeave += new EventHandler(btnShutDown_MouseLeave);
            // lvwQuickStart
            lvwQuickStart.AllowDrop = true;
            lvwQuickStart.BorderStyle = BorderStyle.None;
            lvwQuickStart.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            lvwQuickStart.ForeColor = Color.LemonChiffon;
            lvwQuickStart.HeaderStyle = ColumnHeaderStyle.None;
            lvwQuickStart.LabelEdit = true;
            lvwQuickStart.Location = new Point(1, 11);
            lvwQuickStart.Margin = new Padding(4);
            lvwQuickStart.Name = "lvwQuickStart";
            lvwQuickStart.ShowItemToolTips = true;
            lvwQuickStart.Size = new Size(250, 414);
            lvwQuickStart.TabIndex = 3;
            lvwQuickStart.UseCompatibleStateImageBehavior = false;
            lvwQuickStart.ItemDrag += new ItemDragEventHandler(lvwQuickStart_ItemDrag);
            lvwQuickStart.SelectedIndexChanged += new EventHandler(lvwQuickStart_SelectedIndexChanged);
            lvwQuickStart.DragDrop += new DragEventHandler(lvwQuickStart_DragDrop);
            lvwQuickStart.DragEnter += new DragEventHandler(lvwQuickStart_DragEnter);
            lvwQuickStart.MouseClick += new MouseEventHandler(lvwQuickStart_MouseClick);
            lvwQuickStart.MouseDoubleClick += new MouseEventHandler(lvwQuickStart_MouseDoubleClick);
            lvwQuickStart.MouseMove += new MouseEventHandler(lvwQuickStart_MouseMove);
            lvwQuickStart.MouseUp += new MouseEventHandler(lvwQuickStart_MouseUp);
            // tmrUpdateWeather
            tmrUpdateWeather.Enabled = true;
            tmrUpdateWeather.Interval = 1800000;
            tmrUpdateWeather.Tick += new EventHandler(tmrUpdateWeather_Tick);
            // tmrGetWeatherAgain
            tmrGetWeatherAgain.Interval = 30000;
            tmrGetWeatherAgain.Tick += new EventHandler(tmrGetWeatherAgain_Tick);
            // FrmMain
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(340, 465);
            Controls.Add(btnMyComputer);
            Controls.Add(picWeather);
            Controls.Add(panTop);
            Controls.Add(btnRun);
            Controls.Add(btnAllApp);
            Controls.Add(label1);
            Controls.Add(panBottom);
            Controls.Add(panVertical);
            Controls.Add(btnControlPanel);
            Controls.Add(lblSkinSet);
            Controls.Add(lblMemoryUsage);
            Controls.Add(lblCpuUsage);
            Controls.Add(cBCpuUsage);
            Controls.Add(btnMyPictures);
            Controls.Add(lblMemoryThat);
            Controls.Add(cBMemoryUsage);
            Controls.Add(lblCpuThat);
            Controls.Add(lblMemory);
            Controls.Add(lblLine3);
            Controls.Add(lblLine2);
            Controls.Add(btnMyDocuments);
            Controls.Add(lblSet);
            Controls.Add(lblQuickStartAdd);
            Controls.Add(btnShutDown);
            Controls.Add(lblLine1);
            Controls.Add(lvwQuickStart);
            Controls.Add(menuStripStart);
            Controls.Add(label2);
            Controls.Add(lblDateAndTime);
            Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, (byte)134);
            ForeColor = SystemColors.ControlText;
            FormBorderStyle = FormBorderStyle.None;
            Margin = new Padding(4);
            Name = "FrmMain";
            Opacity = 0D;
            Text = "QuickStart";
            Activated += new EventHandler(FrmMain_Activated);
            Deactivate += new EventHandler(FrmMain_Deactivate);
            FormClosing += new FormClosingEventHandler(FrmMain_FormClosing);
            Load += new EventHandler(FrmMain_Load);
            Resize += new EventHandler(FrmMain_Resize);
            cmsShutDown.ResumeLayout(false);
            cmsQuickStart.ResumeLayout(false);
            cmsSystemproperties.ResumeLayout(false);
            menuStripStart.ResumeLayout(false);
            menuStripStart.PerformLayout();
            ((ISupportInitialize)picWeather).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
