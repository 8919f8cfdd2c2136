/*
 * Shows the outcome of a sync on a Pocket PC form, with per-type counts on a Summary tab and one
 * row per synced record on a Details tab. InitForm must be called before the form loads, because
 * Load reads both the results and the calling form. Loading fills both lists and then hides the
 * calling form, and closing shows that form again. Clicking a column header reverses that header's
 * sort direction and rebuilds its list. When the on-screen keyboard opens, a scroll bar appears so
 * the tab content can slide up.
 */
using System;
using Microsoft.WindowsCE.Forms;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Selmerix.DiveAssistant.PocketPC {
    public class FormPPCSyncResults : Form {
        private Panel              panel4;
        private Panel              panelScroll;
        private VScrollBar         vScrollBarForm;
        private Label              label21;
        private TabControl         tabControl1;
        private TabPage            tabPageSummary;
        private TabPage            tabPageDetails;
        private ColumnHeader       columnHeaderSummaryType;
        private ColumnHeader       columnHeaderSummarySuccess;
        private ColumnHeader       columnHeaderSummaryFailed;
        private ColumnHeader       columnHeaderDetailType;
        private ColumnHeader       columnHeaderDetailsStatus;
        private PictureBox         pictureBox3;
        /// <summary>
        /// Set only by InitForm and read when the form loads.
        /// </summary>
        private SyncResults        pResults;
        private ListView           listViewSummary;
        private ListView           listViewDetails;
        private ColumnHeader       columnHeaderDetailsID;
        private InputPanel         inputPanel1;
        /// <summary>
        /// The form this one replaces on screen: hidden on load and shown again on closing.
        /// </summary>
        private Form               pForm;
        private ColHeader          clickedColSummary;
        private ColHeader          clickedColDetails;
        /// <summary>
        /// Stays -1 until a column of that list is clicked, then holds the clicked column index.
        /// </summary>
        private int                columnSummary  = -1;
        private int                columnDetails  = -1;

        public FormPPCSyncResults() => InitializeComponent();

        protected override void Dispose(bool disposing) => base.Dispose(disposing);

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormPPCSyncResults));
            this.panel4                  = new Panel();
            this.panelScroll             = new Panel();
            this.tabControl1             = new TabControl();
            this.tabPageSummary          = new TabPage();
            this.listViewSummary         = new ListView();
            this.columnHeaderSummaryType    = new ColHeader("Type", 70, HorizontalAlignment.Left, true);
            this.columnHeaderSummarySuccess = new ColHeader("Success", 60, HorizontalAlignment.Left, true);
            this.columnHeaderSummaryFailed  = new ColHeader("Failed", 60, HorizontalAlignment.Left, true);
            this.tabPageDetails          = new TabPage();
            this.listViewDetails         = new ListView();
            this.columnHeaderDetailType   = new ColHeader("Type", 90, HorizontalAlignment.Left, true);
            this.columnHeaderDetailsID    = new ColHeader("ID", 40, HorizontalAlignment.Left, true);
            this.columnHeaderDetailsStatus = new ColHeader("Success", 60, HorizontalAlignment.Left, true);
            this.vScrollBarForm          = new VScrollBar();
            this.label21                 = new Label();
            this.pictureBox3             = new PictureBox();
            this.inputPanel1             = new InputPanel();

            this.panel4.Controls.Add(this.panelScroll);
            this.panel4.Controls.Add(this.vScrollBarForm);
            this.panel4.Location = new Point(0, 24);
            this.panel4.Size     = new Size(240, 251);

            this.panelScroll.Controls.Add(this.tabControl1);
            this.panelScroll.Size = new Size(224, 251);

            this.tabControl1.Controls.Add(this.tabPageSummary);
            this.tabControl1.Controls.Add(this.tabPageDetails);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size          = new Size(240, 248);

            this.tabPageSummary.Controls.Add(this.listViewSummary);
            this.tabPageSummary.Location = new Point(4, 4);
            this.tabPageSummary.Size     = new Size(232, 222);
            this.tabPageSummary.Text     = "Summary";

            this.listViewSummary.Columns.Add(this.columnHeaderSummaryType);
            this.listViewSummary.Columns.Add(this.columnHeaderSummarySuccess);
            this.listViewSummary.Columns.Add(this.columnHeaderSummaryFailed);
            this.listViewSummary.FullRowSelect = true;
            this.listViewSummary.Location      = new Point(8, 0);
            this.listViewSummary.Size          = new Size(208, 216);
            this.listViewSummary.View          = View.Details;
            this.listViewSummary.ColumnClick  += new ColumnClickEventHandler(this.listViewSummary_ColumnClick);

            this.columnHeaderSummaryType.Text  = "Type";
            this.columnHeaderSummaryType.Width = 70;
            this.columnHeaderSummarySuccess.Text  = "Success";
            this.columnHeaderSummarySuccess.Width = 60;
            this.columnHeaderSummaryFailed.Text  = "Failed";
            this.columnHeaderSummaryFailed.Width = 60;

            this.tabPageDetails.Controls.Add(this.listViewDetails);
            this.tabPageDetails.Location = new Point(4, 4);
            this.tabPageDetails.Size     = new Size(232, 222);
            this.tabPageDetails.Text     = "Details";

            this.listViewDetails.Columns.Add(this.columnHeaderDetailType);
            this.listViewDetails.Columns.Add(this.columnHeaderDetailsID);
            this.listViewDetails.Columns.Add(this.columnHeaderDetailsStatus);
            this.listViewDetails.FullRowSelect = true;
            this.listViewDetails.Location      = new Point(8, 0);
            this.listViewDetails.Size          = new Size(208, 216);
            this.listViewDetails.View          = View.Details;
            this.listViewDetails.ColumnClick  += new ColumnClickEventHandler(this.listViewDetails_ColumnClick);

            this.columnHeaderDetailType.Text   = "Type";
            this.columnHeaderDetailType.Width  = 90;
            this.columnHeaderDetailsID.Text    = "ID";
            this.columnHeaderDetailsID.Width   = 40;
            this.columnHeaderDetailsStatus.Text  = "Success";
            this.columnHeaderDetailsStatus.Width = 60;

            this.vScrollBarForm.Location = new Point(224, 0);
            this.vScrollBarForm.Maximum  = 91;
            this.vScrollBarForm.Size     = new Size(13, 160);
            this.vScrollBarForm.Visible  = false;
            this.vScrollBarForm.ValueChanged += new EventHandler(this.vScrollBarForm_ValueChanged);

            this.label21.Font      = new Font("Arial", 9.75f, FontStyle.Bold);
            this.label21.ForeColor = System.Drawing.Color.FromArgb(130, 152, 210);
            this.label21.Location  = new Point(26, 4);
            this.label21.Size      = new Size(110, 16);
            this.label21.Text      = "Sync Results";

            this.pictureBox3.Image    = (Image)resources.GetObject("pictureBox3.Image");
            this.pictureBox3.Location = new Point(2, 2);
            this.pictureBox3.Size     = new Size(24, 20);

            this.inputPanel1.EnabledChanged += new EventHandler(this.inputPanel1_EnabledChanged);

            this.ClientSize  = new Size(240, 280);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.label21);
            this.Controls.Add(this.pictureBox3);
            this.Icon        = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text        = "Dive Assistant";
            this.Closing    += new CancelEventHandler(this.FormPPCSyncResults_Closing);
            this.Load       += new EventHandler(this.FormPPCSyncResults_Load);
        }

        private void FormPPCSyncResults_Load(object sender, EventArgs e)
        {
            ArrayList arrayList = this.pResults.Summary;
            this.listViewSummary.Items.Clear();
            foreach (SyncResultSummary syncResultSummary in arrayList) {
                ListViewItem listViewItem = new ListViewItem(syncResultSummary.Type);
                // Each cell reads "upload/download", so 3 successful uploads and 1 successful
                // download show as "3/1".
                listViewItem.SubItems.Add(syncResultSummary.UploadSuccess.ToString() + "/" + syncResultSummary.DownloadSuccess.ToString());
                listViewItem.SubItems.Add(syncResultSummary.UploadFail.ToString()    + "/" + syncResultSummary.DownloadFail.ToString());
                this.listViewSummary.Items.Add(listViewItem);
            }
            this.listViewDetails.Items.Clear();
            if (this.pResults != null) {
                for (int i = 0; i < this.pResults.Count; i++) {
                    SyncResult syncResult = this.pResults[i];
                    ListViewItem listViewItem;
                    // Any Direction other than exactly "Upload" is labelled as a download.
                    if (syncResult.Direction == "Upload")
                        listViewItem = new ListViewItem(syncResult.Type + "(Upload)");
                    else
                        listViewItem = new ListViewItem(syncResult.Type + "(Download)");
                    listViewItem.SubItems.Add(syncResult.ID.ToString());
                    listViewItem.SubItems.Add(syncResult.Success.ToString());
                    this.listViewDetails.Items.Add(listViewItem);
                }
            }
            // This form is made visible before the caller is hidden, so a form is on screen
            // throughout.
            this.Visible = true;
            this.pForm.Hide();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Stores the calling form and the results; both are used by Load and by Closing.
        /// </summary>
        public void InitForm(Form aForm, SyncResults aResults)
        {
            this.pForm    = aForm;
            this.pResults = aResults;
        }

        private void FormPPCSyncResults_Closing(object sender, CancelEventArgs e) => this.pForm.Show();

        private void inputPanel1_EnabledChanged(object sender, EventArgs e)
        {
            if (this.inputPanel1.Enabled) {
                this.vScrollBarForm.Minimum = 0;
                // The scroll range covers the keyboard height plus 10 pixels, so an 80-pixel
                // keyboard gives a maximum of 90.
                this.vScrollBarForm.Maximum = this.inputPanel1.Bounds.Height + 10;
                this.vScrollBarForm.Value   = 0;
                this.vScrollBarForm.Visible = true;
            } else {
                // Moves the content back to its resting place, because hiding the bar alone would
                // leave it scrolled.
                this.panelScroll.Top        = 0;
                this.vScrollBarForm.Value   = 0;
                this.vScrollBarForm.Visible = false;
            }
        }

        /// <summary>
        /// Moves the panel up by the scroll value, so a value of 30 puts its top at -30.
        /// </summary>
        private void vScrollBarForm_ValueChanged(object sender, EventArgs e) => this.panelScroll.Top = -1 * this.vScrollBarForm.Value;

        private void listViewSummary_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ColHeader colHeader = (ColHeader)this.listViewSummary.Columns[e.Column];
            this.clickedColSummary = colHeader;
            this.columnSummary     = e.Column;
            // Each click on a column flips that header's stored direction, so repeated clicks
            // alternate the order.
            colHeader.ascending    = !colHeader.ascending;
            int count = this.listViewSummary.Items.Count;
            this.listViewSummary.BeginUpdate();
            ArrayList arrayList = new ArrayList();
            // Each item is wrapped with the clicked column index, so the comparer can order rows
            // by that column's text.
            for (int i = 0; i < count; i++)
                arrayList.Add(new SortWrapper(this.listViewSummary.Items[i], e.Column));
            arrayList.Sort(0, arrayList.Count, new SortWrapper.SortComparer(this.clickedColSummary.ascending));
            // The list is cleared and refilled in sorted order. BeginUpdate and EndUpdate hold
            // back repainting until all rows are back.
            this.listViewSummary.Items.Clear();
            for (int i = 0; i < count; i++)
                this.listViewSummary.Items.Add(((SortWrapper)arrayList[i]).sortItem);
            this.listViewSummary.EndUpdate();
        }

        private void listViewDetails_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Works like the summary handler, but reads the sort direction from the local header
            // rather than a stored field.
            ColHeader colHeader = (ColHeader)this.listViewDetails.Columns[e.Column];
            this.columnDetails  = e.Column;
            colHeader.ascending = !colHeader.ascending;
            int count = this.listViewDetails.Items.Count;
            this.listViewDetails.BeginUpdate();
            ArrayList arrayList = new ArrayList();
            for (int i = 0; i < count; i++)
                arrayList.Add(new SortWrapper(this.listViewDetails.Items[i], e.Column));
            arrayList.Sort(0, arrayList.Count, new SortWrapper.SortComparer(colHeader.ascending));
            this.listViewDetails.Items.Clear();
            for (int i = 0; i < count; i++)
                this.listViewDetails.Items.Add(((SortWrapper)arrayList[i]).sortItem);
            this.listViewDetails.EndUpdate();
        }
    }
}
