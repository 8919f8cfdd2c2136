/*
 * Shows totals over formMain.DiveList while a calling form stays hidden. The constructor takes
 * that form; Load fills the labels and the list and then hides it, and Closing, reached through
 * the Close menu item, shows it again. ShowStatistics scans the dives once, tracking the earliest
 * and latest DiveDate and a count for each location name.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Form for displaying the current diver's dive statistics on a PocketPC Device
	/// </summary>
	public class formPPCStatistics : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemClose;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label labelDives;
		private System.Windows.Forms.Label labelTotalDives;
		private System.Windows.Forms.Label labelFirst;
		private System.Windows.Forms.Label labelFirstDive;
		private System.Windows.Forms.Label labelLast;
		private System.Windows.Forms.Label labelLastDive;
		private System.Windows.Forms.ListView listViewLocations;
		private System.Windows.Forms.Form pForm;

		public formPPCStatistics(System.Windows.Forms.Form aForm)
		{
			this.pForm = aForm;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.menuItemClose = new System.Windows.Forms.MenuItem();
			this.label21 = new System.Windows.Forms.Label();
			this.labelDives = new System.Windows.Forms.Label();
			this.labelTotalDives = new System.Windows.Forms.Label();
			this.labelFirst = new System.Windows.Forms.Label();
			this.labelFirstDive = new System.Windows.Forms.Label();
			this.labelLast = new System.Windows.Forms.Label();
			this.labelLastDive = new System.Windows.Forms.Label();
			this.listViewLocations = new System.Windows.Forms.ListView();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemClose);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.menuItemClose_Click);
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.label21.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
			this.label21.Location = new System.Drawing.Point(8, 4);
			this.label21.Size = new System.Drawing.Size(100, 16);
			this.label21.Text = "Statistics";
			// 
			// labelDives
			// 
			this.labelDives.Location = new System.Drawing.Point(8, 32);
			this.labelDives.Size = new System.Drawing.Size(96, 16);
			this.labelDives.Text = "Dives";
			// 
			// labelTotalDives
			// 
			this.labelTotalDives.Location = new System.Drawing.Point(112, 32);
			this.labelTotalDives.Size = new System.Drawing.Size(104, 16);
			// 
			// labelFirst
			// 
			this.labelFirst.Location = new System.Drawing.Point(8, 52);
			this.labelFirst.Size = new System.Drawing.Size(96, 16);
			this.labelFirst.Text = "First Dive";
			// 
			// labelFirstDive
			// 
			this.labelFirstDive.Location = new System.Drawing.Point(112, 52);
			this.labelFirstDive.Size = new System.Drawing.Size(104, 16);
			// 
			// labelLast
			// 
			this.labelLast.Location = new System.Drawing.Point(8, 72);
			this.labelLast.Size = new System.Drawing.Size(96, 16);
			this.labelLast.Text = "Last Dive";
			// 
			// labelLastDive
			// 
			this.labelLastDive.Location = new System.Drawing.Point(112, 72);
			this.labelLastDive.Size = new System.Drawing.Size(104, 16);
			// 
			// listViewLocations
			// 
			this.listViewLocations.Columns.Add("Location", 150, HorizontalAlignment.Left);
			this.listViewLocations.Columns.Add("Dives", 50, HorizontalAlignment.Left);
			this.listViewLocations.FullRowSelect = true;
			this.listViewLocations.Location = new System.Drawing.Point(8, 96);
			this.listViewLocations.Size = new System.Drawing.Size(224, 160);
			this.listViewLocations.View = System.Windows.Forms.View.Details;
			// 
			// formPPCStatistics
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.labelDives);
			this.Controls.Add(this.labelTotalDives);
			this.Controls.Add(this.labelFirst);
			this.Controls.Add(this.labelFirstDive);
			this.Controls.Add(this.labelLast);
			this.Controls.Add(this.labelLastDive);
			this.Controls.Add(this.listViewLocations);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Dive Assistant";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formPPCStatistics_Closing);
			this.Load += new System.EventHandler(this.formPPCStatistics_Load);
		}
		#endregion

		private void formPPCStatistics_Load(object sender, System.EventArgs e)
		{
			ShowStatistics();
			this.Visible = true;
			pForm.Hide();
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Counts the current diver's dives, their first and last date and the dives per location.
		/// </summary>
		private void ShowStatistics()
		{
			// Starting at the extremes lets the first dive set both dates; with no dives they stay
			// at the extremes, which is why the labels below are left blank when Count is 0.
			DateTime firstDive = DateTime.MaxValue;
			DateTime lastDive = DateTime.MinValue;
			// locations keeps the order in which names are first seen, because Hashtable
			// enumeration order is not defined; locationDives maps each name to its count.
			ArrayList locations = new ArrayList();
			Hashtable locationDives = new Hashtable();
			for (int i = 0; i < formMain.DiveList.Count; i++)
			{
				PPCDive dive = formMain.DiveList.getDive(i);
				if (dive.DiveDate < firstDive) firstDive = dive.DiveDate;
				if (dive.DiveDate > lastDive) lastDive = dive.DiveDate;
				// A null Location is counted under the empty name, because Hashtable rejects a
				// null key.
				string location = dive.Location == null ? "" : dive.Location;
				if (!locationDives.ContainsKey(location))
				{
					locations.Add(location);
					locationDives[location] = 0;
				}
				// Counts are stored boxed, so each dive unboxes the count, adds one and stores it
				// back; three dives at one site go 0, 1, 2, 3.
				locationDives[location] = (int)locationDives[location] + 1;
			}
			this.labelTotalDives.Text = formMain.DiveList.Count.ToString();
			this.labelFirstDive.Text = formMain.DiveList.Count > 0 ? firstDive.ToShortDateString() : "";
			this.labelLastDive.Text = formMain.DiveList.Count > 0 ? lastDive.ToShortDateString() : "";
			this.listViewLocations.Items.Clear();
			foreach (string location in locations)
			{
				ListViewItem item = new ListViewItem(location);
				item.SubItems.Add(locationDives[location].ToString());
				this.listViewLocations.Items.Add(item);
			}
		}

		private void formPPCStatistics_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			pForm.Show();
		}

		private void menuItemClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
