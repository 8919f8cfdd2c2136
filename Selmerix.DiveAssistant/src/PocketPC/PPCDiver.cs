/*
 * Keeps one diver's name, password and unit, read from the Diver row with the same ID and written
 * back by INSERT or UPDATE. Each getter calls EnsureLoaded before it returns its field, and each
 * setter sets isDirty, so loading and saving go through the LoadableObject members these calls
 * reach. IsSaved shows whether the diver's row has been written yet.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A diver, stored in the table Diver.
	/// </summary>
	public class PPCDiver : LoadableObject
	{
		protected string mDiverName;
		protected string mPassword;
		/// <summary>
		/// Units the diver works in: "Metric" or "Imperial".
		/// </summary>
		protected string mUnit = "Metric";

		public PPCDiver(int anID)
		{
			Construct(anID);
		}

		protected override void doLoad()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT DiverName, Password, Unit FROM Diver WHERE ID=@p0", ID);
			try
			{
				// When no row has this ID, the fields keep their current values, so a new diver
				// still reads Unit as "Metric".
				if (reader.Read())
				{
					mDiverName = PPCTableConnection.getString(reader, 0);
					mPassword = PPCTableConnection.getString(reader, 1);
					mUnit = PPCTableConnection.getString(reader, 2);
				}
			}
			finally
			{
				reader.Close();
			}
		}

		protected override void doSave()
		{
			// isNewObject picks INSERT or UPDATE. Both stamp LastUpdated with the device's current
			// time on every save, and the values must stay in the order of @p0 to @p4.
			if (isNewObject)
				PPCTableConnection.Execute("INSERT INTO Diver (DiverName, Password, Unit, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3, @p4)",
					mDiverName, mPassword, mUnit, DateTime.Now, ID);
			else
				PPCTableConnection.Execute("UPDATE Diver SET DiverName=@p0, Password=@p1, Unit=@p2, LastUpdated=@p3 WHERE ID=@p4",
					mDiverName, mPassword, mUnit, DateTime.Now, ID);
		}

		#region Properties

		public string DiverName
		{
			get
			{
				EnsureLoaded();
				return mDiverName;
			}
			set
			{
				isDirty = true;
				mDiverName = value;
			}
		}

		public string password
		{
			get
			{
				EnsureLoaded();
				return mPassword;
			}
			set
			{
				isDirty = true;
				mPassword = value;
			}
		}

		public string Unit
		{
			get
			{
				EnsureLoaded();
				return mUnit;
			}
			set
			{
				isDirty = true;
				mUnit = value;
			}
		}

		/// <summary>
		/// The diver is in the database (the diver dialog's OK saved it).
		/// </summary>
		public bool IsSaved
		{
			get
			{
				// Reads the flag that doSave uses to choose INSERT, so it turns true once that
				// flag is cleared.
				return !isNewObject;
			}
		}

		#endregion
	}
}
