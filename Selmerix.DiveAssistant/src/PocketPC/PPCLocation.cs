/*
 * Represents one Location row with its owner's id and name, and owns that location's dive sites.
 * The sites are loaded lazily into a PPCDiveSites list keyed on this location's ID. Sites are
 * added, found by ID and removed only through that one cached list. DeleteDiveSite also deletes
 * the table row, while RemoveDiveSite only drops the site from the list.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// A location of a diver with its dive sites, stored in the table Location.
	/// </summary>
	public class PPCLocation : LoadableObject
	{
		protected int mDiverId;
		protected string mLocation;
		protected PPCDiveSites mDiveSites;

		public PPCLocation(int anID, int aDiverId)
		{
			// The diver id is stored after Construct, so a new location carries its owner into the
			// INSERT. When doLoad finds the row, it replaces that id with the stored one.
			Construct(anID);
			mDiverId = aDiverId;
		}

		protected override void doLoad()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT DiverId, Location FROM Location WHERE ID=@p0", ID);
			try
			{
				if (reader.Read())
				{
					mDiverId = PPCTableConnection.getInt(reader, 0);
					mLocation = PPCTableConnection.getString(reader, 1);
				}
			}
			finally
			{
				reader.Close();
			}
		}

		protected override void doSave()
		{
			// Both branches stamp LastUpdated with the current time; the values must follow the
			// order of the @p placeholders.
			if (isNewObject)
				PPCTableConnection.Execute("INSERT INTO Location (DiverId, Location, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3)",
					mDiverId, mLocation, DateTime.Now, ID);
			else
				PPCTableConnection.Execute("UPDATE Location SET DiverId=@p0, Location=@p1, LastUpdated=@p2 WHERE ID=@p3",
					mDiverId, mLocation, DateTime.Now, ID);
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
				isDirty = true;
				mDiverId = value;
			}
		}

		/// <summary>
		/// Name of the location.
		/// </summary>
		public string location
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

		#endregion

		#region Dive sites

		private PPCDiveSites DiveSites
		{
			get
			{
				// Built on first use with this location's ID and then reused, so adds and removes
				// all reach the same list.
				if (mDiveSites == null)
					mDiveSites = new PPCDiveSites(ID);
				return mDiveSites;
			}
		}

		public int DiveSitesCount
		{
			get { return DiveSites.Count; }
		}

		public PPCDiveSite getDiveSite(int index)
		{
			return DiveSites.getDiveSite(index);
		}

		public PPCDiveSite getIdDiveSite(int id)
		{
			// Linear scan over the loaded sites; the result is null when no site has the id.
			for (int i = 0; i < DiveSitesCount; i++)
				if (getDiveSite(i).ID == id)
					return getDiveSite(i);
			return null;
		}

		public void AddDiveSite(PPCDiveSite aDiveSite)
		{
			DiveSites.Add(aDiveSite);
		}

		public void DeleteDiveSite(int id)
		{
			// The row is deleted first, and then the matching list entry is removed.
			PPCTableConnection.Execute("DELETE FROM DiveSite WHERE ID=@p0", id);
			DiveSites.Remove(getIdDiveSite(id));
		}

		/// <summary>
		/// Takes a dive site that moved to another location out of this location's list.
		/// </summary>
		public void RemoveDiveSite(PPCDiveSite aDiveSite)
		{
			// Touches only the in-memory list, because the site's row still exists under its new
			// location.
			DiveSites.Remove(aDiveSite);
		}

		#endregion
	}
}
