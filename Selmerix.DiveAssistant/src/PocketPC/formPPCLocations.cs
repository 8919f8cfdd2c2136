/*
 * Shows the given locations in a list and edits them through an overlay panel with one text box.
 * InitForm must run before Load, which fills the list and hides the calling form; Closing shows
 * that form again. New and Rename both set pLocation and isEdit, show the panel and disable the
 * menus. OK then saves pLocation, adds it to the collection only when it is new, and reloads the
 * list, while Cancel just hides the panel. Delete asks for confirmation and removes by the ID kept
 * in the hidden first column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// Form for listing, adding, renaming and deleting the dive locations on a PocketPC Device
	/// </summary>
	public class formPPCLocations : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemNew2;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemUpdate;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.ListView listViewLocations;
		private System.Windows.Forms.Panel panelLocation;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxLocation;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Form pForm;
		private PPCDiver pDiver;
		private PPCLocations pLocations;
		/// <summary>
		/// The location being created or renamed while the panel is open; OK writes the text box
		/// into it and saves it.
		/// </summary>
		private PPCLocation pLocation;
		/// <summary>
		/// True for Rename and false for New; OK adds pLocation to pLocations only when this is
		/// false, because a renamed location was taken from that collection.
		/// </summary>
		private bool isEdit;

		public formPPCLocations()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Sets the diver, the locations to edit and the form to show on closing.
		/// </summary>
		public void InitForm(PPCDiver aDiver, PPCLocations aLocations, System.Windows.Forms.Form aForm)
		{
			pDiver = aDiver;
			pLocations = aLocations;
			pForm = aForm;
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
			this.menuItemNew2 = new System.Windows.Forms.MenuItem();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItemUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.label21 = new System.Windows.Forms.Label();
			this.listViewLocations = new System.Windows.Forms.ListView();
			this.panelLocation = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxLocation = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItemNew2);
			// 
			// menuItemNew2
			// 
			this.menuItemNew2.Text = "New";
			this.menuItemNew2.Click += new System.EventHandler(this.menuItemNew2_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItemNew);
			this.contextMenu1.MenuItems.Add(this.menuItemUpdate);
			this.contextMenu1.MenuItems.Add(this.menuItemDelete);
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItemUpdate
			// 
			this.menuItemUpdate.Text = "Rename";
			this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Text = "Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// label21
			// 
			this.label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.label21.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
			this.label21.Location = new System.Drawing.Point(8, 4);
			this.label21.Size = new System.Drawing.Size(100, 16);
			this.label21.Text = "Locations";
			// 
			// listViewLocations
			// 
			this.listViewLocations.Columns.Add("ID", 0, HorizontalAlignment.Left);
			this.listViewLocations.Columns.Add("Location", 190, HorizontalAlignment.Left);
			this.listViewLocations.ContextMenu = this.contextMenu1;
			this.listViewLocations.FullRowSelect = true;
			this.listViewLocations.Location = new System.Drawing.Point(8, 24);
			this.listViewLocations.Size = new System.Drawing.Size(208, 232);
			this.listViewLocations.View = System.Windows.Forms.View.Details;
			this.listViewLocations.ItemActivate += new System.EventHandler(this.listViewLocations_ItemActivate);
			// 
			// panelLocation
			// 
			this.panelLocation.BackColor = System.Drawing.Color.DarkGray;
			this.panelLocation.Controls.Add(this.label1);
			this.panelLocation.Controls.Add(this.textBoxLocation);
			this.panelLocation.Controls.Add(this.buttonOK);
			this.panelLocation.Controls.Add(this.buttonCancel);
			this.panelLocation.Location = new System.Drawing.Point(24, 64);
			this.panelLocation.Size = new System.Drawing.Size(184, 88);
			this.panelLocation.Visible = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.Text = "Location";
			// 
			// textBoxLocation
			// 
			this.textBoxLocation.Location = new System.Drawing.Point(8, 24);
			this.textBoxLocation.Size = new System.Drawing.Size(168, 20);
			this.textBoxLocation.Text = "";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(24, 56);
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(96, 56);
			this.buttonCancel.Size = new System.Drawing.Size(64, 24);
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// formPPCLocations
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.panelLocation);
			this.Controls.Add(this.label21);
			this.Controls.Add(this.listViewLocations);
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Dive Assistant";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.formPPCLocations_Closing);
			this.Load += new System.EventHandler(this.formPPCLocations_Load);
		}
		#endregion

		private void formPPCLocations_Load(object sender, System.EventArgs e)
		{
			this.panelLocation.Visible = false;
			// With TwoClick activation an item is activated by clicking it twice, which opens
			// Rename through listViewLocations_ItemActivate.
			this.listViewLocations.Activation = System.Windows.Forms.ItemActivation.TwoClick;
			LoadLocationList();
			this.Visible = true;
			pForm.Hide();
			Cursor.Current = Cursors.Default;
		}

		private void formPPCLocations_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			pForm.Show();
		}

		private void LoadLocationList()
		{
			// Cleared first so that each reload after OK or Delete rebuilds the rows instead of
			// appending to them.
			this.listViewLocations.Items.Clear();
			for (int i = 0; i < pLocations.Count; i++)
			{
				PPCLocation location = pLocations.getLocation(i);
				// The ID is the item text in the zero-width first column, and Rename and Delete
				// parse it back to find the record; the name goes in the visible second column.
				ListViewItem item = new ListViewItem(location.ID.ToString());
				item.SubItems.Add(location.location);
				this.listViewLocations.Items.Add(item);
			}
		}

		private void EnableControls(bool enable)
		{
			// While the panel is open, the list loses its context menu and New on the main menu is
			// disabled, so the menus cannot start New, Rename or Delete until OK or Cancel.
			this.listViewLocations.ContextMenu = enable ? this.contextMenu1 : null;
			this.mainMenu1.MenuItems[0].Enabled = enable;
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			// Items 1 and 2 are Rename and Delete and need a selected row; item 0, New, stays
			// enabled.
			bool selected = this.listViewLocations.SelectedIndices.Count > 0;
			this.contextMenu1.MenuItems[1].Enabled = selected;
			this.contextMenu1.MenuItems[2].Enabled = selected;
		}

		private void menuItemNew2_Click(object sender, System.EventArgs e)
		{
			menuItemNew_Click(sender, e);
		}

		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			pLocation = new PPCLocation(-1, pDiver.ID);
			pLocation.ProvideNewID(PPCLocations.getNextId());
			isEdit = false;
			this.textBoxLocation.Text = "";
			this.panelLocation.Show();
			EnableControls(false);
		}

		private void menuItemUpdate_Click(object sender, System.EventArgs e)
		{
			if (this.listViewLocations.SelectedIndices.Count == 0) return;
			int sel = this.listViewLocations.SelectedIndices[0];
			int id = int.Parse(this.listViewLocations.Items[sel].Text);
			pLocation = pLocations.getIDLocation(id);
			isEdit = true;
			this.textBoxLocation.Text = pLocation.location;
			this.panelLocation.Show();
			EnableControls(false);
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			if (this.listViewLocations.SelectedIndices.Count == 0) return;
			DialogResult answer = MessageBox.Show("Do you want to delete the location and its dive sites?", "Confirm Delete", MessageBoxButtons.YesNo,
				MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
			if (answer == DialogResult.Yes)
			{
				int sel = this.listViewLocations.SelectedIndices[0];
				pLocations.DeleteLocation(int.Parse(this.listViewLocations.Items[sel].Text));
				LoadLocationList();
			}
		}

		private void listViewLocations_ItemActivate(object sender, System.EventArgs e)
		{
			menuItemUpdate_Click(sender, e);
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			pLocation.location = this.textBoxLocation.Text;
			pLocation.Save();
			if (!isEdit)
				pLocations.Add(pLocation);
			this.textBoxLocation.Text = "";
			this.panelLocation.Hide();
			EnableControls(true);
			LoadLocationList();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.textBoxLocation.Text = "";
			this.panelLocation.Hide();
			EnableControls(true);
		}
	}
}
