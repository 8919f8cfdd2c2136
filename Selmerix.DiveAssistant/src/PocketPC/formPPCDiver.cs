/*
 * Edits one diver's name and unit while a calling form stays hidden. InitForm must run before the
 * form loads, because Load hides the form passed to InitForm and Closing shows it again. OK copies
 * the text box and the selected unit into the diver, calls its Save and sets DialogResult.OK.
 * Cancel only sets DialogResult.Cancel and leaves the diver untouched.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Enter or change a diver: name and unit. OK saves the diver, Cancel leaves it as it was.
	/// </summary>
	public class formPPCDiver : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelUnit;
		private System.Windows.Forms.ComboBox comboBoxUnit;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Form pForm;
		private PPCDiver pDiver;

		public formPPCDiver()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void InitForm(PPCDiver aDiver, System.Windows.Forms.Form aForm)
		{
			pDiver = aDiver;
			pForm = aForm;
			textBoxName.Text = pDiver.DiverName;
			// Only the exact string "Imperial" selects index 1; any other value, null included,
			// shows Metric.
			comboBoxUnit.SelectedIndex = (pDiver.Unit == "Imperial") ? 1 : 0;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelUnit = new System.Windows.Forms.Label();
			this.comboBoxUnit = new System.Windows.Forms.ComboBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
			this.labelTitle.Location = new System.Drawing.Point(8, 4);
			this.labelTitle.Size = new System.Drawing.Size(80, 16);
			this.labelTitle.Text = "Diver";
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(8, 32);
			this.labelName.Size = new System.Drawing.Size(64, 20);
			this.labelName.Text = "Name";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(80, 32);
			this.textBoxName.Size = new System.Drawing.Size(152, 21);
			// 
			// labelUnit
			// 
			this.labelUnit.Location = new System.Drawing.Point(8, 64);
			this.labelUnit.Size = new System.Drawing.Size(64, 20);
			this.labelUnit.Text = "Unit";
			// 
			// comboBoxUnit
			// 
			this.comboBoxUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxUnit.Items.Add("Metric");
			this.comboBoxUnit.Items.Add("Imperial");
			this.comboBoxUnit.Location = new System.Drawing.Point(80, 64);
			this.comboBoxUnit.Size = new System.Drawing.Size(152, 22);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(80, 104);
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(160, 104);
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// formPPCDiver
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.comboBoxUnit);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.Text = "Dive Assistant";
			this.Closing += new CancelEventHandler(this.formPPCDiver_Closing);
			this.Load += new System.EventHandler(this.formPPCDiver_Load);
		}
		#endregion

		private void formPPCDiver_Load(object sender, System.EventArgs e)
		{
			pForm.Hide();
			Cursor.Current = Cursors.Default;
		}

		private void formPPCDiver_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			pForm.Show();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			pDiver.DiverName = textBoxName.Text;
			// The combo is a DropDownList holding only Metric and Imperial, so Text is one of
			// those two.
			pDiver.Unit = comboBoxUnit.Text;
			pDiver.Save();
			this.DialogResult = DialogResult.OK;
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
