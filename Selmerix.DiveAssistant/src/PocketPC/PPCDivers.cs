using System;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// All divers, and which one is current (kept between runs).
	/// </summary>
	public class PPCDivers : TablesLoadableObjectList
	{
		public PPCDivers()
		{
			TableName = "Diver";
			IdColumnName = "ID";
			// Unlike the per-diver lists, no restriction column is set here, and rows come in ID
			// order.
			OrderByColumnName = "ID";
			Construct(0);
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			return new PPCDiver(anId);
		}

		public static int getNextId()
		{
			return PPCTableConnection.getNextId("Diver");
		}

		public PPCDiver getDiver(int index)
		{
			EnsureLoaded();
			return (PPCDiver)ListContents[index];
		}

		public PPCDiver getIdDiver(int id)
		{
			// Linear scan; returns null when no diver has this ID.
			for (int i = 0; i < Count; i++)
				if (getDiver(i).ID == id)
					return getDiver(i);
			return null;
		}

		/// <summary>
		/// Adds a new diver to the list once the diver dialog has saved it (a cancelled diver is left out).
		/// </summary>
		public void addDiver(PPCDiver aDiver)
		{
			if (aDiver.IsSaved)
				Add(aDiver);
		}

		/// <summary>
		/// Deletes a diver with all the diver's records.
		/// </summary>
		public void deleteDiver(int diverId)
		{
			// Dive sites belong to locations, not to divers, so they can only be found through the
			// diver's Location rows. They must therefore be deleted before those Location rows go.
			PPCTableConnection.Execute("DELETE FROM DiveSite WHERE LocationId IN (SELECT ID FROM Location WHERE DiverId=@p0)", diverId);
			foreach (string table in new string[] {"Dive", "Location", "Weight", "Qualification"})
				PPCTableConnection.Execute("DELETE FROM " + table + " WHERE DiverId=@p0", diverId);
			// Emergency is keyed by the diver's own ID, not by a DiverId column.
			PPCTableConnection.Execute("DELETE FROM Emergency WHERE ID=@p0", diverId);
			// The Diver row goes last, after every row that refers to it.
			PPCTableConnection.Execute("DELETE FROM Diver WHERE ID=@p0", diverId);
			Remove(getIdDiver(diverId));
		}

		public int getCurrentDiver()
		{
			// Returns -1 when no CurrentDiver setting exists. int.Parse throws FormatException if
			// the stored text is not an integer.
			return int.Parse(PPCTableConnection.getSetting("CurrentDiver", "-1"));
		}

		public void setCurrentDiver(int diverId)
		{
			// Stored as text and read back by getCurrentDiver.
			PPCTableConnection.setSetting("CurrentDiver", diverId.ToString());
		}
	}
}
