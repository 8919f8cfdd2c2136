/*
 * Maps one row of the Dive table to properties through the LoadableObject cycle: getters load the
 * row on first read, setters mark the dive dirty, and Save in the base class runs doSave to insert
 * or update by ID. doLoad and doSave read and write the row through PPCTableConnection. Duplicate
 * builds an unsaved copy under a fresh ID.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A dive of a diver, stored in the table Dive.
	/// </summary>
	public class PPCDive : LoadableObject
	{
		protected int mDiverId;
		protected int mDiveNo;
		protected DateTime mDiveDate = DateTime.Today;
		protected string mLocation = "";
		/// <summary>
		/// Stays null on a new dive until set; a NULL column read by doLoad becomes an empty
		/// string.
		/// </summary>
		protected string mUnit;
		/// <summary>
		/// The dive is in the database.
		/// </summary>
		protected bool mIsSaved = false;

		public PPCDive(int anID, int aDiverId)
		{
			Construct(anID);
			// For an existing dive this diver ID is replaced when doLoad reads the row.
			mDiverId = aDiverId;
		}

		protected override void doLoad()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT DiverId, DiveNo, DiveDate, Location, Unit FROM Dive WHERE ID=@p0", ID);
			try
			{
				// When no row has this ID the fields keep their defaults and IsSaved stays false.
				if (reader.Read())
				{
					mDiverId = PPCTableConnection.getInt(reader, 0);
					mDiveNo = PPCTableConnection.getInt(reader, 1);
					mDiveDate = PPCTableConnection.getDateTime(reader, 2);
					mLocation = PPCTableConnection.getString(reader, 3);
					mUnit = PPCTableConnection.getString(reader, 4);
					mIsSaved = true;
				}
			}
			finally
			{
				reader.Close();
			}
		}

		protected override void doSave()
		{
			// Both branches stamp LastUpdated with the current time and pass ID last, as @p6.
			if (isNewObject)
				PPCTableConnection.Execute("INSERT INTO Dive (DiverId, DiveNo, DiveDate, Location, Unit, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
					mDiverId, mDiveNo, mDiveDate, mLocation, mUnit, DateTime.Now, ID);
			else
				PPCTableConnection.Execute("UPDATE Dive SET DiverId=@p0, DiveNo=@p1, DiveDate=@p2, Location=@p3, Unit=@p4, LastUpdated=@p5 WHERE ID=@p6",
					mDiverId, mDiveNo, mDiveDate, mLocation, mUnit, DateTime.Now, ID);
			mIsSaved = true;
		}

		/// <summary>
		/// A new, unsaved copy of the dive with its own ID.
		/// </summary>
		public PPCDive Duplicate()
		{
			PPCDive copy = new PPCDive(-1, DiverId);
			copy.ProvideNewID(PPCDives.getNextId());
			copy.DiveNo = DiveNo;
			copy.DiveDate = DiveDate;
			copy.Location = Location;
			copy.Unit = Unit;
			return copy;
		}

		#region Properties

		public int DiverId
		{
			get
			{
				EnsureLoaded();
				return mDiverId;
			}
			set
			{
				// isDirty is set before the field because setting it can run doLoad, which would
				// otherwise overwrite the new value.
				isDirty = true;
				mDiverId = value;
			}
		}

		public int DiveNo
		{
			get
			{
				EnsureLoaded();
				return mDiveNo;
			}
			set
			{
				isDirty = true;
				mDiveNo = value;
			}
		}

		public DateTime DiveDate
		{
			get
			{
				EnsureLoaded();
				return mDiveDate;
			}
			set
			{
				isDirty = true;
				mDiveDate = value;
			}
		}

		public string Location
		{
			get
			{
				EnsureLoaded();
				return mLocation;
			}
			set
			{
				isDirty = true;
				mLocation = value;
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

		public bool IsSaved
		{
			get
			{
				EnsureLoaded();
				return mIsSaved;
			}
			set
			{
				mIsSaved = value;
			}
		}

		#endregion
	}
}
