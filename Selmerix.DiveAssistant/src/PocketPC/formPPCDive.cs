/*
 * Edits one dive's number, date and location as a screen that takes the place of the calling form.
 * InitForm must run before the form is shown; it fills the fields from the dive and the location
 * names from formMain.LocationList. OK validates the number, copies the values back, saves the
 * dive and sets IsSaved before closing. Cancel closes without touching the dive, and closing
 * either way brings the calling form back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Form for entering one dive on a PocketPC Device
	/// </summary>
	public class formPPCDive : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemOK;
		private System.Windows.Forms.MenuItem menuItemCancel;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label labelDiveNo;
		private System.Windows.Forms.TextBox textBoxDiveNo;
		private System.Windows.Forms.Label labelDate;
		private System.Windows.Forms.DateTimePicker dateTimePickerDate;
		private System.Windows.Forms.Label labelLocation;
		private System.Windows.Forms.ComboBox comboBoxLocation;
		/// <summary>
		/// The calling form, hidden on load and shown again on closing.
		/// </summary>
		private System.Windows.Forms.Form pForm;
		private PPCDive pDive;

		public formPPCDive()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Sets the form to show and the dive to edit.
		/// </summary>
		public void InitForm(System.Windows.Forms.Form aForm, PPCDive aDive)
		{
			pForm = aForm;
			pDive = aDive;
			this.textBoxDiveNo.Text = pDive.DiveNo.ToString();
			// A date not above the picker's lowest date, such as DateTime.MinValue, is replaced by
			// today, because the picker cannot hold it.
			if (pDive.DiveDate > DateTimePicker.MinimumDateTime)
				this.dateTimePickerDate.Value = pDive.DiveDate;
			else
				this.dateTimePickerDate.Value = DateTime.Today;
			// Clearing first stops names from piling up when the same form instance is set up
			// again.
			this.comboBoxLocation.Items.Clear();
			for (int i = 0; i < formMain.LocationList.Count; i++)
			{
				PPCLocation location = formMain.LocationList.getLocation(i);
				// Locations without a name are left out of the list.
				if (location.location != null) this.comboBoxLocation.Items.Add(location.location);
			}
			// Set after the items are filled, so a location name that is not in the list still
			// appears as text.
			this.comboBoxLocation.Text = pDive.Location;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItemOK = new System.Windows.Forms.MenuItem();
			this.menuItemCancel = new System.Windows.Forms.MenuItem();
			this.label21 = new System.Windows.Forms.Label();
			this.labelDiveNo = new System.Windows.Forms.Label();
			this.textBoxDiveNo = new System.Windows.Forms.TextBox();
			this.labelDate = new System.Windows.Forms.Label();
			this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
			this.labelLocation = new System.Windows.Forms.Label();
			this.comboBoxLocation = new System.Windows.Forms.ComboBox();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemOK);
			this.mainMenu1.MenuItems.Add(this.menuItemCancel);
			// 
			// menuItemOK
			// 
			this.menuItemOK.Text = "OK";
			this.menuItemOK.Click += new System.EventHandler(this.menuItemOK_Click);
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Text = "Cancel";
			this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.label21.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
			this.label21.Location = new System.Drawing.Point(8, 4);
			this.label21.Size = new System.Drawing.Size(80, 16);
			this.label21.Text = "Dive";
			// 
			// labelDiveNo
			// 
			this.labelDiveNo.Location = new System.Drawing.Point(8, 32);
			this.labelDiveNo.Size = new System.Drawing.Size(100, 16);
			this.labelDiveNo.Text = "Dive No";
			// 
			// textBoxDiveNo
			// 
			this.textBoxDiveNo.Location = new System.Drawing.Point(8, 48);
			this.textBoxDiveNo.Size = new System.Drawing.Size(64, 20);
			this.textBoxDiveNo.Text = "";
			// 
			// labelDate
			// 
			this.labelDate.Location = new System.Drawing.Point(8, 80);
			this.labelDate.Size = new System.Drawing.Size(100, 16);
			this.labelDate.Text = "Date";
			// 
			// dateTimePickerDate
			// 
			this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePickerDate.Location = new System.Drawing.Point(8, 96);
			this.dateTimePickerDate.Size = new System.Drawing.Size(120, 20);
			// 
			// labelLocation
			// 
			this.labelLocation.Location = new System.Drawing.Point(8, 128);
			this.labelLocation.Size = new System.Drawing.Size(100, 16);
			this.labelLocation.Text = "Location";
			// 
			// comboBoxLocation
			// 
			this.comboBoxLocation.Location = new System.Drawing.Point(8, 144);
			this.comboBoxLocation.Size = new System.Drawing.Size(208, 21);
			// 
			// formPPCDive
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.labelDiveNo);
			this.Controls.Add(this.textBoxDiveNo);
			this.Controls.Add(this.labelDate);
			this.Controls.Add(this.dateTimePickerDate);
			this.Controls.Add(this.labelLocation);
			this.Controls.Add(this.comboBoxLocation);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Dive Assistant";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formPPCDive_Closing);
			this.Load += new System.EventHandler(this.formPPCDive_Load);
		}
		#endregion

		private void formPPCDive_Load(object sender, System.EventArgs e)
		{
			this.Visible = true;
			// The form makes itself visible before hiding the caller, and resets the wait cursor
			// the caller set.
			pForm.Hide();
			Cursor.Current = Cursors.Default;
		}

		private void formPPCDive_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs for both OK and Cancel, so the caller always reappears.
			pForm.Show();
		}

		private void menuItemOK_Click(object sender, System.EventArgs e)
		{
			int diveNo;
			try
			{
				// Empty or non-numeric text lands in the catch; the form stays open and the dive
				// is unchanged.
				diveNo = int.Parse(this.textBoxDiveNo.Text);
			}
			catch (Exception)
			{
				MessageBox.Show("Please enter the dive number.");
				return;
			}
			pDive.DiveNo = diveNo;
			// Only the date part is kept, with the time set to midnight.
			pDive.DiveDate = this.dateTimePickerDate.Value.Date;
			pDive.Location = this.comboBoxLocation.Text;
			// IsSaved is set only after Save returns, so a failed save leaves it unchanged.
			pDive.Save();
			pDive.IsSaved = true;
			this.Close();
		}

		private void menuItemCancel_Click(object sender, System.EventArgs e)
		{
			// The dive is not saved and IsSaved keeps its old value, so the caller can tell a
			// cancelled dive from a saved one.
			this.Close();
		}
	}
}
