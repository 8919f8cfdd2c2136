/*
 * Shows the divers held in formMain.DiverList in a three-column list (icon, zero-width ID column,
 * name), with image 0 marking the current diver and image 1 the others. The context menu and main
 * menu create, edit and delete divers and choose the current one. New and Edit share one
 * formPPCDiver dialog, which is cached on formMain.fDiver. Every change rebuilds the list through
 * LoadDiversList, which applies the last column sort again. Load hides the parent form given to
 * the one-argument constructor and Closing shows it again, so both rely on that constructor having
 * stored pForm.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC
{
	public class formPPCDivers : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MainMenu mainMenu1;

		private System.Windows.Forms.MenuItem menuItem1;

		private System.Windows.Forms.MenuItem menuItemNew;
		private System.Windows.Forms.MenuItem menuItemUpdate;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.MenuItem menuItemCurrent;

		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;

		private System.Windows.Forms.ColumnHeader columnHeaderId;
		private System.Windows.Forms.ListView listViewDivers;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.PictureBox pictureBox2;

		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderImage;
		private System.Windows.Forms.ImageList imageListDivers;
		private System.Windows.Forms.Form pForm;

		/// <summary>
		/// Holds the current diver ID read at Load; Closing compares it with the ID at close to set
		/// bSameDiver.
		/// </summary>
		private int currentDiver;

		public formPPCDivers()
		{
			try    
			{
				currentDiver = -1;

				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

				this.Closing += new CancelEventHandler(this.Form_Closing);
			}
			catch(Exception e)    
			{
				Log.WriteLog("formPPCDivers", "formPPCDivers", e.ToString());
			}
		}

		#region "Properties"

		/// <summary>
		/// Set only in formPPCDivers_Closing, so isSameDiver is meaningful only after the form has
		/// closed; it is true when the current diver ID is the same at close as at Load.
		/// </summary>
		private bool bSameDiver = false;

		public bool isSameDiver
		{
			get
			{
				return bSameDiver;
			}
		}

		public void Form_Closing(Object sender, CancelEventArgs args)
		{
			// do nothing
		}

		#endregion

		/// <summary>
		/// Stores the parent form, which formPPCDivers_Load hides and formPPCDivers_Closing shows
		/// again.
		/// </summary>
		public formPPCDivers(System.Windows.Forms.Form aForm)
		{
			//
			// Required for Windows Form Designer support
			//
			try    
			{
				InitializeComponent();
				// set up parent form (presumably always the main form)
				pForm = aForm;
			}
			catch(Exception)    
			{
				Log.WriteLog("formPPCDivers", "formPPCDivers(Form aForm)", "Failed to initialise the class");
			}
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(formPPCDivers));
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemNew = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItemUpdate = new System.Windows.Forms.MenuItem();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItemCurrent = new System.Windows.Forms.MenuItem();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.listViewDivers = new System.Windows.Forms.ListView();
			this.columnHeaderImage = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderId = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.imageListDivers = new System.Windows.Forms.ImageList();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItemNew);
			this.contextMenu1.MenuItems.Add(this.menuItem8);
			this.contextMenu1.MenuItems.Add(this.menuItemUpdate);
			this.contextMenu1.MenuItems.Add(this.menuItemDelete);
			this.contextMenu1.MenuItems.Add(this.menuItem7);
			this.contextMenu1.MenuItems.Add(this.menuItemCurrent);
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemNew
			// 
			this.menuItemNew.Text = "New";
			this.menuItemNew.Click += new System.EventHandler(this.menuItemNew_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Text = "-";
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
			// menuItem7
			// 
			this.menuItem7.Text = "-";
			// 
			// menuItemCurrent
			// 
			this.menuItemCurrent.Text = "Set as Current";
			this.menuItemCurrent.Click += new System.EventHandler(this.menuItemCurrent_Click);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.Add(this.menuItem1);
			// 
			// menuItem1
			// 
			this.menuItem1.Text = "New";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// listViewDivers
			// 
			this.listViewDivers.Columns.Add(new ColHeader("", 19, HorizontalAlignment.Left, true));
			this.listViewDivers.Columns.Add(new ColHeader("ID", 0, HorizontalAlignment.Left, true));
			this.listViewDivers.Columns.Add(new ColHeader("Name", 190, System.Windows.Forms.HorizontalAlignment.Left, true));
			this.listViewDivers.ContextMenu = this.contextMenu1;
			this.listViewDivers.FullRowSelect = true;
			this.listViewDivers.Location = new System.Drawing.Point(8, 24);
			this.listViewDivers.Size = new System.Drawing.Size(224, 152);
			this.listViewDivers.SmallImageList = this.imageListDivers;
			this.listViewDivers.View = System.Windows.Forms.View.Details;
			this.listViewDivers.EnabledChanged += new System.EventHandler(this.listViewDivers_EnabledChanged);
			this.listViewDivers.ItemActivate += new System.EventHandler(this.listViewDivers_ItemActivate);
			this.listViewDivers.Validating += new CancelEventHandler(this.listViewDivers_Validating);
			this.listViewDivers.Validated += new System.EventHandler(this.listViewDivers_Validated);
			this.listViewDivers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewDivers_ColumnClick);
			this.listViewDivers.ParentChanged += new System.EventHandler(this.listViewDivers_ParentChanged);
			this.listViewDivers.SelectedIndexChanged += new System.EventHandler(this.listViewDivers_SelectedIndexChanged);
			this.listViewDivers.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewDivers_ItemCheck);
			// 
			// columnHeaderImage
			// 
			this.columnHeaderImage.Text = "";
			this.columnHeaderImage.Width = 19;
			// 
			// columnHeaderId
			// 
			this.columnHeaderId.Text = "ID";
			this.columnHeaderId.Width = 0;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 190;
			// 
			// imageListDivers
			// 
			this.imageListDivers.Images.Add(((System.Drawing.Image)(resources.GetObject("resource"))));
			this.imageListDivers.Images.Add(((System.Drawing.Image)(resources.GetObject("resource1"))));
			this.imageListDivers.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(2, 2);
			this.pictureBox1.Size = new System.Drawing.Size(24, 20);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.label1.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
			this.label1.Location = new System.Drawing.Point(26, 4);
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.Text = "Divers";
			// 
			// pictureBox2
			// 
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.Location = new System.Drawing.Point(48, 176);
			this.pictureBox2.Size = new System.Drawing.Size(136, 80);
			// 
			// formPPCDivers
			// 
			this.Controls.Add(this.listViewDivers);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBox2);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Text = "Dive Assistant";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.EnabledChanged += new System.EventHandler(this.formPPCDivers_EnabledChanged);
			this.Closing += new CancelEventHandler(this.formPPCDivers_Closing);
			this.Load += new System.EventHandler(this.formPPCDivers_Load);
		}

		#endregion

		/// <summary>
		/// Builds a diver with the next ID from PPCDivers.getNextId and an empty name and password,
		/// then shows it in the shared editor. The dialog result is not read, so the diver is added
		/// to DiverList once the dialog closes.
		/// </summary>
		private void menuItemNew_Click(object sender, System.EventArgs e)
		{
			try    
			{
				formPPCDiver fDiver;
				PPCDiver newDiver = new PPCDiver(-1);

				newDiver.ProvideNewID(PPCDivers.getNextId());
				newDiver.DiverName = "";
				newDiver.password = "";

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				// The first call creates the dialog and caches it on formMain.fDiver; later calls
				// reuse the cached one and hide it after ShowDialog returns.
				if( formMain.fDiver == null)
				{
					fDiver = new formPPCDiver();
					formMain.fDiver = fDiver; // store for later.
					fDiver.InitForm(newDiver, this);
					// get the answer back
					fDiver.ShowDialog();
				}
				else
				{
					fDiver = formMain.fDiver;
					fDiver.InitForm(newDiver, this);
					// get the answer back
					fDiver.ShowDialog();
					fDiver.Hide();
				}

				// add a new one to the list
				formMain.DiverList.addDiver(newDiver);

				// A sole diver becomes current. SetAsCurrent also reloads the list, so both
				// branches end with a fresh LoadDiversList.
				if(  formMain.DiverList.Count == 1)
					SetAsCurrent(newDiver.ID);
				else
					LoadDiversList();
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "menuItemNew_Click", ex.ToString());
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			menuItemNew_Click(sender, e);
		}

		/// <summary>
		/// Deletes the first selected diver only after the user answers Yes; with no selection
		/// nothing happens.
		/// </summary>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			try    
			{
				System.Windows.Forms.DialogResult rs = System.Windows.Forms.MessageBox.Show("Do you want to delete the diver?",
					"Confirm Delete", System.Windows.Forms.MessageBoxButtons.YesNo,
					MessageBoxIcon.None,
					MessageBoxDefaultButton.Button1);

				if(rs == System.Windows.Forms.DialogResult.Yes)
				{
					if(listViewDivers.SelectedIndices.Count > 0)
					{
						int ind = listViewDivers.SelectedIndices[0];

						int DiverId;
						// An item's Text holds the diver ID set in LoadDiversList, not its
						// position; for example, the item at index 0 with Text "7" deletes diver
						// 7.
						DiverId = int.Parse(listViewDivers.Items[ind].Text);

						formMain.DiverList.deleteDiver( DiverId);
						// The item is removed in place instead of reloading the list, so the rest
						// of the list keeps its order and icons.
						listViewDivers.Items.Remove(listViewDivers.Items[ind]);

						// so find the next one to set as current
						if(formMain.DiverList.getCurrentDiver() == DiverId)
							if( formMain.DiverList.Count > 0)
								SetAsCurrent(formMain.DiverList.getDiver(0).ID);
							else
								formMain.DiverList.setCurrentDiver(-1);
					}
				}
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "menuItemDelete_Click", ex.ToString());
			}
		}

		/// <summary>
		/// Captures the current diver for the Closing comparison and fills the list. One-click
		/// activation makes a single tap on an item set that diver as current through ItemActivate.
		/// </summary>
		private void formPPCDivers_Load(object sender, System.EventArgs e)
		{
			try    
			{
				currentDiver = formMain.DiverList.getCurrentDiver();

				LoadDiversList();

				this.listViewDivers.Activation = System.Windows.Forms.ItemActivation.OneClick;
				this.Visible = true;
				pForm.Hide();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "formPPCDivers", ex.ToString());
			}

		}

		/// <summary>
		/// Rebuilds every item from DiverList. Both the item Text and the second column hold the
		/// ID, and the icon shows whether the diver is current.
		/// </summary>
		private void LoadDiversList()
		{
			try    
			{
				listViewDivers.Items.Clear();

				for(int cnt = 0; cnt < (formMain.DiverList.Count); cnt++)
				{
					System.Windows.Forms.ListViewItem LVItem;

					PPCDiver Div = formMain.DiverList.getDiver(cnt);

					LVItem = new System.Windows.Forms.ListViewItem(Div.ID.ToString());
					if( formMain.DiverList.getCurrentDiver() == Div.ID)
						LVItem.ImageIndex = 0;
					else
						LVItem.ImageIndex = 1;

					LVItem.SubItems.Add(Div.ID.ToString());
					LVItem.SubItems.Add(Div.DiverName);
					listViewDivers.Items.Add(LVItem);
				}
				// if a column was clicked, keep the list sorted by it
				if((clickedCol != null) && (column != -1))
				{
					SortList();
				}
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "LoadDiversList", ex.ToString());
			}
		}

		/// <summary>
		/// The last clicked header and its index, kept so LoadDiversList can sort again after each
		/// rebuild.
		/// </summary>
		ColHeader clickedCol;
		int column = -1;

		/// <summary>
		/// Wraps each item with the sort column index, sorts with the header's current ascending
		/// flag, then clears the list and adds the items back in order. Unlike the ColumnClick
		/// handler, it keeps the direction as it is.
		/// </summary>
		private void SortList()
		{
			int itemCount = listViewDivers.Items.Count;
			// BeginUpdate and EndUpdate wrap the clear-and-refill so the list is not redrawn once
			// per item.
			listViewDivers.BeginUpdate();

			ArrayList sortArray = new ArrayList();
			for(int i = 0; i < itemCount; i++)
				sortArray.Add(new SortWrapper(listViewDivers.Items[i], this.column));
			sortArray.Sort(0, sortArray.Count, new SortWrapper.SortComparer(clickedCol.ascending));

			// and then
			listViewDivers.Items.Clear();
			for(int i = 0; i < itemCount; i++)
				listViewDivers.Items.Add(((SortWrapper)sortArray[i]).sortItem);

			listViewDivers.EndUpdate();

		}

		private void listViewDivers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Indices follow the order items were added: 2 is Edit, 3 is Delete and 5 is Set as
		/// Current, while 1 and 4 are separators. These three need a selection, so they are
		/// disabled without one; New at index 0 always stays enabled.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			try    
			{
				if(listViewDivers.SelectedIndices.Count == 0)
				{
					contextMenu1.MenuItems[2].Enabled = false;
					contextMenu1.MenuItems[3].Enabled = false;
					contextMenu1.MenuItems[5].Enabled = false;
				}
				else
				{
					contextMenu1.MenuItems[2].Enabled = true;
					contextMenu1.MenuItems[3].Enabled = true;
					contextMenu1.MenuItems[5].Enabled = true;
				}
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "contextMenu1_Popup", ex.ToString());
				System.Console.WriteLine(ex.ToString());
			}
		}

		private void listViewDivers_EnabledChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// With one-click activation, tapping an item sets that diver as current.
		/// </summary>
		private void listViewDivers_ItemActivate(object sender, System.EventArgs e)
		{
			menuItemCurrent_Click(sender, e);
		}

		private void listViewDivers_Validated(object sender, System.EventArgs e)
		{
		}

		private void listViewDivers_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		}

		private void listViewDivers_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
		}

		private void listViewDivers_ParentChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Edits the first selected diver in the shared dialog and then reloads the list to show
		/// any changes. The wait cursor is set before the selection check, so it is set even when
		/// nothing is selected.
		/// </summary>
		private void menuItemUpdate_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			if(this.listViewDivers.SelectedIndices.Count > 0)
			{
				try    
				{
					formPPCDiver fDiver;
					int ind = listViewDivers.SelectedIndices[0];

					System.Windows.Forms.ListViewItem LVItem = listViewDivers.Items[ind];
					int diverId;

					// The ID from the item Text is looked up with getIdDiver, so the result does
					// not depend on the list being sorted.
					diverId = int.Parse(LVItem.Text);
					// diverId is now an argument to getIdDiver not the position in the arraylist

					PPCDiver Div = formMain.DiverList.getIdDiver(diverId);

					// The dialog is cached on first use and reused later, the same way as in
					// menuItemNew_Click.
					if( formMain.fDiver == null)
					{
						fDiver = new formPPCDiver();
						formMain.fDiver = fDiver; // store for later.
						fDiver.InitForm(Div, this);
						// get the answer back
						fDiver.ShowDialog();
					}
					else
					{
						fDiver = formMain.fDiver;
						fDiver.InitForm(Div, this);
						// get the answer back
						fDiver.ShowDialog();
						fDiver.Hide();
					}
					LoadDiversList();
				}
				catch(Exception ex)
				{
					Log.WriteLog("formPPCDivers", "menuItemUpdate_Click", ex.ToString());
					System.Console.WriteLine(ex.ToString());
				}
			}
		}
		// set as current Diver
		private void menuItemCurrent_Click(object sender, System.EventArgs e)
		{
			if(this.listViewDivers.SelectedIndices.Count > 0)
			{
				try    
				{
					int ind = listViewDivers.SelectedIndices[0];

					System.Windows.Forms.ListViewItem LVItem = listViewDivers.Items[ind];
					int diverId;

					diverId = int.Parse(LVItem.Text);
					// diverId is now an argument to getIdDiver not the position in the arraylist

					SetAsCurrent(diverId);
				}
				catch(Exception ex)    
				{
					Log.WriteLog("formPPCDivers", "menuItemCurrent_Click", ex.ToString());;
				}
			}
		}

		/// <summary>
		/// Updates the current diver in DiverList and then rebuilds the list so image 0 moves to
		/// that diver.
		/// </summary>
		private void SetAsCurrent(int diverId)
		{
			try    
			{
				formMain.DiverList.setCurrentDiver(diverId);

				LoadDiversList();
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "SetAsCurrent", ex.ToString());
			}
		}


		/// <summary>
		/// Records whether the current diver changed while the form was open, then shows the parent
		/// form again.
		/// </summary>
		private void formPPCDivers_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try    
			{
				if(currentDiver == formMain.DiverList.getCurrentDiver())
					bSameDiver = true;
				else
					bSameDiver = false;

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				pForm.Show();
			}
			catch(Exception ex)    
			{
				Log.WriteLog("formPPCDivers", "formPPCDivers_Closing", ex.ToString());
			}
		}

		private void formPPCDivers_EnabledChanged(object sender, System.EventArgs e)
		{
		}

		// event when the column header is clicked
		private void listViewDivers_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// The cast holds because InitializeComponent adds every column to listViewDivers as a
			// ColHeader.
			clickedCol = (ColHeader) this.listViewDivers.Columns[e.Column];
			// set the global member
			column = e.Column;

			clickedCol.ascending = !clickedCol.ascending;

			int itemCount = this.listViewDivers.Items.Count;
			this.listViewDivers.BeginUpdate();

			ArrayList sortArray = new ArrayList();
			for(int i = 0; i < itemCount; i++)
				sortArray.Add(new SortWrapper(this.listViewDivers.Items[i], e.Column));
			sortArray.Sort(0, sortArray.Count, new SortWrapper.SortComparer(clickedCol.ascending));

			listViewDivers.Items.Clear();
			for(int i = 0; i < itemCount; i++)
				listViewDivers.Items.Add(((SortWrapper)sortArray[i]).sortItem);

			this.listViewDivers.EndUpdate();
		}
	}
}
