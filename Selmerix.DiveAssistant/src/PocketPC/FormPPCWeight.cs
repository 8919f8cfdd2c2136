/*
 * Shows a diver's weight entries from formMain.WeightList in a four-column list view, and lets the
 * user add, edit and delete them through the overlay panel panelWeight. InitForm must run before
 * the form loads, because Load hides the parent form and Closing shows it again. New and Edit each
 * set dWeight and isNew and then show the panel. OK copies the panel fields into dWeight, saves
 * it, appends it to the list when it is new, and rebuilds the view. A column click flips that
 * column's sort direction and remembers the column, so later rebuilds keep the sort, while the
 * soft keyboard toggles a scroll bar that slides the list panel up.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
    public class FormPPCWeight : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panelScroll;
        private System.Windows.Forms.VScrollBar vScrollBarForm;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.ListView listViewWeights;
        private System.Windows.Forms.ColumnHeader columnHeaderID;
        private System.Windows.Forms.ColumnHeader columnHeaderType;
        private System.Windows.Forms.ColumnHeader columnHeaderConditions;
        private System.Windows.Forms.ColumnHeader columnHeaderWeight;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Button buttonOrganisationOK;
        private System.Windows.Forms.Button buttonOrganisationCancel;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.TextBox textBoxWeight;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelWeight;
        private System.Windows.Forms.TextBox textBoxConditions;
        /// <summary>
        /// Parent form, set by InitForm; it is hidden when this form loads and shown again when it
        /// closes.
        /// </summary>
        private System.Windows.Forms.Form pForm;
        private PPCDiver pDiver;
        /// <summary>
        /// Entry the panel is editing: a fresh object from New, or the object taken straight from
        /// WeightList by Edit, so saving an edit changes the listed entry in place.
        /// </summary>
        private PPCWeight dWeight;
        private bool isEdit;
        private System.Windows.Forms.ContextMenu contextMenu2;
        private System.Windows.Forms.MenuItem menuItemTypeNew;
        private System.Windows.Forms.MenuItem menuItemTypeUpdate;
        private System.Windows.Forms.MenuItem menuItemTypeDelete;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItemNew;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        /// <summary>
        /// True after New and false after Edit; OK appends dWeight to WeightList only when true, so
        /// an edited entry is not added a second time.
        /// </summary>
        private bool isNew;
        /// <summary>
        /// Header of the last clicked column, whose ascending flag gives the current sort
        /// direction.
        /// </summary>
        private ColHeader clickedCol;

        /// <summary>
        /// Must be called before the form loads, since Load and Closing both use pForm, and New
        /// reads pDiver.ID.
        /// </summary>
        public void InitForm(System.Windows.Forms.Form aForm,PPCDiver aDiver)
        {
            pForm=aForm;
            pDiver=aDiver;
        }
        /// <summary>
        /// Index of the sorted column; -1 means no column has been clicked, and LoadWeightList then
        /// leaves rows in WeightList order.
        /// </summary>
        private int column=-1;
        
        public FormPPCWeight()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }
        
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormPPCWeight));
            this.panel4 = new System.Windows.Forms.Panel();
            this.panelScroll = new System.Windows.Forms.Panel();
            this.listViewWeights = new System.Windows.Forms.ListView();
            this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderConditions = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderWeight = new System.Windows.Forms.ColumnHeader();
            this.contextMenu2 = new System.Windows.Forms.ContextMenu();
            this.menuItemTypeNew = new System.Windows.Forms.MenuItem();
            this.menuItemTypeUpdate = new System.Windows.Forms.MenuItem();
            this.menuItemTypeDelete = new System.Windows.Forms.MenuItem();
            this.vScrollBarForm = new System.Windows.Forms.VScrollBar();
            this.label21 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.panelWeight = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxWeight = new System.Windows.Forms.TextBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxConditions = new System.Windows.Forms.TextBox();
            this.buttonOrganisationOK = new System.Windows.Forms.Button();
            this.buttonOrganisationCancel = new System.Windows.Forms.Button();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemNew = new System.Windows.Forms.MenuItem();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();

            this.panel4.Controls.Add(this.panelScroll);
            this.panel4.Controls.Add(this.vScrollBarForm);
            this.panel4.Location = new System.Drawing.Point(0, 24);
            this.panel4.Size = new System.Drawing.Size(240, 251);

            this.panelScroll.Controls.Add(this.listViewWeights);
            this.panelScroll.Size = new System.Drawing.Size(224, 251);
            
            this.listViewWeights.Columns.Add(new ColHeader("ID",0,HorizontalAlignment.Left, true));
            this.listViewWeights.Columns.Add(new ColHeader("Type", 45, HorizontalAlignment.Left, true));
            this.listViewWeights.Columns.Add(new ColHeader("Conditions", 105, HorizontalAlignment.Left, true));
            this.listViewWeights.Columns.Add(new ColHeader("Wght", 40, HorizontalAlignment.Left, true));
            this.listViewWeights.ContextMenu = this.contextMenu2;
            this.listViewWeights.FullRowSelect = true;
            this.listViewWeights.Location = new System.Drawing.Point(8, 0);
            this.listViewWeights.Size = new System.Drawing.Size(208, 232);
            this.listViewWeights.View = System.Windows.Forms.View.Details;
            this.listViewWeights.ItemActivate += new System.EventHandler(this.listViewWeights_ItemActivate);
            this.listViewWeights.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(listViewWeights_ColumnClick);
            
            this.columnHeaderID.Text = "ID";
            this.columnHeaderID.Width = 0;
            this.columnHeaderType.Text = "Type";
            this.columnHeaderType.Width = 45;
            this.columnHeaderConditions.Text = "Conditions";
            this.columnHeaderConditions.Width = 105;
            this.columnHeaderWeight.Text = "Wght";
            this.columnHeaderWeight.Width = 40;


            this.contextMenu2.MenuItems.Add(this.menuItemTypeNew);
            this.contextMenu2.MenuItems.Add(this.menuItemTypeUpdate);
            this.contextMenu2.MenuItems.Add(this.menuItemTypeDelete);
            this.contextMenu2.Popup += new System.EventHandler(this.contextMenu2_Popup);

            this.menuItemTypeNew.Text = "New";
            this.menuItemTypeNew.Click += new System.EventHandler(this.menuItemTypeNew_Click);
            this.menuItemTypeUpdate.Text = "Edit";
            this.menuItemTypeUpdate.Click += new System.EventHandler(this.menuItemTypeUpdate_Click);
            this.menuItemTypeDelete.Text = "Delete";
            this.menuItemTypeDelete.Click += new System.EventHandler(this.menuItemTypeDelete_Click);
            
            this.vScrollBarForm.Location = new System.Drawing.Point(224, 0);
            this.vScrollBarForm.Maximum = 91;
            this.vScrollBarForm.Size = new System.Drawing.Size(13, 160);
            this.vScrollBarForm.Visible = false;            
            this.vScrollBarForm.ValueChanged += new System.EventHandler(this.vScrollBarForm_ValueChanged);
            
            this.label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.label21.ForeColor = System.Drawing.Color.FromArgb(130, 152, 210);
            this.label21.Location = new System.Drawing.Point(26, 4);
            this.label21.Size = new System.Drawing.Size(110, 16);
            this.label21.Text = "Weight Table";
            
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));        
            this.pictureBox3.Location = new System.Drawing.Point(2, 2);
            this.pictureBox3.Size = new System.Drawing.Size(24, 20);
          
            this.panelWeight.BackColor = System.Drawing.Color.DarkGray;
            this.panelWeight.Controls.Add(this.label2);
            this.panelWeight.Controls.Add(this.label1);
            this.panelWeight.Controls.Add(this.textBoxWeight);
            this.panelWeight.Controls.Add(this.comboBoxType);
            this.panelWeight.Controls.Add(this.label12);
            this.panelWeight.Controls.Add(this.textBoxConditions);
            this.panelWeight.Controls.Add(this.buttonOrganisationOK);
            this.panelWeight.Controls.Add(this.buttonOrganisationCancel);
            this.panelWeight.Location = new System.Drawing.Point(24, 48);
            this.panelWeight.Size = new System.Drawing.Size(184, 184);
            this.panelWeight.Visible = false;
            
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.Text = "Conditions";
            this.label1.Location = new System.Drawing.Point(8, 112);
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.Text = "Weight";
            this.textBoxWeight.Location = new System.Drawing.Point(8, 128);
            this.textBoxWeight.Text = "";

            comboBoxType.Items.Add("Fresh");
            comboBoxType.Items.Add("Salt");
            this.comboBoxType.Location = new System.Drawing.Point(8, 24);
            this.comboBoxType.Size = new System.Drawing.Size(100, 21);

            this.label12.Location = new System.Drawing.Point(8, 8);
            this.label12.Size = new System.Drawing.Size(80, 16);
            this.label12.Text = "Type";
            this.textBoxConditions.Location = new System.Drawing.Point(8, 64);
            this.textBoxConditions.Multiline = true;
            this.textBoxConditions.Size = new System.Drawing.Size(168, 48);
            this.textBoxConditions.Text = "";

            this.buttonOrganisationOK.Location = new System.Drawing.Point(24, 152);
            this.buttonOrganisationOK.Size = new System.Drawing.Size(64, 24);
            this.buttonOrganisationOK.Text = "OK";
            this.buttonOrganisationOK.Click += new System.EventHandler(this.buttonOrganisationOK_Click);

            this.buttonOrganisationCancel.Location = new System.Drawing.Point(96, 152);
            this.buttonOrganisationCancel.Size = new System.Drawing.Size(64, 24);
            this.buttonOrganisationCancel.Text = "Cancel";
            this.buttonOrganisationCancel.Click += new System.EventHandler(this.buttonOrganisationCancel_Click);
            
            this.mainMenu1.MenuItems.Add(this.menuItemNew);

            this.menuItemNew.Text = "New";
            this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);

            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);


            this.ClientSize = new System.Drawing.Size(240, 273);
            this.Controls.Add(this.panelWeight);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.pictureBox3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Dive Assistant";
            this.Load += new System.EventHandler(this.FormPPCWeight_Load);
            this.EnabledChanged += new System.EventHandler(this.FormPPCWeight_EnabledChanged);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormPPCWeight_Closing);
        }

        /// <summary>
        /// One-click activation makes a single tap on a row open it for editing through
        /// ItemActivate.
        /// </summary>
        private void FormPPCWeight_Load(object sender, System.EventArgs e)
        {
            LoadWeightList();
            this.listViewWeights.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.Visible = true;
            pForm.Hide();
            Cursor.Current=Cursors.Default;
        }
        
        private void FormPPCWeight_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            pForm.Show();
        }
        
        /// <summary>
        /// Closes the panel without touching dWeight and puts the fields back to their defaults,
        /// with type "Fresh".
        /// </summary>
        private void buttonOrganisationCancel_Click(object sender, System.EventArgs e)
        {
            this.panelWeight.Hide();
            textBoxConditions.Text="";
            textBoxWeight.Text="";
            comboBoxType.Text="Fresh";
        }

        private void buttonOrganisationOK_Click(object sender, System.EventArgs e)
        {
            dWeight.Type=comboBoxType.Text;
            dWeight.Condition=textBoxConditions.Text;
            dWeight.DiveWeight=textBoxWeight.Text;
            dWeight.LastUpdated = DateTime.Now;
            dWeight.Save();
            // An edited entry is already in WeightList, so only a new one is appended.
            if (isNew)
                formMain.WeightList.Add(dWeight);
            

            // The rebuild shows the saved values and applies any active sort again.
            LoadWeightList();
            comboBoxType.Text="Fresh";
            textBoxConditions.Text="";
            textBoxWeight.Text="";
            
            this.panelWeight.Hide();
        }
        
        private void menuItemTypeNew_Click(object sender, System.EventArgs e)
        {
            this.isNew=true;
            // The entry is built with -1 and the diver's ID, then given the ID returned by
            // PPCWeights.getNextId().
            dWeight=new PPCWeight(-1,pDiver.ID);
            dWeight.ProvideNewID(PPCWeights.getNextId());
            dWeight.Type="";
            comboBoxType.Text=dWeight.Type;
            // Clearing the selection leaves the combo box empty, so no water type is chosen in
            // advance.
            comboBoxType.SelectedIndex=-1;
            this.panelWeight.Show();
        }

        private void menuItemTypeUpdate_Click(object sender, System.EventArgs e)
        {
            if (this.listViewWeights.SelectedIndices.Count > 0) 
            {
                int index;
                ListViewItem item;
                try 
                {
                    this.isNew=false;
                    index = this.listViewWeights.SelectedIndices[0];
                    int id;
                    item = this.listViewWeights.Items[index];
                    // The first column holds the entry's ID as text; its width is 0, so it is
                    // hidden but still readable here.
                    id = int.Parse(item.Text);
                   
                    // Linear search of WeightList for the selected ID; the panel is filled and
                    // shown for the matching entry.
                    for (int iterateWeights = 0; iterateWeights < formMain.WeightList.Count; iterateWeights++)
                    {
                        Weight lWeight;
                        lWeight=(PPCWeight)formMain.WeightList.getWeight(iterateWeights);
                        if (lWeight.ID == id)
                        {
                            dWeight=(PPCWeight)lWeight;
                            comboBoxType.Text = lWeight.Type;
                            textBoxConditions.Text = lWeight.Condition;
                            textBoxWeight.Text=lWeight.DiveWeight;
                            this.panelWeight.Show();
                        }
                    }
                }
                catch(Exception ex) 
                {
                    // A failed parse or cast is written to the console, and the panel stays
                    // hidden.
                    System.Console.WriteLine(ex.ToString());
                }
            }      
        }

        private void menuItemTypeDelete_Click(object sender, System.EventArgs e)
        {
            DialogResult lResult;
            // The confirmation appears before the selection is checked, so answering Yes with no
            // row selected changes nothing.
            lResult = MessageBox.Show("Do you want to delete the weight?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            if (lResult == DialogResult.Yes)
            {
                int index;
                int deleteId;
                if (this.listViewWeights.SelectedIndices.Count > 0) 
                {     
                    index = this.listViewWeights.SelectedIndices[0];
                    deleteId = int.Parse(this.listViewWeights.Items[index].Text);
                    Weight lWeight;
                    lWeight=(PPCWeight)formMain.WeightList.getIDWeight(deleteId);
                    // Deletion is by ID, read from the hidden first column.
                    formMain.WeightList.DeleteWeight(deleteId);
                    LoadWeightList();
                }
            }
        }
        
        private void menuItemNew_Click(object sender, System.EventArgs e)
        {
            menuItemTypeNew_Click(sender,e);
        }

        /// <summary>
        /// Rebuilds every row from WeightList (ID, type, conditions, weight) and then applies the
        /// remembered sort if one exists.
        /// </summary>
        private void LoadWeightList()
        {
            this.listViewWeights.Items.Clear();
            for (int iterateWeights = 0; iterateWeights < formMain.WeightList.Count; iterateWeights++)
            {
                ListViewItem lItem;
                PPCWeight lWeight;
                lWeight=(PPCWeight)formMain.WeightList.getWeight(iterateWeights);

                lItem = new ListViewItem(lWeight.ID.ToString());
                lItem.SubItems.Add(lWeight.Type);
                lItem.SubItems.Add(lWeight.Condition);
                lItem.SubItems.Add(lWeight.DiveWeight);
             
                this.listViewWeights.Items.Add(lItem);
            }
            if (this.clickedCol != null && this.column != -1)
            {
                this.SortList();
            }
        }

        /// <summary>
        /// Applies the current column and direction without flipping the direction, unlike a column
        /// click. Each row is wrapped with the column index, sorted by SortComparer, and re-added
        /// in the new order.
        /// </summary>
        private void SortList()
        {
            int itemCount = this.listViewWeights.Items.Count;

            // BeginUpdate and EndUpdate stop the list from redrawing while it is cleared and
            // refilled.
            this.listViewWeights.BeginUpdate();

            ArrayList sortArray = new ArrayList();

            // Create our own temporary sorting array...

            for (int i = 0; i < itemCount; i++)
                sortArray.Add(new SortWrapper(this.listViewWeights.Items[i], column));

            // Sort it using the array wrapper's special comparer...

            sortArray.Sort(0, sortArray.Count,
                new SortWrapper.SortComparer(this.clickedCol.ascending));

            this.listViewWeights.Items.Clear();

            for (int i = 0; i < itemCount; i++)
                this.listViewWeights.Items.Add(((SortWrapper)sortArray[i]).sortItem);

            this.listViewWeights.EndUpdate();

        }

        private void vScrollBarForm_ValueChanged(object sender, System.EventArgs e)
        {
            // Scrolling moves the inner panel up by the scroll value; for example, a value of 40
            // sets Top to -40, which shows rows that were under the keyboard.
            this.panelScroll.Top = -1 * this.vScrollBarForm.Value;
        }

        private void listViewWeights_ItemActivate(object sender, System.EventArgs e)
        {
            this.menuItemTypeUpdate_Click(sender,e);
        }
        
        /// <summary>
        /// Items 1 and 2 are Edit and Delete; they are disabled when no row is selected, because
        /// both act on the first selected row.
        /// </summary>
        private void contextMenu2_Popup(object sender, System.EventArgs e)
        {
            if (this.listViewWeights.SelectedIndices.Count == 0) 
            {
                this.contextMenu2.MenuItems[1].Enabled = false;
                this.contextMenu2.MenuItems[2].Enabled = false;
            }
            else
            {
                this.contextMenu2.MenuItems[1].Enabled = true;
                this.contextMenu2.MenuItems[2].Enabled = true;
            }
        }
        
        private void FormPPCWeight_EnabledChanged(object sender, System.EventArgs e)
        {            
        }

        /// <summary>
        /// When the soft keyboard opens, the scroll range becomes 0 up to the keyboard height plus
        /// 10; for example, a height of 80 gives a Maximum of 90.
        /// </summary>
        private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
        {
            if (this.inputPanel1.Enabled == true)
            {
                this.vScrollBarForm.Minimum = 0;
                this.vScrollBarForm.Maximum = this.inputPanel1.Bounds.Height + 10;
                this.vScrollBarForm.Value = 0;
                this.vScrollBarForm.Visible = true;
            }
            else
            {
                // Top is reset before the bar is hidden, so the list does not stay shifted once
                // the keyboard closes.
                this.panelScroll.Top = 0;
                this.vScrollBarForm.Value = 0;
                this.vScrollBarForm.Visible = false;
            }
        }
        
        private void listViewWeights_ColumnClick(object sender, ColumnClickEventArgs e)
        {              
            // Each header keeps its own ascending flag, so repeated clicks on one column alternate
            // the direction, and switching columns uses that column's own flag.
            this.clickedCol = (ColHeader)this.listViewWeights.Columns[e.Column];
            // Stored so that LoadWeightList can sort again after later reloads.
            this.column = e.Column;
			this.clickedCol.ascending = !this.clickedCol.ascending;

			int itemCount = this.listViewWeights.Items.Count;

			this.listViewWeights.BeginUpdate();

			ArrayList sortArray = new ArrayList();

			// Create our own temporary sorting array...

			for (int i = 0; i < itemCount; i++)
				sortArray.Add(new SortWrapper(this.listViewWeights.Items[i], e.Column));

			// Sort it using the array wrapper's special comparer...

			sortArray.Sort(0, sortArray.Count,
				new SortWrapper.SortComparer(this.clickedCol.ascending));

			this.listViewWeights.Items.Clear();

			for (int i = 0; i < itemCount; i++)
				this.listViewWeights.Items.Add(((SortWrapper)sortArray[i]).sortItem);

			this.listViewWeights.EndUpdate();

        }
    }
}
