/*
 * Starts the app and shows the main menu screen. Main opens the database before the form runs, and
 * OpenDatabase builds the diver list and then the current diver's dive, location and weight lists
 * in static fields that the other screens read. Each button opens its screen as a modal dialog
 * under a wait cursor. The dive log, dive site and weight screens first require a current diver,
 * and returning from the diver screen rebuilds the lists when the diver changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The main window: opens the database and each screen, and holds what the screens share.
	/// </summary>
	public class formMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Button buttonDivers;
		private System.Windows.Forms.Button buttonDiveLog;
		private System.Windows.Forms.Button buttonDiveSites;
		private System.Windows.Forms.Button buttonWeights;
		private System.Windows.Forms.Button buttonSyncResults;

		#region Shared by the screens

		/// <summary>
		/// Created when the class is first used, so App.Path is available inside Main before the
		/// database opens.
		/// </summary>
		public static PPCApp App = new PPCApp();
		/// <summary>
		/// All divers.
		/// </summary>
		public static PPCDivers DiverList;
		/// <summary>
		/// The current diver's dives, locations and weights.
		/// </summary>
		public static PPCDives DiveList;
		public static PPCLocations LocationList;
		public static PPCWeights WeightList;
		/// <summary>
		/// Dialogs kept for reuse.
		/// </summary>
		public static formPPCDiver fDiver;
		public static formPPCDive fDive;
		public static formPPCLocations fLocations;
		public static formPPCStatistics pStats;

		#endregion

		/// <summary>
		/// Starts the Dive Assistant.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// The database must be open and the lists built before any button handler runs.
			OpenDatabase(App.Path + PPCTableConnection.DatabaseName);
			Application.Run(new formMain());
		}

		public formMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens the database (created on first start) and loads the divers and the current diver's lists.
		/// </summary>
		public static void OpenDatabase(string aFileName)
		{
			PPCTableConnection.Open(aFileName);
			// DiverList must exist before LoadDiverLists, which reads the current diver id through
			// it.
			DiverList = new PPCDivers();
			LoadDiverLists();
		}

		/// <summary>
		/// Loads the current diver's dives, locations and weights.
		/// </summary>
		public static void LoadDiverLists()
		{
			// When no current diver is stored, the id is -1. The three lists are then built for
			// -1, and each call replaces the previous list objects.
			int diverId = DiverList.getCurrentDiver();
			DiveList = new PPCDives(diverId);
			LocationList = new PPCLocations(diverId);
			WeightList = new PPCWeights(diverId);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelTitle = new System.Windows.Forms.Label();
			this.buttonDivers = new System.Windows.Forms.Button();
			this.buttonDiveLog = new System.Windows.Forms.Button();
			this.buttonDiveSites = new System.Windows.Forms.Button();
			this.buttonWeights = new System.Windows.Forms.Button();
			this.buttonSyncResults = new System.Windows.Forms.Button();
			// 
			// labelTitle
			// 
			this.labelTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold);
			this.labelTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(130)), ((System.Byte)(152)), ((System.Byte)(210)));
			this.labelTitle.Location = new System.Drawing.Point(8, 8);
			this.labelTitle.Size = new System.Drawing.Size(224, 20);
			this.labelTitle.Text = "Dive Assistant";
			// 
			// buttonDivers
			// 
			this.buttonDivers.Location = new System.Drawing.Point(20, 40);
			this.buttonDivers.Size = new System.Drawing.Size(200, 32);
			this.buttonDivers.Text = "Divers";
			this.buttonDivers.Click += new System.EventHandler(this.buttonDivers_Click);
			// 
			// buttonDiveLog
			// 
			this.buttonDiveLog.Location = new System.Drawing.Point(20, 80);
			this.buttonDiveLog.Size = new System.Drawing.Size(200, 32);
			this.buttonDiveLog.Text = "Dive Log";
			this.buttonDiveLog.Click += new System.EventHandler(this.buttonDiveLog_Click);
			// 
			// buttonDiveSites
			// 
			this.buttonDiveSites.Location = new System.Drawing.Point(20, 120);
			this.buttonDiveSites.Size = new System.Drawing.Size(200, 32);
			this.buttonDiveSites.Text = "Dive Sites";
			this.buttonDiveSites.Click += new System.EventHandler(this.buttonDiveSites_Click);
			// 
			// buttonWeights
			// 
			this.buttonWeights.Location = new System.Drawing.Point(20, 160);
			this.buttonWeights.Size = new System.Drawing.Size(200, 32);
			this.buttonWeights.Text = "Weights";
			this.buttonWeights.Click += new System.EventHandler(this.buttonWeights_Click);
			// 
			// buttonSyncResults
			// 
			this.buttonSyncResults.Location = new System.Drawing.Point(20, 200);
			this.buttonSyncResults.Size = new System.Drawing.Size(200, 32);
			this.buttonSyncResults.Text = "Sync Results";
			this.buttonSyncResults.Click += new System.EventHandler(this.buttonSyncResults_Click);
			// 
			// formMain
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.buttonDivers);
			this.Controls.Add(this.buttonDiveLog);
			this.Controls.Add(this.buttonDiveSites);
			this.Controls.Add(this.buttonWeights);
			this.Controls.Add(this.buttonSyncResults);
			this.Text = "Dive Assistant";
		}
		#endregion

		/// <summary>
		/// The current diver, or null (with a message) when there is none yet.
		/// </summary>
		private PPCDiver CurrentDiver()
		{
			// The result is null when no loaded diver has the stored id, for example while it is
			// still -1.
			PPCDiver diver = DiverList.getIdDiver(DiverList.getCurrentDiver());
			if (diver == null)
				MessageBox.Show("Please add a diver first.");
			return diver;
		}

		private void buttonDivers_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			formPPCDivers fDivers = new formPPCDivers(this);
			fDivers.ShowDialog();
			// The lists only need rebuilding when another diver became current in the diver
			// screen.
			if (!fDivers.isSameDiver)
				LoadDiverLists();
			Cursor.Current = Cursors.Default;
		}

		private void buttonDiveLog_Click(object sender, System.EventArgs e)
		{
			// Stops before the wait cursor is set, so the message shows with the normal cursor.
			if (CurrentDiver() == null)
				return;
			Cursor.Current = Cursors.WaitCursor;
			formPPCDiveLog fDiveLog = new formPPCDiveLog(this);
			fDiveLog.ShowDialog();
			Cursor.Current = Cursors.Default;
		}

		private void buttonDiveSites_Click(object sender, System.EventArgs e)
		{
			PPCDiver diver = CurrentDiver();
			if (diver == null)
				return;
			Cursor.Current = Cursors.WaitCursor;
			FormPPCDiveSites fDiveSites = new FormPPCDiveSites();
			fDiveSites.InitForm(diver, LocationList, this);
			fDiveSites.ShowDialog();
			Cursor.Current = Cursors.Default;
		}

		private void buttonWeights_Click(object sender, System.EventArgs e)
		{
			PPCDiver diver = CurrentDiver();
			if (diver == null)
				return;
			Cursor.Current = Cursors.WaitCursor;
			FormPPCWeight fWeight = new FormPPCWeight();
			fWeight.InitForm(this, diver);
			fWeight.ShowDialog();
			Cursor.Current = Cursors.Default;
		}

		private void buttonSyncResults_Click(object sender, System.EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			FormPPCSyncResults fResults = new FormPPCSyncResults();
			// A new SyncResults reads the SyncResult table afresh on each click; this screen needs
			// no current diver.
			fResults.InitForm(this, new SyncResults());
			fResults.ShowDialog();
			Cursor.Current = Cursors.Default;
		}
	}
}
