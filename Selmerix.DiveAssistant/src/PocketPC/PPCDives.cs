/*
 * Lists one diver's Dive rows, restricted on DiverId and ordered by DiveNo. Items are built by
 * CreateNewObject and found by position or by ID. getNextDiveNo suggests a number for a new entry,
 * and DeleteDive removes the row from the table and from the list.
 */
using System;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The dives of one diver, by dive number.
	/// </summary>
	public class PPCDives : TablesLoadableObjectList
	{
		public PPCDives(int aDiverId)
		{
			TableName = "Dive";
			IdColumnName = "ID";
			OrderByColumnName = "DiveNo";
			restricted = true;
			RestrictionColumnName = "DiverId";
			RestrictionValue = aDiverId;
			Construct(aDiverId);
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			// RestrictionValue holds the diver id from the constructor, so every dive the list
			// builds carries its owner.
			return new PPCDive(anId, RestrictionValue);
		}

		public static int getNextId()
		{
			return PPCTableConnection.getNextId("Dive");
		}

		/// <summary>
		/// The dive number after the highest in the log.
		/// </summary>
		public int getNextDiveNo()
		{
			// Starting at 0 ignores negative numbers. For dives numbered 3, 7 and 5 the result is
			// 8, and for an empty log it is 1.
			int max = 0;
			for (int i = 0; i < Count; i++)
				max = Math.Max(max, getDive(i).DiveNo);
			return max + 1;
		}

		public PPCDive getDive(int index)
		{
			EnsureLoaded();
			return (PPCDive)ListContents[index];
		}

		public PPCDive getIDDive(int id)
		{
			for (int i = 0; i < Count; i++)
				if (getDive(i).ID == id)
					return getDive(i);
			return null;
		}

		public void DeleteDive(int id)
		{
			PPCTableConnection.Execute("DELETE FROM Dive WHERE ID=@p0", id);
			Remove(getIDDive(id));
		}
	}
}
