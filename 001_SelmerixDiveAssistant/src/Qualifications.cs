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



		public Qualification getQualification(int i) 
		{
			EnsureLoaded();

			return((Qualification)ListContents[i]);
		}


		public Qualification getIdQualification(int id)
		{
			EnsureLoaded();
			Qualification q;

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
