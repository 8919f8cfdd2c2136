/*
 * Lists one diver's Location rows ordered by name. Each item is a PPCLocation that carries the
 * diver id. Lookup works by position or by ID, and DeleteLocation removes the location's dive
 * sites, the location row and the list entry.
 */
using System;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The locations of one diver, by name.
	/// </summary>
	public class PPCLocations : TablesLoadableObjectList
	{
		public PPCLocations(int aDiverId)
		{
			TableName = "Location";
			IdColumnName = "ID";
			OrderByColumnName = "Location";
			restricted = true;
			RestrictionColumnName = "DiverId";
			RestrictionValue = aDiverId;
			Construct(aDiverId);
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			// RestrictionValue is the diver id given to the constructor.
			return new PPCLocation(anId, RestrictionValue);
		}

		public static int getNextId()
		{
			return PPCTableConnection.getNextId("Location");
		}

		public PPCLocation getLocation(int index)
		{
			EnsureLoaded();
			return (PPCLocation)ListContents[index];
		}

		public PPCLocation getIDLocation(int id)
		{
			for (int i = 0; i < Count; i++)
				if (getLocation(i).ID == id)
					return getLocation(i);
			return null;
		}

		/// <summary>
		/// Deletes a location with its dive sites.
		/// </summary>
		public void DeleteLocation(int id)
		{
			// The dive sites go first; otherwise DiveSite rows would be left pointing at a
			// LocationId that no longer exists.
			PPCTableConnection.Execute("DELETE FROM DiveSite WHERE LocationId=@p0", id);
			PPCTableConnection.Execute("DELETE FROM Location WHERE ID=@p0", id);
			Remove(getIDLocation(id));
		}
	}
}
