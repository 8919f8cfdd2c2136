/*
 * Shows the dive log as a sortable list view in a Pocket PC window and lets the user add, edit,
 * delete and clone dives, including cloning a dive to another diver. On load it hides the parent
 * form, reads the current diver and the saved display filter from formMain.App, then fills the
 * diver combo box and the list from formMain.DiveList. Edits go through one formPPCDive dialog
 * cached in formMain.fDive, and the list is rebuilt afterwards. The clicked column and its
 * direction are kept so each rebuild re-sorts the rows the same way. Closing the window shows the
 * parent form again.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	public class formPPCDiveLog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ContextMenu contextMenuPopup;
		private System.Windows.Forms.MenuItem menuNew;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuUpdate;
		private System.Windows.Forms.MenuItem menuDelete;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuDuplicate;
		private System.Windows.Forms.MenuItem menuItemNew1;
		private System.Windows.Forms.MenuItem menuItemSettings;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelScroll;
		private System.Windows.Forms.VScrollBar vScrollBarForm;
		private System.Windows.Forms.ListView listViewDives;
		private System.Windows.Forms.ColumnHeader columnHeaderID;
		private System.Windows.Forms.ColumnHeader columnHeaderDiveNo;
		private System.Windows.Forms.ColumnHeader columnHeaderLocation;
		private System.Windows.Forms.ColumnHeader columnHeaderDate;
		private System.Windows.Forms.Panel panelShow;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label From;
		private System.Windows.Forms.TextBox textBoxFrom;
		private System.Windows.Forms.TextBox textBoxTo;
		private System.Windows.Forms.RadioButton radioButtonShowRange;
		private System.Windows.Forms.RadioButton radioButtonShowAll;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.Label labelDiveRating;
		private System.Windows.Forms.Label labelTotalDives;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonDecoStopsCancel;
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
		/// <summary>
		/// Parent form: hidden once this form has loaded and shown again when this form closes.
		/// </summary>
		private System.Windows.Forms.Form pForm;
		/// <summary>
		/// Set to true by EnableControls(false) while the filter panel is open, and back to false
		/// when it closes.
		/// </summary>
		private bool poppedUp = false;
        /// <summary>
        /// Header of the last clicked column; its ascending flag holds the current sort direction.
        /// </summary>
        private ColHeader clickedCol;
        /// <summary>
        /// Filter mode, "full" or "range"; the bounds stay as raw text and are only parsed in
        /// LoadDiveList.
        /// </summary>
        private string diveLogShow;
        private string diveLogShowMin;
        private string diveLogShowMax;
        private bool isLoading = false;
        /// <summary>
        /// Index of the last sorted column; -1 means no sort has been chosen, so LoadDiveList
        /// leaves rows in DiveList order.
        /// </summary>
        private int column = -1;
        private System.Windows.Forms.MenuItem menuItemStatistics;
        /// <summary>
        /// The current diver's record; its Unit is copied into every new dive.
        /// </summary>
        private PPCDiver pDiver;
        private System.Windows.Forms.MenuItem menuItemCloneDiver;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonCloneDiverOK;
        private System.Windows.Forms.Button buttonCloneDiverCancel;
        private System.Windows.Forms.Panel panelCloneDiveDiver;
        private System.Windows.Forms.ComboBox comboBoxDivers;

        public formPPCDiveLog(System.Windows.Forms.Form aForm)
		{
			// Kept so the load and closing handlers can hide and re-show the caller.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formPPCDiveLog));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemNew1 = new System.Windows.Forms.MenuItem();
            this.menuItemSettings = new System.Windows.Forms.MenuItem();
            this.menuItemStatistics = new System.Windows.Forms.MenuItem();
            this.contextMenuPopup = new System.Windows.Forms.ContextMenu();
            this.menuNew = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuUpdate = new System.Windows.Forms.MenuItem();
            this.menuDelete = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuDuplicate = new System.Windows.Forms.MenuItem();
            this.menuItemCloneDiver = new System.Windows.Forms.MenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelScroll = new System.Windows.Forms.Panel();
            this.panelCloneDiveDiver = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxDivers = new System.Windows.Forms.ComboBox();
            this.buttonCloneDiverOK = new System.Windows.Forms.Button();
            this.buttonCloneDiverCancel = new System.Windows.Forms.Button();
            this.labelTotalDives = new System.Windows.Forms.Label();
            this.labelDiveRating = new System.Windows.Forms.Label();
            this.panelShow = new System.Windows.Forms.Panel();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonDecoStopsCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.From = new System.Windows.Forms.Label();
            this.textBoxFrom = new System.Windows.Forms.TextBox();
            this.textBoxTo = new System.Windows.Forms.TextBox();
            this.radioButtonShowRange = new System.Windows.Forms.RadioButton();
            this.radioButtonShowAll = new System.Windows.Forms.RadioButton();
            this.listViewDives = new System.Windows.Forms.ListView();
            this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDiveNo = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderLocation = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
            this.vScrollBarForm = new System.Windows.Forms.VScrollBar();
            this.label21 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemNew1);
            this.mainMenu1.MenuItems.Add(this.menuItemSettings);
            this.mainMenu1.MenuItems.Add(this.menuItemStatistics);
            // 
            // menuItemNew1
            // 
            this.menuItemNew1.Text = "New";
            this.menuItemNew1.Click += new System.EventHandler(this.menuItemNew1_Click);
            // 
            // menuItemSettings
            // 
            this.menuItemSettings.Text = "Settings";
            this.menuItemSettings.Click += new System.EventHandler(this.menuItemSettings_Click);
            // 
            // menuItemStatistics
            // 
            this.menuItemStatistics.Text = "Statistics";
            this.menuItemStatistics.Click += new System.EventHandler(this.menuItemStatistics_Click);
            // 
            // contextMenuPopup
            // 
            this.contextMenuPopup.MenuItems.Add(this.menuNew);
            this.contextMenuPopup.MenuItems.Add(this.menuItem5);
            this.contextMenuPopup.MenuItems.Add(this.menuUpdate);
            this.contextMenuPopup.MenuItems.Add(this.menuDelete);
            this.contextMenuPopup.MenuItems.Add(this.menuItem6);
            this.contextMenuPopup.MenuItems.Add(this.menuDuplicate);
            this.contextMenuPopup.MenuItems.Add(this.menuItemCloneDiver);
            this.contextMenuPopup.Popup += new System.EventHandler(this.contextMenuPopup_Popup);
            // 
            // menuNew
            // 
            this.menuNew.Text = "New";
            this.menuNew.Click += new System.EventHandler(this.menuNew_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // menuUpdate
            // 
            this.menuUpdate.Text = "Edit";
            this.menuUpdate.Click += new System.EventHandler(this.menuUpdate_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Text = "Delete";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // menuDuplicate
            // 
            this.menuDuplicate.Text = "Clone";
            this.menuDuplicate.Click += new System.EventHandler(this.menuDuplicate_Click);
            // 
            // menuItemCloneDiver
            // 
            this.menuItemCloneDiver.Text = "Clone to Diver";
            this.menuItemCloneDiver.Click += new System.EventHandler(this.menuItemCloneDiver_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelScroll);
            this.panel1.Controls.Add(this.vScrollBarForm);
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Size = new System.Drawing.Size(240, 244);
            // 
            // panelScroll
            // 
            this.panelScroll.Controls.Add(this.panelCloneDiveDiver);
            this.panelScroll.Controls.Add(this.labelTotalDives);
            this.panelScroll.Controls.Add(this.labelDiveRating);
            this.panelScroll.Controls.Add(this.panelShow);
            this.panelScroll.Controls.Add(this.listViewDives);
            this.panelScroll.Size = new System.Drawing.Size(224, 251);
            this.panelScroll.GotFocus += new System.EventHandler(this.panelScroll_GotFocus);
            // 
            // panelCloneDiveDiver
            // 
            this.panelCloneDiveDiver.BackColor = System.Drawing.Color.Silver;
            this.panelCloneDiveDiver.Controls.Add(this.label1);
            this.panelCloneDiveDiver.Controls.Add(this.comboBoxDivers);
            this.panelCloneDiveDiver.Controls.Add(this.buttonCloneDiverOK);
            this.panelCloneDiveDiver.Controls.Add(this.buttonCloneDiverCancel);
            this.panelCloneDiveDiver.Location = new System.Drawing.Point(32, 40);
            this.panelCloneDiveDiver.Size = new System.Drawing.Size(168, 88);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Size = new System.Drawing.Size(112, 16);
            this.label1.Text = "Diver";
            // 
            // comboBoxDivers
            // 
            this.comboBoxDivers.Location = new System.Drawing.Point(8, 24);
            this.comboBoxDivers.Size = new System.Drawing.Size(152, 21);
            // 
            // buttonCloneDiverOK
            // 
            this.buttonCloneDiverOK.Location = new System.Drawing.Point(8, 56);
            this.buttonCloneDiverOK.Size = new System.Drawing.Size(72, 24);
            this.buttonCloneDiverOK.Text = "OK";
            this.buttonCloneDiverOK.Click += new System.EventHandler(this.buttonCloneDiverOK_Click);
            // 
            // buttonCloneDiverCancel
            // 
            this.buttonCloneDiverCancel.Location = new System.Drawing.Point(88, 56);
            this.buttonCloneDiverCancel.Size = new System.Drawing.Size(72, 24);
            this.buttonCloneDiverCancel.Text = "Cancel";
            this.buttonCloneDiverCancel.Click += new System.EventHandler(this.buttonCloneDiverCancel_Click);
            // 
            // labelTotalDives
            // 
            this.labelTotalDives.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.labelTotalDives.Location = new System.Drawing.Point(64, 227);
            this.labelTotalDives.Size = new System.Drawing.Size(56, 16);
            // 
            // labelDiveRating
            // 
            this.labelDiveRating.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.labelDiveRating.Location = new System.Drawing.Point(8, 227);
            this.labelDiveRating.Size = new System.Drawing.Size(64, 16);
            this.labelDiveRating.Text = "Total Dives";
            // 
            // panelShow
            // 
            this.panelShow.BackColor = System.Drawing.Color.Silver;
            this.panelShow.Controls.Add(this.buttonOK);
            this.panelShow.Controls.Add(this.buttonDecoStopsCancel);
            this.panelShow.Controls.Add(this.label3);
            this.panelShow.Controls.Add(this.From);
            this.panelShow.Controls.Add(this.textBoxFrom);
            this.panelShow.Controls.Add(this.textBoxTo);
            this.panelShow.Controls.Add(this.radioButtonShowRange);
            this.panelShow.Controls.Add(this.radioButtonShowAll);
            this.panelShow.Location = new System.Drawing.Point(32, 64);
            this.panelShow.Size = new System.Drawing.Size(168, 120);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(8, 88);
            this.buttonOK.Size = new System.Drawing.Size(72, 24);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonDecoStopsCancel
            // 
            this.buttonDecoStopsCancel.Location = new System.Drawing.Point(88, 88);
            this.buttonDecoStopsCancel.Size = new System.Drawing.Size(72, 24);
            this.buttonDecoStopsCancel.Text = "Cancel";
            this.buttonDecoStopsCancel.Click += new System.EventHandler(this.buttonDecoStopsCancel_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(48, 64);
            this.label3.Size = new System.Drawing.Size(32, 16);
            this.label3.Text = "To";
            // 
            // From
            // 
            this.From.Location = new System.Drawing.Point(48, 40);
            this.From.Size = new System.Drawing.Size(32, 16);
            this.From.Text = "From";
            // 
            // textBoxFrom
            // 
            this.textBoxFrom.Location = new System.Drawing.Point(80, 40);
            this.textBoxFrom.Size = new System.Drawing.Size(48, 20);
            this.textBoxFrom.Text = "";
            // 
            // textBoxTo
            // 
            this.textBoxTo.Location = new System.Drawing.Point(80, 64);
            this.textBoxTo.Size = new System.Drawing.Size(48, 20);
            this.textBoxTo.Text = "";
            // 
            // radioButtonShowRange
            // 
            this.radioButtonShowRange.Location = new System.Drawing.Point(24, 24);
            this.radioButtonShowRange.Size = new System.Drawing.Size(88, 16);
            this.radioButtonShowRange.Text = "Show Range";
            this.radioButtonShowRange.CheckedChanged += new System.EventHandler(this.radioButtonShowRange_CheckedChanged);
            // 
            // radioButtonShowAll
            // 
            this.radioButtonShowAll.Location = new System.Drawing.Point(24, 8);
            this.radioButtonShowAll.Size = new System.Drawing.Size(88, 16);
            this.radioButtonShowAll.Text = "Show All";
            this.radioButtonShowAll.CheckedChanged += new System.EventHandler(this.radioButtonShowAll_CheckedChanged);
            // 
            // listViewDives
            // 
            this.listViewDives.Columns.Add(new ColHeader("ID", 0, HorizontalAlignment.Left, true));
            this.listViewDives.Columns.Add(new ColHeader("No", 30, HorizontalAlignment.Left, true));
            this.listViewDives.Columns.Add(new ColHeader("Location", 90, HorizontalAlignment.Left, true));
            this.listViewDives.Columns.Add(new ColHeader("Date", 70, HorizontalAlignment.Left, true));
            this.listViewDives.ContextMenu = this.contextMenuPopup;
            this.listViewDives.FullRowSelect = true;
            this.listViewDives.Location = new System.Drawing.Point(8, 0);
            this.listViewDives.Size = new System.Drawing.Size(210, 224);
            this.listViewDives.View = System.Windows.Forms.View.Details;
            this.listViewDives.ItemActivate += new System.EventHandler(this.listViewDives_ItemActivate_1);
            this.listViewDives.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewDives_ColumnClick);
            // 
            // columnHeaderID
            // 
            this.columnHeaderID.Text = "ID";
            this.columnHeaderID.Width = 0;
            // 
            // columnHeaderDiveNo
            // 
            this.columnHeaderDiveNo.Text = "No";
            this.columnHeaderDiveNo.Width = 33;
            // 
            // columnHeaderLocation
            // 
            this.columnHeaderLocation.Text = "Location";
            this.columnHeaderLocation.Width = 90;
            // 
            // columnHeaderDate
            // 
            this.columnHeaderDate.Text = "Date";
            this.columnHeaderDate.Width = 70;
            // 
            // vScrollBarForm
            // 
            this.vScrollBarForm.Location = new System.Drawing.Point(224, 0);
            this.vScrollBarForm.Maximum = 91;
            this.vScrollBarForm.Size = new System.Drawing.Size(13, 160);
            this.vScrollBarForm.Visible = false;
            this.vScrollBarForm.ValueChanged += new System.EventHandler(this.vScrollBarForm_ValueChanged);
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
            this.label21.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
            this.label21.Location = new System.Drawing.Point(26, 4);
            this.label21.Size = new System.Drawing.Size(80, 16);
            this.label21.Text = "Dives";
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = (System.Drawing.Image)(resources.GetObject("pictureBox3.Image"));
            this.pictureBox3.Location = new System.Drawing.Point(2, 2);
            this.pictureBox3.Size = new System.Drawing.Size(24, 20);
            // 
            // inputPanel1
            // 
            this.inputPanel1.EnabledChanged += new System.EventHandler(this.inputPanel1_EnabledChanged);
            // 
            // formPPCDiveLog
            // 
            this.ClientSize = new System.Drawing.Size(242, 265);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.pictureBox3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Dive Assistant";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.formPPCDiveLog_Closing);
            this.Load += new System.EventHandler(this.formPPCDiveLog_Load);
        }
		#endregion

		/// <summary>
		/// Indices follow the Add order in InitializeComponent: 2 Edit, 3 Delete, 5 Clone, 6 Clone
		/// to Diver. New (0) and the separators stay enabled, so reordering the menu items means
		/// updating these indices.
		/// </summary>
		private void contextMenuPopup_Popup(object sender, System.EventArgs e)
		{
			if (this.listViewDives.SelectedIndices.Count == 0)
			{
				this.contextMenuPopup.MenuItems[2].Enabled = false;
				this.contextMenuPopup.MenuItems[3].Enabled = false;
				this.contextMenuPopup.MenuItems[5].Enabled = false;
                this.contextMenuPopup.MenuItems[6].Enabled = false;
			}
			else
			{
				this.contextMenuPopup.MenuItems[2].Enabled = true;
				this.contextMenuPopup.MenuItems[3].Enabled = true;
				this.contextMenuPopup.MenuItems[5].Enabled = true;
                this.contextMenuPopup.MenuItems[6].Enabled = true;
			}
		}

		/// <summary>
		/// The main menu New uses the same path as the context menu New.
		/// </summary>
		private void menuItemNew1_Click(object sender, System.EventArgs e)
		{
			this.menuNew_Click(sender, e);					
		}

		private void menuNew_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			bool doIt = true;
			// The limit counts the whole DiveList: with 15 dives stored, Count > 14 holds and the
			// 16th is refused.
			if (!formMain.App.registration.isRegistered() &&  formMain.DiveList.Count > 14)
			{
				MessageBox.Show("Please register the application. The unregistered version of the Dive Assistant is limited to 15 dive entries.");
				doIt = false;
			}
			if (doIt)
			{
                formPPCDive fDive;
				PPCDive newDive = new PPCDive(-1, formMain.DiverList.getCurrentDiver());
				// The new dive gets a fresh ID and the next dive number before the dialog opens,
				// so the dialog shows them.
				newDive.ProvideNewID(PPCDives.getNextId());
				newDive.DiveNo = formMain.DiveList.getNextDiveNo();
                newDive.Unit = this.pDiver.Unit;
				// The dialog is created once and cached in formMain.fDive; later calls reuse it
				// and hide it after the modal call returns.
				if (formMain.fDive == null)
				{
					fDive = new formPPCDive();
					formMain.fDive = fDive;
					fDive.InitForm(this, newDive);
					fDive.ShowDialog();
				}
				else
				{
					fDive = formMain.fDive;
					fDive.InitForm(this, newDive);
					fDive.ShowDialog();
					fDive.Hide();
				}
				// The dive joins DiveList only if the dialog saved it; a cancelled dialog leaves
				// the list unchanged.
				if (newDive.IsSaved)
					formMain.DiveList.Add(newDive);
			}
			// Runs even when the limit blocked the new dive.
			this.LoadDiveList();
            this.ShowDiveTotal();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void ShowDiveTotal()
		{
			// Shows the size of the whole DiveList, not the number of rows left after the range
			// filter.
			this.labelTotalDives.Text = formMain.DiveList.Count.ToString();
		}

		/// <summary>
		/// Rebuilds the list from DiveList, keeping only dives whose number is within the filter,
		/// then reapplies the last column sort.
		/// </summary>
		private void LoadDiveList()
		{
			int idx;
			ListViewItem item;
			int showMin = 0;
			int showMax = 0;
			// A null mode also comes here: int.Parse(null) throws, so the catch falls back to
			// "full". Only the field changes; formMain.App keeps its value.
			if (diveLogShow != "full")
			{
				try
				{
					showMin = int.Parse(diveLogShowMin);
					showMax = int.Parse(diveLogShowMax);
				}
				catch (Exception)
				{
					diveLogShow = "full";
				}
			}
			this.listViewDives.Items.Clear();
			for(idx=0; idx<formMain.DiveList.Count; idx++)
			{
				PPCDive tempDive = formMain.DiveList.getDive(idx);
				// Both bounds are inclusive: From 5, To 10 shows dives 5 to 10. If From is greater
				// than To, no rows are shown.
				if (diveLogShow == "full" || ((tempDive.DiveNo <= showMax) && (tempDive.DiveNo >= showMin)))
				{
					// The item text is the dive ID in the zero-width first column; edit, delete
					// and clone parse it back to find the dive.
					item = new ListViewItem(tempDive.ID.ToString());
					item.SubItems.Add(tempDive.DiveNo.ToString());
					item.SubItems.Add(tempDive.Location);
					item.SubItems.Add(tempDive.DiveDate.ToShortDateString());		
					listViewDives.Items.Add(item);
				}
			}
            if (this.clickedCol != null && this.column != -1)
                SortList();

            this.ShowDiveTotal();
		}

        /// <summary>
        /// Sorts the rows by the stored column without flipping its direction, unlike a header
        /// click. Each item is wrapped with the column index, sorted, and re-added between
        /// BeginUpdate and EndUpdate.
        /// </summary>
        private void SortList()
        {
            int count = listViewDives.Items.Count;
            listViewDives.BeginUpdate();
            ArrayList sortArray = new ArrayList();
            for (int i = 0; i < count; i++)
                sortArray.Add(new SortWrapperDives(listViewDives.Items[i], this.column));

            sortArray.Sort(0, sortArray.Count, new SortWrapperDives.SortComparerDives(clickedCol.ascending));
            listViewDives.Items.Clear();

            for (int i = 0; i < count; i++)
                listViewDives.Items.Add(((SortWrapperDives)sortArray[i]).sortItem);

            listViewDives.EndUpdate();
        }


        /// <summary>
        /// The diver must be read before any New click, since menuNew copies pDiver.Unit. Filter
        /// settings are copied from formMain.App before the first LoadDiveList.
        /// </summary>
        private void formPPCDiveLog_Load(object sender, System.EventArgs e)
        {
            this.pDiver = formMain.DiverList.getIdDiver(formMain.DiverList.getCurrentDiver());

            this.listViewDives.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
            this.panelShow.Visible = false;
            // Needs two taps to activate an item, so a single tap only selects the row.
            this.listViewDives.Activation = ItemActivation.TwoClick;
            diveLogShow = formMain.App.DiveLogShow;
            diveLogShowMin = formMain.App.DiveLogShowMin;
            diveLogShowMax = formMain.App.DiveLogShowMax;

            this.panelCloneDiveDiver.Visible = false;


            this.LoadDivers();
            this.LoadDiveList();
            this.Visible = true;
            // The parent stays hidden until formPPCDiveLog_Closing shows it again.
            this.pForm.Hide();
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Fills the clone target list with every diver except the current one and selects the
        /// first. The names are matched back to divers in buttonCloneDiverOK_Click.
        /// </summary>
        private void LoadDivers()
        {
            PPCDiver tempDiver;
            for (int idx = 0; idx < formMain.DiverList.Count; idx++)
            {
                tempDiver = formMain.DiverList.getDiver(idx);
                if (tempDiver.ID != formMain.DiverList.getCurrentDiver())
                    this.comboBoxDivers.Items.Add(tempDiver.DiverName);
            }
            if (this.comboBoxDivers.Items.Count > 0)
                this.comboBoxDivers.SelectedIndex = 0;
        }


		private void listViewDives_ItemActivate(object sender, System.EventArgs e)
		{
			this.menuUpdate_Click(sender, e);
		}

		/// <summary>
		/// Finds the selected dive by the ID in the hidden first column, opens the cached dive
		/// dialog on it, then rebuilds the list. Any failure, such as an ID that cannot be parsed,
		/// is written to the log.
		/// </summary>
		private void menuUpdate_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			if (this.listViewDives.SelectedIndices.Count > 0)
			{					
				try
				{
					int selIdx = listViewDives.SelectedIndices[0];
					ListViewItem lvItem = this.listViewDives.Items[selIdx];
					int aId;
					aId = int.Parse(lvItem.Text);
					PPCDive diveToEdit = formMain.DiveList.getIDDive(aId);
					formPPCDive fDive;					
					if (formMain.fDive == null)
					{
						fDive = new formPPCDive();
						formMain.fDive = fDive;
						fDive.InitForm(this, diveToEdit);
						fDive.ShowDialog();
					}
					else
					{
						fDive = formMain.fDive;
						fDive.InitForm(this, diveToEdit);
						fDive.ShowDialog();
						fDive.Hide();
					}
					LoadDiveList();
				}
				catch(Exception ex)
				{
					Log.WriteLog("formPPCDiveLog", "menuItemUpdate_Click", ex.ToString());
					Console.WriteLine(ex.ToString());
				}
			}
		}

		private void menuItemSettings_Click(object sender, System.EventArgs e)
		{
			// Setting Checked fires CheckedChanged, which enables or disables the two bounds boxes
			// to match.
			if (diveLogShow == "full" || diveLogShow == null)
				this.radioButtonShowAll.Checked = true;
			else
				this.radioButtonShowRange.Checked = true;
			this.textBoxFrom.Text = diveLogShowMin;
			this.textBoxTo.Text = diveLogShowMax;
			this.panelShow.Visible = true;
			// Blocks other actions while the filter panel is open.
			this.EnableControls(false);
		}

		/// <summary>
		/// Only New and Settings (main menu 0 and 1) are toggled; Statistics stays enabled.
		/// Removing the context menu stops row actions while a panel is up.
		/// </summary>
		private void EnableControls(bool enable)
		{
			if (enable)
			{
				this.listViewDives.ContextMenu = this.contextMenuPopup;
				this.mainMenu1.MenuItems[0].Enabled = true;				
				this.mainMenu1.MenuItems[1].Enabled = true;
				this.poppedUp = false;
			}
			else
			{
				this.listViewDives.ContextMenu = null;
				this.mainMenu1.MenuItems[0].Enabled = false;				
				this.mainMenu1.MenuItems[1].Enabled = false;
				this.poppedUp = true;
			}
		}

		private void radioButtonShowAll_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textBoxFrom.Enabled = false;
			this.textBoxTo.Enabled = false;		
		}

		private void radioButtonShowRange_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textBoxFrom.Enabled = true;
			this.textBoxTo.Enabled = true;					
		}

		/// <summary>
		/// Deletes at once without asking. It removes the row directly instead of rebuilding, so
		/// the sort order and filter stay as they are.
		/// </summary>
		private void menuDelete_Click(object sender, System.EventArgs e)
		{
			if (this.listViewDives.SelectedIndices.Count > 0)
			{	
				int selIdx = listViewDives.SelectedIndices[0];
				int aId = int.Parse(listViewDives.Items[selIdx].Text);
				formMain.DiveList.DeleteDive(aId);
				listViewDives.Items.Remove(listViewDives.Items[selIdx]);
			}
            this.ShowDiveTotal();
		}

		/// <summary>
		/// Copies the selected dive, saves the copy, adds it to DiveList and rebuilds the list, so
		/// the copy appears under the current sort.
		/// </summary>
		private void menuDuplicate_Click(object sender, System.EventArgs e)
		{
			if (this.listViewDives.SelectedIndices.Count > 0)
			{					
				try
				{
					int selIdx = listViewDives.SelectedIndices[0];
					ListViewItem lvItem = this.listViewDives.Items[selIdx];
					int aId;
					aId = int.Parse(lvItem.Text);
					PPCDive oldDive = formMain.DiveList.getIDDive(aId);					
					PPCDive newDive;
					newDive = oldDive.Duplicate();
					newDive.Save();
					formMain.DiveList.Add(newDive);
					LoadDiveList();
				}
				catch(Exception ex)
				{
					Console.WriteLine(ex.ToString());
					MessageBox.Show("The dive could not be cloned.");
				}
			}
		}

		private void formPPCDiveLog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Clearing the cached statistics form makes the next window build a fresh one.
			formMain.pStats = null;
			this.pForm.Show();
		}

		private void listViewDives_ItemActivate_1(object sender, System.EventArgs e)
		{
			this.menuUpdate_Click(sender, e);
		}

		/// <summary>
		/// The bounds are saved unchecked. Text that cannot be parsed is handled by LoadDiveList,
		/// which then shows the full list.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (this.radioButtonShowAll.Checked)
				diveLogShow = "full";
			else
				diveLogShow = "range";
			diveLogShowMax = this.textBoxTo.Text;
			diveLogShowMin = this.textBoxFrom.Text;
			formMain.App.DiveLogShow = diveLogShow;
			formMain.App.DiveLogShowMin = diveLogShowMin;
			formMain.App.DiveLogShowMax = diveLogShowMax;
			this.LoadDiveList();
			this.EnableControls(true);
			this.panelShow.Hide();
		}

		/// <summary>
		/// Closes the panel without touching the stored filter fields.
		/// </summary>
		private void buttonDecoStopsCancel_Click(object sender, System.EventArgs e)
		{
			this.EnableControls(true);
			this.panelShow.Hide();
		}

		private void inputPanel1_EnabledChanged(object sender, System.EventArgs e)
		{
			// When the on-screen keyboard opens, the scroll bar Maximum is set to the keyboard
			// height plus 10, e.g. 80 gives 90. That lets the content be moved up past it.
			if (this.inputPanel1.Enabled)
			{				
				this.vScrollBarForm.Minimum = 0;
				this.vScrollBarForm.Maximum = this.inputPanel1.Bounds.Height + 10;
				this.vScrollBarForm.Value = 0;
				this.vScrollBarForm.Visible= true;
			}
			else
			{
				// When the keyboard closes, the content snaps back to the top.
				this.panelScroll.Top = 0;
				this.vScrollBarForm.Value = 0;			
				this.vScrollBarForm.Visible= false;
			}
		}

		private void vScrollBarForm_ValueChanged(object sender, System.EventArgs e)
		{
			// The content moves up by the scroll value: a value of 30 puts panelScroll at Top =
			// -30.
			this.panelScroll.Top = -1 * this.vScrollBarForm.Value;
		}

        private void menuItemStatistics_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            formPPCStatistics fStats;
            // The statistics form is cached in formMain.pStats and reused until this form closes.
            if (formMain.pStats == null)
            {
                fStats = new formPPCStatistics(this);
                formMain.pStats = fStats;
                fStats.ShowDialog();
            }
            else
            {
                fStats = formMain.pStats;
                fStats.ShowDialog();
                fStats.Hide();
            }
        }

		private void panelScroll_GotFocus(object sender, System.EventArgs e)
		{
		
		}

		private void buttonCloneDiverCancel_Click(object sender, System.EventArgs e)
		{
			this.panelCloneDiveDiver.Visible = false;
		}

		/// <summary>
		/// Clones the selected dive once for every diver whose name equals the combo text, so two
		/// divers with the same name each get a copy. The copies are saved with the new DiverId but
		/// are not added to DiveList or to this list.
		/// </summary>
		private void buttonCloneDiverOK_Click(object sender, System.EventArgs e)
		{
			if (this.listViewDives.SelectedIndices.Count > 0)
			{
				int selIdx = listViewDives.SelectedIndices[0];
				ListViewItem lvItem = this.listViewDives.Items[selIdx];
				int aId;
				aId = int.Parse(lvItem.Text);
				PPCDive oldDive = formMain.DiveList.getIDDive(aId);					
				PPCDive newDive;
				for (int idx = 0; idx < formMain.DiverList.Count; idx++)
				{
					PPCDiver tempDiver = formMain.DiverList.getDiver(idx);
					if (tempDiver.DiverName == this.comboBoxDivers.Text)
					{
						newDive = oldDive.Duplicate();
						newDive.DiverId = tempDiver.ID;
						newDive.Save();
					}
				}
			}
			this.panelCloneDiveDiver.Visible = false;
		}

		private void menuItemCloneDiver_Click(object sender, System.EventArgs e)
		{
			// Only shows the panel; unlike the filter panel, the menus stay enabled.
			this.panelCloneDiveDiver.Visible = true;
		}

		/// <summary>
		/// Each click flips that header's own ascending flag, so clicking the same column again
		/// reverses the order. The column is recorded so later rebuilds in LoadDiveList keep this
		/// order.
		/// </summary>
		private void listViewDives_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			this.clickedCol = (ColHeader) this.listViewDives.Columns[e.Column];
			this.column = e.Column;
			this.clickedCol.ascending = !this.clickedCol.ascending;
			int count = listViewDives.Items.Count;
			listViewDives.BeginUpdate();
			ArrayList sortArray = new ArrayList();
			for (int i = 0; i < count; i++)
				sortArray.Add(new SortWrapperDives(listViewDives.Items[i], e.Column));

			sortArray.Sort(0, sortArray.Count, new SortWrapperDives.SortComparerDives(clickedCol.ascending));
			listViewDives.Items.Clear();

			for (int i = 0; i < count; i++)
				listViewDives.Items.Add(((SortWrapperDives)sortArray[i]).sortItem);

			listViewDives.EndUpdate();

		}

	}
}
