/*
 * Shows a trial status dialog driven by `Receiver.TrialDaysElapsed`. The constructor picks the
 * message, sets the progress bar and enables Continue only while the count is at most 30, then
 * starts a half-second timer that flickers the bar. Continue closes the dialog with OK while the
 * trial is running and with Cancel after it ends. Cancel always closes it with Cancel. Resizing
 * keeps the label and bar pinned to the bottom edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace FenbeRex.Gps
{
	internal class TrialForm : Form
	{
		private ProgressBar TrialProgress;
		private Label TrialLabel;
		private bool ProgressBlink;
		private PictureBox TrialImage;
		private System.ComponentModel.IContainer components = null;
		private MainMenu MainMenu;
		private MenuItem ContinueTrialMenu;
		private MenuItem CancelTrialMenu;
		private Timer ProgressBlinkTimer;
		public TrialForm()
		{
			this.InitializeComponent();			
			this.TrialProgress.Value = 0;
			// 720 is 30 days times 24, so each elapsed day moves the bar 24 units; day 10 gives
			// 240.
			this.TrialProgress.Maximum = 720;
			this.Location = new Point(SystemInformation.WorkingArea.Width / 2 - this.Width / 2, SystemInformation.WorkingArea.Height / 2 - this.Height / 2);
			// Day 0 and day 30 get fixed messages, and other counts depend on whether they are
			// past 30.
			switch (Receiver.TrialDaysElapsed)
			{
				case 0:
					this.TrialLabel.Text = "Thank you for trying GPS.NET!  Your free one-month trial starts today.";
					break;
				case 30:
					this.TrialLabel.Text = "Expires tonight!  Purchase now to avoid interruptions.";
					break;
				default:
					if (Receiver.TrialDaysElapsed > 30)
					{
						this.TrialLabel.Text = "Your free trial has now expired.";
					}
					else
					{
						this.TrialLabel.Text = "Your free trial expires in " + Receiver.TrialDaysRemaining + " days.";
					}
					break;
			}
			if (Receiver.TrialDaysElapsed > 30)
			{
				this.ContinueTrialMenu.Enabled = false;
				this.TrialProgress.Value = this.TrialProgress.Maximum;
			}
			else
			{
				this.ContinueTrialMenu.Enabled = true;
				this.TrialProgress.Value = Receiver.TrialDaysElapsed * 24;
			}
			this.ProgressBlinkTimer.Enabled = true;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TrialForm));
			TrialProgress = new ProgressBar();
			TrialLabel = new Label();
			ProgressBlinkTimer = new Timer();
			TrialImage = new PictureBox();
			MainMenu = new MainMenu();
			ContinueTrialMenu = new MenuItem();
			CancelTrialMenu = new MenuItem();
			TrialProgress.Location = new Point(0, 285);
			TrialProgress.Maximum = 720;
			TrialProgress.Size = new Size(246, 15);
			TrialLabel.ForeColor = Color.Lime;
			TrialLabel.Location = new Point(3, 249);
			TrialLabel.Size = new Size(246, 36);
			TrialLabel.Text = "...";
			ProgressBlinkTimer.Interval = 500;
			ProgressBlinkTimer.Tick += new System.EventHandler(this.ProgressBlinkTimer_Tick);
			TrialImage.Image = ((Image)(resources.GetObject("TrialImage.Image")));
			TrialImage.Size = new Size(264, 261);
			MainMenu.MenuItems.Add(this.ContinueTrialMenu);
			MainMenu.MenuItems.Add(this.CancelTrialMenu);
			ContinueTrialMenu.Enabled = false;
			ContinueTrialMenu.Text = "Continue";
			ContinueTrialMenu.Click += new System.EventHandler(this.ContinueTrialMenu_Click);
			CancelTrialMenu.Text = "Cancel";
			CancelTrialMenu.Click += new System.EventHandler(this.CancelTrialMenu_Click);
			this.BackColor = Color.Black;
			this.ClientSize = new Size(247, 299);
			this.ControlBox = false;
			this.Controls.Add(this.TrialLabel);
			this.Controls.Add(this.TrialProgress);
			this.Controls.Add(this.TrialImage);
			this.MaximizeBox = false;
			this.Menu = this.MainMenu;
			this.MinimizeBox = false;
			this.Text = "GPS.NET Free Trial";
			this.Resize += new System.EventHandler(this.TrialForm_Resize);
		}

		private void ProgressBlinkTimer_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Once the trial has expired, the bar is held full and the timer stops itself.
				if (Receiver.TrialDaysElapsed > 30)
				{
					this.TrialProgress.Value = this.TrialProgress.Maximum;
					this.ProgressBlinkTimer.Enabled = false;
				}
				else
				{
					this.ProgressBlink = !this.ProgressBlink;
					if (this.ProgressBlink)
					{
							this.TrialProgress.Value = Receiver.TrialDaysElapsed * 24;
					}
					else
					{
						// On the off phase the bar steps back 12 units, half a day. The clamp
						// keeps day 0 at 0 rather than -12, which is below the bar's minimum.
						int i = Receiver.TrialDaysElapsed * 24 - 12;
						if (i < 0)
						{
							i =  0;
						}
							this.TrialProgress.Value = i;
					}
					this.Refresh();
				}
			}
			catch
			{
			}
		}
		private void CancelTrialMenu_Click(object sender, System.EventArgs e)
		{
			this.ProgressBlinkTimer.Enabled = false;
			this.DialogResult = DialogResult.Cancel;
		}
		private void ContinueTrialMenu_Click(object sender, System.EventArgs e)
		{
			this.ProgressBlinkTimer.Enabled = false;
			// Continue is already disabled past day 30, but this check still answers with Cancel
			// in that case.
			if (Receiver.TrialDaysElapsed > 30)
			{
				this.DialogResult = DialogResult.Cancel;
				return;
			}
			else
			{
				this.DialogResult = DialogResult.OK;
			}
		}
		private void TrialForm_Resize(object sender, System.EventArgs e)
		{
			// The 36-high label sits directly above the 15-high bar, and both are measured from
			// the form's full height.
			this.TrialLabel.Location = new Point(0, this.Height - 15 - 36);
			this.TrialLabel.Size = new Size(this.Width, 36);
			this.TrialProgress.Location = new Point(0, this.Height - 15);
			this.TrialProgress.Size = new Size(this.Width, 15);
		}
	}
}
