/*
 * Runs the desktop synchronisation program on the test database and a second file, then checks the
 * Sync Results screen and the SyncResults class built from the SyncResult rows. The first test
 * uploads a diver, a dive and a weight. It then edits the dive on the desktop side with a later
 * LastUpdated, so that the second run downloads it. The second test writes SyncResult rows by hand
 * and checks how the summary counts them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Selmerix.DiveAssistant.PocketPC;
using Selmerix.DiveTables.PocketPC;
using Xunit;
using static Tests.DiveAssistant.DiveScreens;

namespace Tests.DiveAssistant
{
	/// <summary>
	/// The Sync Results screen over what the ActiveSync desktop stand-in recorded, and the summary's counts.
	/// </summary>
	public class SyncResultsTests : DiveDatabase
	{
		private FormPPCSyncResults OpenSyncResults()
		{
			FormPPCSyncResults results = new FormPPCSyncResults();
			// A new SyncResults is read each time the screen opens, after the run it reports.
			results.InitForm(new Form(), new SyncResults());
			results.Show();
			return results;
		}

		/// <summary>
		/// Runs the desktop side of ActiveSync on the device database and a desktop database, as its README says.
		/// </summary>
		private void Synchronise(string desktop)
		{
			// The device file comes first and the desktop file second, and a return value of 0 is
			// expected.
			Assert.Equal(0, Selmerix.ActiveSyncDesktop.Program.Main(new[] { DbFile, desktop }));
		}

		[Fact]
		public void SyncResultsShowWhatWentUpAndWhatCameDown()
		{
			string desktop = DbFile + ".desktop";
			PPCDiver diver = CurrentDiver("Anna");
			PPCDive dive = new PPCDive(-1, diver.ID);
			dive.ProvideNewID(PPCDives.getNextId());
			dive.Location = "Malta";
			dive.Save();
			PPCWeight weight = new PPCWeight(-1, diver.ID);
			weight.ProvideNewID(PPCWeights.getNextId());
			weight.Type = "Salt";
			weight.LastUpdated = DateTime.Now;
			weight.Save();
			Synchronise(desktop);

			FormPPCSyncResults results = OpenSyncResults();
			ListView summary = Field<ListView>(results, "listViewSummary");
			Assert.Equal(new[] { "Diver", "Dive", "Weight" }, Column(summary, 0));
			// After one upload each, every type shows '1/0'.
			Assert.Equal(new[] { "1/0", "1/0", "1/0" }, Column(summary, 1));
			Call(results, "listViewSummary_ColumnClick", null, new ColumnClickEventArgs(0));
			// Descending by name gives Weight, Diver, Dive, since "Diver" sorts after "Dive".
			Assert.Equal(new[] { "Weight", "Diver", "Dive" }, Column(summary, 0));
			ListView details = Field<ListView>(results, "listViewDetails");
			Call(results, "listViewDetails_ColumnClick", null, new ColumnClickEventArgs(0));
			Assert.Equal("Weight(Upload)", Column(details, 0)[0]);
			results.Close();

			using (SqliteConnection connection = new SqliteConnection("Data Source=" + desktop))
			{
				connection.Open();
				// The LastUpdated, written as 'yyyy-MM-dd HH:mm:ss', is one minute ahead, so the
				// test expects the desktop's dive to be newer and the next run to download it.
				new SqliteCommand("UPDATE Dive SET Location='Gozo', LastUpdated='" + DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss") + "'", connection).ExecuteNonQuery();
			}
			Synchronise(desktop);
			results = OpenSyncResults();
			// The second screen lists just the dive's download, and after Restart the device holds
			// Gozo.
			Assert.Equal(new[] { "Dive(Download)" }, Column(Field<ListView>(results, "listViewDetails"), 0));
			Restart();
			Assert.Equal("Gozo", formMain.DiveList.getDive(0).Location);
			File.Delete(desktop);
		}

		[Fact]
		public void SummaryCountsEachTypesUploadsAndDownloadsBySuccess()
		{
			// Each row gives Type, ID, Success and Direction. Dive has two successful uploads (ids
			// 1 and 4), one failed upload (2) and one successful download (3); Weight has one
			// failed download.
			string[] rows = { "'Dive', 1, 1, 'Upload'", "'Dive', 2, 0, 'Upload'", "'Dive', 3, 1, 'Download'", "'Dive', 4, 1, 'Upload'",
				"'Weight', 1, 0, 'Download'" };
			foreach (string row in rows)
				PPCTableConnection.Execute("INSERT INTO SyncResult (Type, ID, Success, Direction) VALUES (" + row + ")");
			SyncResults results = new SyncResults();
			Assert.Equal(5, results.Count);
			SyncResultSummary dive = (SyncResultSummary)results.Summary[0];
			SyncResultSummary weight = (SyncResultSummary)results.Summary[1];
			// The test expects Dive at index 0 and Weight at index 1, with their counts in the
			// order UploadSuccess, DownloadSuccess, UploadFail, DownloadFail.
			Assert.Equal(new object[] { "Dive", 2, 1, 1, 0 }, new object[] { dive.Type, dive.UploadSuccess, dive.DownloadSuccess, dive.UploadFail, dive.DownloadFail });
			Assert.Equal(new object[] { "Weight", 0, 0, 0, 1 }, new object[] { weight.Type, weight.UploadSuccess, weight.DownloadSuccess, weight.UploadFail, weight.DownloadFail });
		}
	}
}
