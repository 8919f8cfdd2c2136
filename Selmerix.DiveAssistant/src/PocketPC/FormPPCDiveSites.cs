/*
 * Shows the dive sites of one chosen location on a Pocket PC screen and lets the user add, edit,
 * delete and sort them. The top combo box picks a location by name, and ChangeLocation fills the
 * list view from formMain.LocationList. Each row has hidden ID and LocationID columns that the
 * edit and delete handlers parse to find the site again. New and Edit fill an overlay panel and
 * lock the menus through EnableControls; OK writes the panel back into pDiveSite, saves it and
 * files it under the chosen location. InitForm must run before the form loads, because Load and
 * Closing hide and show the form passed there.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.IO;
using Selmerix.Components;

namespace Selmerix.DiveAssistant.PocketPC
  {
  /// <summary>
  /// Form for displaying DiveSite Information on a PocketPC Device
  /// </summary>
  public class FormPPCDiveSites : System.Windows.Forms.Form
    {
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.Panel panel4;
    private System.Windows.Forms.Panel panelScroll;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.VScrollBar vScrollBarForm;
    private System.Windows.Forms.PictureBox pictureBox3;
    private PPCLocations pLocations;
    private PPCLocation pLocation;
    private PPCDiver pDiver;
    /// <summary>
    /// Site being created or edited while panelDiveSite is open; set by New or Edit and consumed by
    /// buttonOK_Click.
    /// </summary>
    private PPCDiveSite pDiveSite;
    /// <summary>
    /// Tells buttonOK_Click whether to add the site to a location (new) or move it between
    /// locations (edit).
    /// </summary>
    private bool isEdit;
    private bool poppedUp = false;
    private System.Windows.Forms.Panel panelDiveSite;
    private System.Windows.Forms.ListView listViewDiveSites;
    private System.Windows.Forms.TextBox textBoxDiveSite;
    private System.Windows.Forms.ComboBox comboBoxPanelLocations;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox comboBoxLocations;
    private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItemNew2;
    private System.Windows.Forms.ContextMenu contextMenu1;
    private System.Windows.Forms.MenuItem menuItemNew;
    private System.Windows.Forms.MenuItem menuItemUpdate;
    private System.Windows.Forms.MenuItem menuItemDelete;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox textBoxDescription;
    Selmerix.Components.ImageButton buttonLocations;
    private System.Windows.Forms.ColumnHeader columnHeaderID;
    private System.Windows.Forms.ColumnHeader columnHeaderLocationId;
    private System.Windows.Forms.ColumnHeader columnHeaderDiveSite;
    /// <summary>
    /// Header of the last clicked column; its ascending flag is toggled on every click, so it
    /// carries the sort direction.
    /// </summary>
    private ColHeader clickedCol;
    /// <summary>
    /// Index of the last clicked column, -1 until any column is clicked.
    /// </summary>
    int column = -1;
    /// <summary>
    /// Caller form passed to InitForm; hidden when this form loads and shown again when it closes.
    /// </summary>
    private Form pForm;
    private System.Windows.Forms.Label label4;

      
    public FormPPCDiveSites()
    {
      
      buttonLocations = new Selmerix.Components.ImageButton();
      buttonLocations.Image = new Bitmap(formMain.App.Path + "images/location.gif");
      buttonLocations.Location = new System.Drawing.Point(194, 24);
      buttonLocations.Size = new System.Drawing.Size(20, 20);
      buttonLocations.Click += new System.EventHandler(this.buttonLocations_Click);
      // The image button is built before InitializeComponent but can only be added afterwards,
      // because panelScroll does not exist until InitializeComponent creates it.
      InitializeComponent();
      panelScroll.Controls.Add(buttonLocations);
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormPPCDiveSites));
      this.label21 = new System.Windows.Forms.Label();
      this.pictureBox3 = new System.Windows.Forms.PictureBox();
      this.panel4 = new System.Windows.Forms.Panel();
      this.panelScroll = new System.Windows.Forms.Panel();
      this.comboBoxLocations = new System.Windows.Forms.ComboBox();
      this.panelDiveSite = new System.Windows.Forms.Panel();
      this.textBoxDescription = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.comboBoxPanelLocations = new System.Windows.Forms.ComboBox();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOK = new System.Windows.Forms.Button();
      this.textBoxDiveSite = new System.Windows.Forms.TextBox();
      this.listViewDiveSites = new System.Windows.Forms.ListView();
      this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderLocationId = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderDiveSite = new System.Windows.Forms.ColumnHeader();
      this.contextMenu1 = new System.Windows.Forms.ContextMenu();
      this.menuItemNew = new System.Windows.Forms.MenuItem();
      this.menuItemUpdate = new System.Windows.Forms.MenuItem();
      this.menuItemDelete = new System.Windows.Forms.MenuItem();
      this.vScrollBarForm = new System.Windows.Forms.VScrollBar();
      this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuItemNew2 = new System.Windows.Forms.MenuItem();
      this.label4 = new System.Windows.Forms.Label();
      // 
      // label21
      // 
      this.label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
      this.label21.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
      this.label21.Location = new System.Drawing.Point(26, 4);
      this.label21.Size = new System.Drawing.Size(80, 16);
      this.label21.Text = "Dive Sites";
      // 
      // pictureBox3
      // 
      this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
      this.pictureBox3.Location = new System.Drawing.Point(2, 2);
      this.pictureBox3.Size = new System.Drawing.Size(24, 20);
      // 
      // panel4
      // 
      this.panel4.Controls.Add(this.panelScroll);
      this.panel4.Controls.Add(this.vScrollBarForm);
      this.panel4.Location = new System.Drawing.Point(0, 24);
      this.panel4.Size = new System.Drawing.Size(240, 251);
      // 
      // panelScroll
      // 

      this.panelScroll.Controls.Add(this.panelDiveSite);
      this.panelScroll.Controls.Add(this.label4);
      this.panelScroll.Controls.Add(this.comboBoxLocations);
      this.panelScroll.Controls.Add(this.listViewDiveSites);
      this.panelScroll.Size = new System.Drawing.Size(224, 251);
      // 
      // comboBoxLocations
      // 
      this.comboBoxLocations.Location = new System.Drawing.Point(8, 24);
      this.comboBoxLocations.Size = new System.Drawing.Size(184, 21);
      this.comboBoxLocations.SelectedIndexChanged += new System.EventHandler(this.comboBoxLocations_SelectedIndexChanged);
      // 
      // panelDiveSite
      // 
      this.panelDiveSite.BackColor = System.Drawing.Color.DarkGray;
      this.panelDiveSite.Controls.Add(this.textBoxDescription);
      this.panelDiveSite.Controls.Add(this.label3);
      this.panelDiveSite.Controls.Add(this.label2);
      this.panelDiveSite.Controls.Add(this.label1);
      this.panelDiveSite.Controls.Add(this.comboBoxPanelLocations);
      this.panelDiveSite.Controls.Add(this.buttonCancel);
      this.panelDiveSite.Controls.Add(this.buttonOK);
      this.panelDiveSite.Controls.Add(this.textBoxDiveSite);
      this.panelDiveSite.Location = new System.Drawing.Point(16, 32);
      this.panelDiveSite.Size = new System.Drawing.Size(200, 192);
      // 
      // textBoxDescription
      // 
      this.textBoxDescription.Location = new System.Drawing.Point(8, 104);
      this.textBoxDescription.Multiline = true;
      this.textBoxDescription.Size = new System.Drawing.Size(184, 48);
      this.textBoxDescription.Text = "";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(8, 88);
      this.label3.Size = new System.Drawing.Size(100, 16);
      this.label3.Text = "Description";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(8, 8);
      this.label2.Size = new System.Drawing.Size(48, 16);
      this.label2.Text = "Location";
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(8, 48);
      this.label1.Size = new System.Drawing.Size(100, 16);
      this.label1.Text = "Dive Site";
      // 
      // comboBoxPanelLocations
      // 
      this.comboBoxPanelLocations.Location = new System.Drawing.Point(8, 24);
      this.comboBoxPanelLocations.Size = new System.Drawing.Size(184, 21);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
      this.buttonCancel.Location = new System.Drawing.Point(104, 160);
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
      // 
      // buttonOK
      // 
      this.buttonOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
      this.buttonOK.Location = new System.Drawing.Point(24, 160);
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // textBoxDiveSite
      // 
      this.textBoxDiveSite.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
      this.textBoxDiveSite.Location = new System.Drawing.Point(8, 64);
      this.textBoxDiveSite.Size = new System.Drawing.Size(184, 22);
      this.textBoxDiveSite.Text = "";
      // 
      // listViewDiveSites
      // 
      this.listViewDiveSites.Columns.Add(new ColHeader("ID",0, HorizontalAlignment.Left, true));
      this.listViewDiveSites.Columns.Add(new ColHeader("LocationID",0, HorizontalAlignment.Left, true));
      this.listViewDiveSites.Columns.Add(new ColHeader("Dive Sites",190, HorizontalAlignment.Left, true));
      this.listViewDiveSites.ContextMenu = this.contextMenu1;
      this.listViewDiveSites.FullRowSelect = true;
      this.listViewDiveSites.Location = new System.Drawing.Point(8, 56);
      this.listViewDiveSites.Size = new System.Drawing.Size(208, 176);
      this.listViewDiveSites.View = System.Windows.Forms.View.Details;
      this.listViewDiveSites.ItemActivate += new System.EventHandler(this.listViewDiveSites_ItemActivate);
      this.listViewDiveSites.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewDiveSites_ColumnClick);
      this.listViewDiveSites.SelectedIndexChanged += new System.EventHandler(this.listViewDiveSites_SelectedIndexChanged);
      // 
      // columnHeaderID
      // 
      this.columnHeaderID.Text = "ID";
      this.columnHeaderID.Width = 0;
      // 
      // columnHeaderLocationId
      // 
      this.columnHeaderLocationId.Text = "LocationID";
      this.columnHeaderLocationId.Width = 0;
      // 
      // columnHeaderDiveSite
      // 
      this.columnHeaderDiveSite.Text = "Dive Site";
      this.columnHeaderDiveSite.Width = 190;
      // 
      // contextMenu1
      // 
      this.contextMenu1.MenuItems.Add(this.menuItemNew);
      this.contextMenu1.MenuItems.Add(this.menuItemUpdate);
      this.contextMenu1.MenuItems.Add(this.menuItemDelete);
      // 
      // menuItemNew
      // 
      this.menuItemNew.Text = "New";
      this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
      // 
      // menuItemUpdate
      // 
      this.menuItemUpdate.Text = "Edit";
      this.menuItemUpdate.Click += new System.EventHandler(this.menuItemUpdate_Click);
      // 
      // menuItemDelete
      // 
      this.menuItemDelete.Text = "Delete";
      this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
      // 
      // vScrollBarForm
      // 
      this.vScrollBarForm.Location = new System.Drawing.Point(224, 0);
      this.vScrollBarForm.Maximum = 91;
      this.vScrollBarForm.Size = new System.Drawing.Size(13, 160);
      this.vScrollBarForm.Visible = false;
      this.vScrollBarForm.ValueChanged += new System.EventHandler(this.vScrollBarForm_ValueChanged);
      // 
      // inputPanel1
      // 
      this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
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
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(8, 8);
      this.label4.Size = new System.Drawing.Size(100, 16);
      this.label4.Text = "Location";
      // 
      // FormPPCDiveSites
      // 
      this.ClientSize = new System.Drawing.Size(242, 296);
      this.Controls.Add(this.panel4);
      this.Controls.Add(this.label21);
      this.Controls.Add(this.pictureBox3);
      this.MaximizeBox = false;
      this.Menu = this.mainMenu1;
      this.MinimizeBox = false;
      this.Text = "Dive Assistant";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.FormPPCDiveSites_Closing);
      this.Load += new System.EventHandler(this.FormPPCDiveSites_Load);

    }
    #endregion

    private void FormPPCDiveSites_Load(object sender, System.EventArgs e)
    {
      // The edit panel stays hidden until New or Edit opens it.
      panelDiveSite.Visible = false;
      // With one-click activation a single tap raises ItemActivate, which opens the selected site
      // for editing.
      listViewDiveSites.Activation = System.Windows.Forms.ItemActivation.OneClick;
      ListLocations();
      // Selecting index 0 raises SelectedIndexChanged, which fills the list; with no locations the
      // list stays empty.
      if (comboBoxLocations.Items.Count > 0)
        comboBoxLocations.SelectedIndex = 0;
      this.Visible = true;
      // pForm comes from InitForm, so a null reference is thrown here if InitForm was not called
      // first.
      pForm.Hide();
      Cursor.Current = Cursors.Default;
    }

    private void ListLocations()
    {
      comboBoxLocations.Items.Clear();
      for (int i = 0; i < formMain.LocationList.Count; i++)
      {
        PPCLocation location = formMain.LocationList.getLocation(i);
        // Locations without a name are left out, so combo positions need not match LocationList
        // indexes.
        if (location.location != null) comboBoxLocations.Items.Add(location.location);
      }	
    }

    public void InitForm(PPCDiver aDiver, PPCLocations aLocations, Form aForm)
    {
      pForm = aForm;
      pLocations = aLocations;
      pDiver = aDiver;
    }

    private void FormPPCDiveSites_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      pForm.Show();
      this.Visible = false;
    }

    private void comboBoxLocations_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      ChangeLocation();
    }

    private void ChangeLocation()
    {
      listViewDiveSites.Items.Clear();
      for (int i = 0; i < formMain.LocationList.Count; i++)
      {
        PPCLocation location = formMain.LocationList.getLocation(i);
        // Matching is by name, not ID, so every location sharing the chosen name adds its sites to
        // the list.
        if (location.location == comboBoxLocations.Text)
        {
          for (int j = 0; j < location.DiveSitesCount; j++)
          {
            ListViewItem listItem = null;
            PPCDiveSite diveSite = location.getDiveSite(j);
            // Column order matters: the ID and LocationID columns have zero width and are read
            // back by Edit and Delete.
            listItem = new ListViewItem(diveSite.ID.ToString());
            listItem.SubItems.Add(diveSite.LocationId.ToString());
            listItem.SubItems.Add(diveSite.Name);
            listViewDiveSites.Items.Add(listItem);
          }	
        }
      }
    }

    private void menuItemNew2_Click(object sender, System.EventArgs e)
    {
      menuItemNew_Click(sender, e);
    }

    private void menuItemNew_Click(object sender, System.EventArgs e)
    {
      pDiveSite = new PPCDiveSite(-1);
      pDiveSite.ID = PPCDiveSites.getNextId();
      // A LocationId of -1 marks a site with no previous location; buttonOK_Click uses the old
      // location only when isEdit is set.
      pDiveSite.LocationId = -1;
      pDiveSite.Name = "";
      pDiveSite.Description = "";
      comboBoxPanelLocations.Items.Clear();
      for (int i = 0; i < formMain.LocationList.Count; i++)
      {
        PPCLocation location = formMain.LocationList.getLocation(i);
        comboBoxPanelLocations.Items.Add(location.location);
      }	
     
      // Removing the context menu and disabling New stops another New, Edit or Delete from
      // replacing pDiveSite while the panel is open. The text boxes are not cleared here; OK and
      // Cancel clear them when the panel closes.
      EnableControls(false);
      isEdit = false;
      panelDiveSite.Show();
    }	

    private void EnableControls(bool enable)
    {
      if (enable) 
      {
        listViewDiveSites.ContextMenu = this.contextMenu1;
        mainMenu1.MenuItems[0].Enabled = true;
        poppedUp = false;
      
      } else 
      {
        listViewDiveSites.ContextMenu = null;
        mainMenu1.MenuItems[0].Enabled = false;
        poppedUp = true;
      }
    }

    private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
    {
      if (inputPanel1.Enabled) 
      {
        vScrollBarForm.Minimum = 0;
        // The scroll range is the keyboard height plus 10, so an 80-pixel input panel gives a
        // range of 0 to 90 for sliding panelScroll up.
        vScrollBarForm.Maximum = inputPanel1.Bounds.Height + 10;
        vScrollBarForm.Value = 0;
        vScrollBarForm.Visible = true;
      } 
      else 
      {
        // Once the keyboard closes, the panel snaps back to the top and the scroll bar is hidden.
        panelScroll.Top = 0;
        vScrollBarForm.Value = 0;
        vScrollBarForm.Visible = false;
      }
    }

    private void menuItemUpdate_Click(object sender, System.EventArgs e)
    {
      // With no row selected, nothing happens.
      if (listViewDiveSites.SelectedIndices.Count == 0) return;
      int sel = listViewDiveSites.SelectedIndices[0];
      int idDiveSite = int.Parse(listViewDiveSites.Items[sel].Text);
      int idLocation = int.Parse(listViewDiveSites.Items[sel].SubItems[1].Text);
      comboBoxPanelLocations.Items.Clear();
      for (int i = 0; i < formMain.LocationList.Count; i++)
      {
        PPCLocation location = formMain.LocationList.getLocation(i);
        comboBoxPanelLocations.Items.Add(location.location);
      }
      // The location is found by the hidden LocationID and the site by the hidden ID, not by the
      // names shown.
      PPCLocation loc = formMain.LocationList.getIDLocation(idLocation);
      pDiveSite = loc.getIdDiveSite(idDiveSite);
      textBoxDiveSite.Text = pDiveSite.Name;
      textBoxDescription.Text = pDiveSite.Description;
      comboBoxPanelLocations.Text = loc.location;
      isEdit = true;
      panelDiveSite.Show();
      EnableControls(false);
    }

    private void menuItemDelete_Click(object sender, System.EventArgs e)
    {
      DialogResult answer = MessageBox.Show("Do you want to delete the dive site?", "Confirm Delete", MessageBoxButtons.YesNo,
                                  MessageBoxIcon.None, MessageBoxDefaultButton.Button1);  
      // The confirmation comes before the selection check, so with no selection the user is asked
      // and nothing is deleted.
      if (answer == DialogResult.Yes)
      {
        if (listViewDiveSites.SelectedIndices.Count > 0) 
        {
          int sel = listViewDiveSites.SelectedIndices[0];
          int idDiveSite = int.Parse(listViewDiveSites.Items[sel].Text);
          int idLocation = int.Parse(listViewDiveSites.Items[sel].SubItems[1].Text);
          PPCLocation location = formMain.LocationList.getIDLocation(idLocation);
          location.DeleteDiveSite(idDiveSite);
          // Only the list row is removed; the list is not rebuilt from the data.
          listViewDiveSites.Items.Remove(listViewDiveSites.Items[sel]);
          }
        }
    }

    private void buttonOK_Click(object sender, System.EventArgs e)
    {
      PPCLocation location = null;
      for (int i = 0; i < formMain.LocationList.Count; i++)
      {
        PPCLocation loc = formMain.LocationList.getLocation(i);
        // The loop does not stop at a match, so if two locations share a name the last one wins.
        if (loc.location == comboBoxPanelLocations.Text) location = loc;
      }
      // When no location name matches, for example an empty combo text, the panel stays open and
      // the menus stay locked.
      if (location == null) return;
      // The old location must be looked up before LocationId is overwritten on the next line.
      PPCLocation oldLocation = formMain.LocationList.getIDLocation(pDiveSite.LocationId);
      pDiveSite.LocationId = location.ID;
      pDiveSite.Name  = textBoxDiveSite.Text;
      pDiveSite.Description  = textBoxDescription.Text;
      pDiveSite.LastUpdated = DateTime.Now;
      pDiveSite.Save();
      // An edit that keeps the same location needs no list change, because the stored site object
      // itself was modified.
      if (!isEdit) location.AddDiveSite(pDiveSite);
      else if (oldLocation != location) { oldLocation.RemoveDiveSite(pDiveSite); location.AddDiveSite(pDiveSite); }
      textBoxDiveSite.Text = "";
      textBoxDescription.Text = "";
      panelDiveSite.Hide();
      listViewDiveSites.Enabled = true;
      // The list is rebuilt for the top combo's location, so a site saved under another location
      // does not show here.
      ChangeLocation();
      EnableControls(true);
    }

    private void buttonCancel_Click(object sender, System.EventArgs e)
    {
      textBoxDiveSite.Text = "";
      textBoxDescription.Text = "";
      panelDiveSite.Hide();
      EnableControls(true);
    }

    private void buttonLocations_Click(object sender, System.EventArgs e)
    {
      PPCDiver diver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());
      Cursor.Current = Cursors.WaitCursor;
      formPPCLocations fLocations;
      // Clearing and refilling the combo loses the selection, so the chosen name is saved here and
      // restored after ListLocations.
      string currentLocation = comboBoxLocations.Text;
      // The locations editor is created once, cached in formMain.fLocations, and reused on later
      // clicks.
      if (formMain.fLocations == null) 
      {
        fLocations = new formPPCLocations();
        formMain.fLocations = fLocations;
        fLocations.InitForm(diver, formMain.LocationList, this);
        fLocations.ShowDialog();
      } 
      else {
        fLocations = formMain.fLocations;
        fLocations.InitForm(diver, formMain.LocationList, this);
        fLocations.ShowDialog();
        fLocations.Hide();
      }
      ListLocations();
      comboBoxLocations.Text = currentLocation;
    }

    private void vScrollBarForm_ValueChanged(object sender, System.EventArgs e)
    {
      // The inner panel moves up by the scroll value; a value of 30 puts its top at -30.
      panelScroll.Top = -1 * vScrollBarForm.Value;
    }

    private void listViewDiveSites_ItemActivate(object sender, System.EventArgs e)
    {
      menuItemUpdate_Click(sender, e);
    }

    private void listViewDiveSites_SelectedIndexChanged(object sender, System.EventArgs e)
    {

    }

    private void listViewDiveSites_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
    {
      clickedCol = (ColHeader)listViewDiveSites.Columns[e.Column];
      column = e.Column;
      // ColHeaders are created with ascending set to true, so the first click on a column sets it
      // to false, and each later click flips it.
      clickedCol.ascending = !clickedCol.ascending;

      int numitems = listViewDiveSites.Items.Count;
      // Redrawing is suspended while every item is removed and re-added in sorted order, until
      // EndUpdate.
      listViewDiveSites.BeginUpdate();

      //A temp. object array list to sort according
      //to the column user has clicked
      ArrayList sortarray = new ArrayList();

      // Each item is wrapped with the clicked column index so the comparer can compare that
      // column's text.
      for (int i=0; i<numitems; i++)
        sortarray.Add(new SortWrapper(listViewDiveSites.Items[i], e.Column));

      //Sorting using custom comparer 
      //ie SortWrapper.SortComparer & IComparer
      sortarray.Sort(0,sortarray.Count,new SortWrapper.SortComparer(clickedCol.ascending));

      //Clear the collection
      listViewDiveSites.Items.Clear();

      //Adding sorted items back
      for (int i=0; i<numitems; i++)
        listViewDiveSites.Items.Add(((SortWrapper)sortarray[i]).sortItem);

      // The sort changes only the displayed order; ChangeLocation rebuilds the list in data order.
      this.listViewDiveSites.EndUpdate();
    }

  }
}
