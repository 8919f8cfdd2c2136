/*
 * Maps one row of the DiveSite table to lazily loaded properties through the LoadableObject cycle:
 * getters call EnsureLoaded, setters mark the site dirty, and Save in the base class runs doSave
 * to insert or update by ID. Unlike the dive, LastUpdated is written as the caller set it, not
 * stamped on save.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A dive site of a location, stored in the table DiveSite.
	/// </summary>
	public class PPCDiveSite : LoadableObject
	{
		protected int mLocationId;
		/// <summary>
		/// Null on a new site until set; doLoad turns NULL columns into empty strings.
		/// </summary>
		protected string mName;
		protected string mDescription;
		protected DateTime mLastUpdated;

		public PPCDiveSite(int anID)
		{
			Construct(anID);
		}

		protected override void doLoad()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT LocationId, Name, Description, LastUpdated FROM DiveSite WHERE ID=@p0", ID);
			try
			{
				// A missing row leaves every field at its default.
				if (reader.Read())
				{
					mLocationId = PPCTableConnection.getInt(reader, 0);
					mName = PPCTableConnection.getString(reader, 1);
					mDescription = PPCTableConnection.getString(reader, 2);
					mLastUpdated = PPCTableConnection.getDateTime(reader, 3);
				}
			}
			finally
			{
				reader.Close();
			}
		}

		protected override void doSave()
		{
			if (isNewObject)
				PPCTableConnection.Execute("INSERT INTO DiveSite (LocationId, Name, Description, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3, @p4)",
					mLocationId, mName, mDescription, mLastUpdated, ID);
			else
				PPCTableConnection.Execute("UPDATE DiveSite SET LocationId=@p0, Name=@p1, Description=@p2, LastUpdated=@p3 WHERE ID=@p4",
					mLocationId, mName, mDescription, mLastUpdated, ID);
		}

		#region Properties

		public int LocationId
		{
			get
			{
				EnsureLoaded();
				return mLocationId;
			}
			set
			{
				// Marking dirty first lets any pending load finish before the new value is stored,
				// so the load cannot overwrite it.
				isDirty = true;
				mLocationId = value;
			}
		}

		public string Name
		{
			get
			{
				EnsureLoaded();
				return mName;
			}
			set
			{
				isDirty = true;
				mName = value;
			}
		}

		public string Description
		{
			get
			{
				EnsureLoaded();
				return mDescription;
			}
			set
			{
				isDirty = true;
				mDescription = value;
			}
		}

		public DateTime LastUpdated
		{
			get
			{
				EnsureLoaded();
				return mLastUpdated;
			}
			set
			{
				isDirty = true;
				mLastUpdated = value;
			}
		}

		#endregion
	}
}
