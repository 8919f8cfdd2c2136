/*
 * Holds one diver's qualifications, loaded from the Qualification table and ordered by
 * QualificationDate. Construct sets up the table, ID column and diver filter, and CreateNewObject
 * builds a Qualification for each loaded id. Both lookups call EnsureLoaded before reading
 * ListContents.
 */
using Selmerix.DiveAssistant;



namespace Selmerix.DiveAssistant

{
	/// <summary>
	/// Qualifications class.
	/// </summary>

	public class Qualifications: TablesLoadableObjectList

	{
		/// <summary>
		/// Maximum qualification id.
		/// </summary>
		protected int maxQualificationId;



		public Qualifications() : base()
		{
		}



		public Qualifications(int aDiverID):base()
		{
			Construct(aDiverID);
		}



		protected override void Construct(int anID)
		{
			base.Construct(anID);
			TableName = "Qualification";
			IdColumnName = "ID";
			OrderByColumnName = "QualificationDate";
			// Only rows whose DiverId equals anID are loaded.
			restricted = true;
			RestrictionColumnName = "DiverId";
			RestrictionValue = anID;
		}



		protected override LoadableObject CreateNewObject(int anId)
		{
			return new Qualification(anId);
		}



		public static int getNextId()
		{
			return Selmerix.DiveTables.PocketPC.PPCTableConnection.getNextId("Qualification");
		}



		public Qualification getQualification(int i) 
		{
			EnsureLoaded();

			return((Qualification)ListContents[i]);
		}


		public Qualification getIdQualification(int id)
		{
			EnsureLoaded();
			Qualification q;

			// Linear scan in list order that returns the first match, or null when no id matches.
			for(int i=0; i<Count; i++)
			{
				q = getQualification(i);
				if(q.ID == id)
					return q;
			}
			return null;
		}
	}
}
