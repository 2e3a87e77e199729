/*
 * Counts down 30 seconds before a shutdown, restart or logoff, chosen by the mode string. On Load
 * a worker thread moves the progress bar and label every 100 ms through Invoke and calls DoNow
 * when the count reaches 300. "立即执行" runs DoNow at once, and "取消" stops the thread and closes the
 * form. The constructor removes Move from the system menu and greys out Close.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Common;
using RunCmd;

namespace MyQuickStart.Frm
{
	/// <summary>
	/// 系统电源模式
	/// </summary>
	public class FrmPowerOff : Form
	{
		/// <summary>
		/// 系统将要进行的操作
		/// </summary>
		private string mode_;
		// Note for loop counter: the count is in 0.1s, with total time of 30s, the counter should loop 300 times
		private delegate void CountdownDeleGate();
		private CountdownDeleGate countdownDele;
		private Thread thTime = null;

		#region UI
		private ProgressBar prgCountDown;
		private Label lblCountDown;
		private Button btnDoNow;
		private Button btnCancel;
		private Cmd cmd=new Cmd();
		#endregion

		#region WinAPI

		const uint SC_MOVE = 0xF010;
		const uint SC_CLOSE = 0xF060;
		const uint MF_BYCOMMAND = 0x00000000;
		const uint MF_GRAYED = 0x00000001;
		const uint MF_DISABLED = 0x00000002;

		/// <summary>
		/// 获取系统菜单
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr GetSystemMenu(IntPtr hwnd, bool bRevert);

		/// <summary>
		/// 移除系统菜单
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool DeleteMenu(IntPtr hMenu, uint uPosition, uint uFlags);

		/// <summary>
		/// 设置系统菜单项禁用
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
		

		#endregion

		public FrmPowerOff(string mode )
		{
			InitializeComponent();
			Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
			mode_ = mode;


			// Passing false returns the window's own system menu for editing, and reading Handle
			// here creates the window before Load.
			IntPtr sys = GetSystemMenu(this.Handle, false);
			if (sys != IntPtr.Zero)
			{
				DeleteMenu(sys, SC_MOVE, MF_BYCOMMAND);//删除‘移动’菜单选项
				EnableMenuItem(sys, SC_CLOSE, MF_DISABLED|MF_GRAYED);//禁用‘关闭’按钮

			}
		}

		private void FrmPowerOff_Load(object sender, EventArgs e)
		{
			// Matches the last value of TimeCountdown's counter, so the bar is full when DoNow
			// runs.
			this.prgCountDown.Maximum = 300;
			this.thTime = new Thread(new ThreadStart(TimeCountdown));
			this.thTime.Start();
		}

		/// <summary>
		/// 系统进入指定模式
		/// </summary>
		private void DoNow()
		{
			// Only the exact strings 关机, 重启 and 注销 start an action; any other mode does nothing.
			switch (mode_)
			{
				case "关机":
					ShutDown();
					break;
				case "重启":
					Restart();
					break;
				case "注销":
					LogOff();
					break;
			}
		}

		#region 系统操作
		/// <summary>
		/// shutdown（关机）
		/// </summary>
		private void ShutDown()
		{
			// The first call asks for a forced hybrid shutdown, and a plain shutdown command runs
			// after it.
			cmd.RunCmd("Shutdown -s -f -t 00 -hybrid" , Application.StartupPath);//正常关机无提示
			cmd.RunCmd("Shutdown -s -t 00" , Application.StartupPath);//正常关机无提示
		}

		/// <summary>
		/// restart（重启）
		/// </summary>
		private void Restart()
		{
			cmd.RunCmd("Shutdown -r -f -t 00" , Application.StartupPath);
		}

		/// <summary>
		/// Logoff（注销）
		/// </summary>   
		private void LogOff()
		{
			cmd.RunCmd("LogOff", Application.StartupPath);
		}

		#endregion

		private void btnDoNow_Click(object sender, EventArgs e)
		{
			DoNow();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			if (this.thTime != null && this.thTime.IsAlive)
			{
				// Interrupt wakes the worker from Thread.Sleep with ThreadInterruptedException,
				// which TimeCountdown's catch logs. Join then waits for the thread to end before
				// the form closes.
				this.thTime.Interrupt();
				this.thTime.Abort();
				this.thTime.Join();
				GC.Collect();
			}
			Close();
		}

		/// <summary>
		/// 延时30秒钟
		/// </summary>
		private void TimeCountdown()
		{
			try
			{
				// i runs from 0 to 300 with a 100 ms sleep per step, about 30 seconds in all. The
				// label shows (300 - i) / 10 with integer division, so i = 0 shows 30, i = 1 shows
				// 29 and i = 295 shows 0.
				for (int i = 0; i <= 300; i++)
				{
					this.countdownDele += delegate()
					{
						this.prgCountDown.Value = i;
						this.lblCountDown.Text = string.Format("剩余{0}秒，系统将会[{1}]", (300 - i) / 10, mode_);
						//建议对话框显示说明
						this.Text = this.lblCountDown.Text;
					};
					this.Invoke(this.countdownDele);
					if (i == 300)
					{
						// DoNow runs here on the worker thread, not the UI thread, after the final
						// update.
						DoNow();
					}
					Thread.Sleep(100);
				}
			}
			catch (Exception ex)
			{
				// Any failure, including an Invoke after the form is gone, ends the countdown and
				// is logged to the Log folder beside the executable.
				Debug.Print(ex.Message);
				LogUtil.WriteError(ex, Application.StartupPath + "\\Log");
			}
		}
		#region Windows Form Designer generated code

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.prgCountDown = new System.Windows.Forms.ProgressBar();
			this.lblCountDown = new System.Windows.Forms.Label();
			this.btnDoNow = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// prgCountDown
			// 
			this.prgCountDown.Location = new System.Drawing.Point(13, 20);
			this.prgCountDown.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.prgCountDown.Name = "prgCountDown";
			this.prgCountDown.Size = new System.Drawing.Size(540, 31);
			this.prgCountDown.TabIndex = 0;
			// 
			// lblCountDown
			// 
			this.lblCountDown.AutoSize = true;
			this.lblCountDown.Location = new System.Drawing.Point(13, 56);
			this.lblCountDown.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblCountDown.Name = "lblCountDown";
			this.lblCountDown.Size = new System.Drawing.Size(65, 20);
			this.lblCountDown.TabIndex = 1;
			this.lblCountDown.Text = "剩余时间";
			// 
			// btnDoNow
			// 
			this.btnDoNow.Location = new System.Drawing.Point(115, 95);
			this.btnDoNow.Name = "btnDoNow";
			this.btnDoNow.Size = new System.Drawing.Size(117, 33);
			this.btnDoNow.TabIndex = 2;
			this.btnDoNow.Text = "立即执行";
			this.btnDoNow.UseVisualStyleBackColor = true;
			this.btnDoNow.Click += new System.EventHandler(this.btnDoNow_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(318, 95);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(117, 33);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// FrmPowerOff
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(566, 140);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnDoNow);
			this.Controls.Add(this.lblCountDown);
			this.Controls.Add(this.prgCountDown);
			this.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.Name = "FrmPowerOff";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FrmPowerOff";
			this.Load += new System.EventHandler(this.FrmPowerOff_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private System.ComponentModel.IContainer components = null;
	}
}
