/*
 * Reads every SyncResult row once, in the constructor, keeping each row as a SyncResult and
 * folding it into a per-Type summary. Later changes to the table are not seen until a new instance
 * is built. Results are read by index; summaries come out in the order their Type first appeared.
 */
using System;
using System.Collections;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The results of the last synchronisation, as it recorded them in the table SyncResult.
	/// </summary>
	public class SyncResults
	{
		private ArrayList mResults = new ArrayList();
		/// <summary>
		/// Holds SyncResultSummary objects, at most one per Type, because AddToSummary only adds a
		/// summary when no existing one matches.
		/// </summary>
		private ArrayList mSummary = new ArrayList();

		public SyncResults()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT Type, ID, Success, Action, Direction, Description FROM SyncResult");
			try
			{
				while (reader.Read())
				{
					SyncResult result = new SyncResult();
					result.Type = PPCTableConnection.getString(reader, 0);
					result.ID = PPCTableConnection.getInt(reader, 1);
					result.Success = PPCTableConnection.getBool(reader, 2);
					result.Action = PPCTableConnection.getString(reader, 3);
					result.Direction = PPCTableConnection.getString(reader, 4);
					result.Description = PPCTableConnection.getString(reader, 5);
					mResults.Add(result);
					AddToSummary(result);
				}
			}
			finally
			{
				reader.Close();
			}
		}

		private void AddToSummary(SyncResult aResult)
		{
			SyncResultSummary summary = null;
			// Finds the summary whose Type equals the row's Type by case-sensitive string
			// equality.
			foreach (SyncResultSummary s in mSummary)
				if (s.Type == aResult.Type)
					summary = s;
			if (summary == null)
			{
				summary = new SyncResultSummary(aResult.Type);
				mSummary.Add(summary);
			}
			// Anything other than exactly "Upload", including null, counts as a download. Rows
			// (Dive, Upload, ok), (Dive, Download, failed) and (Weight, Upload, ok) give Dive 1
			// upload success and 1 download failure, and Weight 1 upload success.
			if (aResult.Direction == "Upload")
			{
				if (aResult.Success) summary.UploadSuccess++; else summary.UploadFail++;
			}
			else
			{
				if (aResult.Success) summary.DownloadSuccess++; else summary.DownloadFail++;
			}
		}

		#region Properties
		/// <summary>
		/// One SyncResultSummary per Type.
		/// </summary>
		public ArrayList Summary
		{
			get { return mSummary; }
		}

		public int Count
		{
			get { return mResults.Count; }
		}

		public SyncResult this[int index]
		{
			get { return (SyncResult)mResults[index]; }
		}
		#endregion
	}
}
