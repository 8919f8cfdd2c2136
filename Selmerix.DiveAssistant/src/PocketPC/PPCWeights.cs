/*
 * Lists one diver's Weight rows in ID order, building PPCWeight objects that carry the diver id.
 * It returns them as Weight by position or by ID, and DeleteWeight removes both the row and the
 * list entry.
 */
using System;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The weights of one diver.
	/// </summary>
	public class PPCWeights : TablesLoadableObjectList
	{
		public PPCWeights(int aDiverId)
		{
			TableName = "Weight";
			IdColumnName = "ID";
			OrderByColumnName = "ID";
			restricted = true;
			RestrictionColumnName = "DiverId";
			RestrictionValue = aDiverId;
			Construct(aDiverId);
		}

		protected override LoadableObject CreateNewObject(int anId)
		{
			return new PPCWeight(anId, RestrictionValue);
		}

		public static int getNextId()
		{
			return PPCTableConnection.getNextId("Weight");
		}

		public Weight getWeight(int index)
		{
			EnsureLoaded();
			// The cast to Weight holds because CreateNewObject only makes PPCWeight, a subclass of
			// Weight.
			return (Weight)ListContents[index];
		}

		public Weight getIDWeight(int id)
		{
			for (int i = 0; i < Count; i++)
				if (getWeight(i).ID == id)
					return getWeight(i);
			return null;
		}

		public void DeleteWeight(int id)
		{
			PPCTableConnection.Execute("DELETE FROM Weight WHERE ID=@p0", id);
			Remove(getIDWeight(id));
		}
	}
}
