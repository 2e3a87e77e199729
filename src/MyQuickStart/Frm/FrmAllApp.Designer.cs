namespace MyQuickStart.Frm
{
    partial class FrmAllApp
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAllApp));
            this.lvwAllApp = new System.Windows.Forms.ListView();
            this.btnRun = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.radTile = new System.Windows.Forms.RadioButton();
            this.radDetails = new System.Windows.Forms.RadioButton();
            this.radIcon = new System.Windows.Forms.RadioButton();
            this.radList = new System.Windows.Forms.RadioButton();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.lvwFilter = new System.Windows.Forms.ListView();
            this.label2 = new System.Windows.Forms.Label();
            this.cmsAllApp = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.打开ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.以管理身份运行ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.添加到常用列表ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.打开文件位置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.属性ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cboRun = new System.Windows.Forms.ComboBox();
            this.cmsAllApp.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvwAllApp
            // 
            this.lvwAllApp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwAllApp.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lvwAllApp.FullRowSelect = true;
            this.lvwAllApp.Location = new System.Drawing.Point(2, 38);
            this.lvwAllApp.Name = "lvwAllApp";
            this.lvwAllApp.ShowItemToolTips = true;
            this.lvwAllApp.Size = new System.Drawing.Size(850, 439);
            this.lvwAllApp.TabIndex = 0;
            this.lvwAllApp.UseCompatibleStateImageBehavior = false;
            this.lvwAllApp.View = System.Windows.Forms.View.Details;
            this.lvwAllApp.SelectedIndexChanged += new System.EventHandler(this.lvwAllApp_SelectedIndexChanged);
            this.lvwAllApp.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwAllApp_MouseDoubleClick);
            // 
            // btnRun
            // 
            this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRun.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRun.Location = new System.Drawing.Point(631, 481);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(84, 31);
            this.btnRun.TabIndex = 2;
            this.btnRun.Text = "打开";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(2, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "显示模式：";
            // 
            // radTile
            // 
            this.radTile.AutoSize = true;
            this.radTile.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radTile.Location = new System.Drawing.Point(78, 7);
            this.radTile.Name = "radTile";
            this.radTile.Size = new System.Drawing.Size(51, 24);
            this.radTile.TabIndex = 4;
            this.radTile.TabStop = true;
            this.radTile.Text = "Tile";
            this.radTile.UseVisualStyleBackColor = true;
            this.radTile.CheckedChanged += new System.EventHandler(this.radTile_CheckedChanged);
            // 
            // radDetails
            // 
            this.radDetails.AutoSize = true;
            this.radDetails.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radDetails.Location = new System.Drawing.Point(131, 7);
            this.radDetails.Name = "radDetails";
            this.radDetails.Size = new System.Drawing.Size(73, 24);
            this.radDetails.TabIndex = 5;
            this.radDetails.TabStop = true;
            this.radDetails.Text = "Details";
            this.radDetails.UseVisualStyleBackColor = true;
            this.radDetails.CheckedChanged += new System.EventHandler(this.radDetails_CheckedChanged);
            // 
            // radIcon
            // 
            this.radIcon.AutoSize = true;
            this.radIcon.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radIcon.Location = new System.Drawing.Point(202, 7);
            this.radIcon.Name = "radIcon";
            this.radIcon.Size = new System.Drawing.Size(56, 24);
            this.radIcon.TabIndex = 6;
            this.radIcon.TabStop = true;
            this.radIcon.Text = "Icon";
            this.radIcon.UseVisualStyleBackColor = true;
            this.radIcon.CheckedChanged += new System.EventHandler(this.radIcon_CheckedChanged);
            // 
            // radList
            // 
            this.radList.AutoSize = true;
            this.radList.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radList.Location = new System.Drawing.Point(255, 7);
            this.radList.Name = "radList";
            this.radList.Size = new System.Drawing.Size(49, 24);
            this.radList.TabIndex = 7;
            this.radList.TabStop = true;
            this.radList.Text = "List";
            this.radList.UseVisualStyleBackColor = true;
            this.radList.CheckedChanged += new System.EventHandler(this.radList_CheckedChanged);
            // 
            // txtFilter
            // 
            this.txtFilter.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtFilter.Location = new System.Drawing.Point(549, 6);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(303, 26);
            this.txtFilter.TabIndex = 8;
            this.txtFilter.TextChanged += new System.EventHandler(this.txtFilter_TextChanged);
            // 
            // lvwFilter
            // 
            this.lvwFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwFilter.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lvwFilter.FullRowSelect = true;
            this.lvwFilter.Location = new System.Drawing.Point(2, 38);
            this.lvwFilter.Name = "lvwFilter";
            this.lvwFilter.ShowItemToolTips = true;
            this.lvwFilter.Size = new System.Drawing.Size(850, 439);
            this.lvwFilter.TabIndex = 9;
            this.lvwFilter.UseCompatibleStateImageBehavior = false;
            this.lvwFilter.SelectedIndexChanged += new System.EventHandler(this.lvwFilter_SelectedIndexChanged);
            this.lvwFilter.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwFilter_MouseDoubleClick);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(392, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 20);
            this.label2.TabIndex = 10;
            this.label2.Text = "查找（输入关键词）：";
            // 
            // cmsAllApp
            // 
            this.cmsAllApp.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开ToolStripMenuItem,
            this.以管理身份运行ToolStripMenuItem,
            this.toolStripSeparator1,
            this.添加到常用列表ToolStripMenuItem,
            this.toolStripSeparator2,
            this.打开文件位置ToolStripMenuItem,
            this.属性ToolStripMenuItem});
            this.cmsAllApp.Name = "cmsAllApp";
            this.cmsAllApp.Size = new System.Drawing.Size(159, 126);
            // 
            // 打开ToolStripMenuItem
            // 
            this.打开ToolStripMenuItem.Font = new System.Drawing.Font("Microsoft YaHei UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.打开ToolStripMenuItem.Name = "打开ToolStripMenuItem";
            this.打开ToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.打开ToolStripMenuItem.Text = "打开";
            this.打开ToolStripMenuItem.Click += new System.EventHandler(this.打开ToolStripMenuItem_Click);
            // 
            // 以管理身份运行ToolStripMenuItem
            // 
            this.以管理身份运行ToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("以管理身份运行ToolStripMenuItem.Image")));
            this.以管理身份运行ToolStripMenuItem.Name = "以管理身份运行ToolStripMenuItem";
            this.以管理身份运行ToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.以管理身份运行ToolStripMenuItem.Text = "以管理身份运行";
            this.以管理身份运行ToolStripMenuItem.Click += new System.EventHandler(this.以管理身份运行ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(155, 6);
            // 
            // 添加到常用列表ToolStripMenuItem
            // 
            this.添加到常用列表ToolStripMenuItem.Image = global::MyQuickStart.Properties.Resources.AddTo;
            this.添加到常用列表ToolStripMenuItem.Name = "添加到常用列表ToolStripMenuItem";
            this.添加到常用列表ToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.添加到常用列表ToolStripMenuItem.Text = "添加到常用列表";
            this.添加到常用列表ToolStripMenuItem.Click += new System.EventHandler(this.添加到常用列表ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(155, 6);
            // 
            // 打开文件位置ToolStripMenuItem
            // 
            this.打开文件位置ToolStripMenuItem.Name = "打开文件位置ToolStripMenuItem";
            this.打开文件位置ToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.打开文件位置ToolStripMenuItem.Text = "打开文件位置";
            this.打开文件位置ToolStripMenuItem.Click += new System.EventHandler(this.打开文件位置ToolStripMenuItem_Click);
            // 
            // 属性ToolStripMenuItem
            // 
            this.属性ToolStripMenuItem.Image = global::MyQuickStart.Properties.Resources.attribute;
            this.属性ToolStripMenuItem.Name = "属性ToolStripMenuItem";
            this.属性ToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.属性ToolStripMenuItem.Text = "属性";
            this.属性ToolStripMenuItem.Click += new System.EventHandler(this.属性ToolStripMenuItem_Click);
            // 
            // cboRun
            // 
            this.cboRun.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRun.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboRun.FormattingEnabled = true;
            this.cboRun.Location = new System.Drawing.Point(157, 483);
            this.cboRun.Name = "cboRun";
            this.cboRun.Size = new System.Drawing.Size(468, 28);
            this.cboRun.TabIndex = 11;
            // 
            // FrmAllApp
            // 
            this.AcceptButton = this.btnRun;
            this.ClientSize = new System.Drawing.Size(854, 518);
            this.Controls.Add(this.cboRun);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lvwFilter);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.radList);
            this.Controls.Add(this.radIcon);
            this.Controls.Add(this.radDetails);
            this.Controls.Add(this.radTile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.lvwAllApp);
            this.Name = "FrmAllApp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "程序";
            this.Activated += new System.EventHandler(this.FrmAllApp_Activated);
            this.Load += new System.EventHandler(this.FrmAllApp_Load);
            this.cmsAllApp.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvwAllApp;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radTile;
        private System.Windows.Forms.RadioButton radDetails;
        private System.Windows.Forms.RadioButton radIcon;
        private System.Windows.Forms.RadioButton radList;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.ListView lvwFilter;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenuStrip cmsAllApp;
        private System.Windows.Forms.ToolStripMenuItem 打开ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 以管理身份运行ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 添加到常用列表ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 打开文件位置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 属性ToolStripMenuItem;
        private System.Windows.Forms.ComboBox cboRun;
    }
}
