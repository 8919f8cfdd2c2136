/*
 * Lists the DiveSite rows whose LocationId equals one location's id, ordered by Name. The base
 * list builds a PPCDiveSite for each row id through CreateNewObject, and getDiveSite returns an
 * item by position once EnsureLoaded has run.
 */
using System;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The dive sites of one location, by name.
	/// </summary>
	public class PPCDiveSites : TablesLoadableObjectList
	{
		public PPCDiveSites(int aLocationId)
		{
			TableName = "DiveSite";
			IdColumnName = "ID";
			OrderByColumnName = "Name";
			restricted = true;
			RestrictionColumnName = "LocationId";
			RestrictionValue = aLocationId;
			Construct(aLocationId);
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			return new PPCDiveSite(anId);
		}

		public static int getNextId()
		{
			return PPCTableConnection.getNextId("DiveSite");
		}

		public PPCDiveSite getDiveSite(int index)
		{
			EnsureLoaded();
			// The cast holds because CreateNewObject only ever makes PPCDiveSite objects; the
			// index must lie between 0 and Count - 1.
			return (PPCDiveSite)ListContents[index];
		}
	}
}
