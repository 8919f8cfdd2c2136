using System;




using System.Data.SqlServerCe;



namespace Selmerix.DiveAssistant

{
	public class Qualification: LoadableObject

	{
    	/// <summary>
		/// Qualification ID
		/// </summary>
		protected int mQualificationId;
		/// <summary>
		/// Qualification Organisation
		/// </summary>
		protected string mOrganisation;
		/// <summary>
		/// Qualification Name
		/// </summary>
		protected string mQualification;
		/// <summary>
		/// Qualification date
		/// </summary>
		protected DateTime dQualificationDate;
		/// <summary>
		/// Qualification No;
		/// </summary>
		protected string mQualificationNo;
		/// <summary>
		/// Name of instructor.
		/// </summary>
		protected string mInstructor;
		/// <summary>
		/// Dive Centre where qualification was achieved.
		/// </summary>
		protected string m_DiveCentre;
		/// <summary>
		/// Comment
		/// </summary>
		protected string m_Comments;
		/// <summary>
		/// Expiry date of qualification.
		/// </summary>
		protected DateTime m_ExpiryDate;
		/// <summary>
		/// Does Qualification expire?
		/// </summary>
		protected bool m_Expires;
		/// <summary>
		///  Last Updated data.
		/// </summary>
		protected DateTime mLastUpdated;



		public Qualification()

			: base()

		{
		}



		public Qualification(int aDiverID)

		{

			Construct(aDiverID);
		}



		protected override void doLoad() 
		{
			base.doLoad();
		}



		protected override void doSave() 
		{
			base.doSave();

			// Check first if its a new record.

			if(isNewObject) 
			{
				InsertQualification();
			}
			else 
			{
				UpdateQualification();
			}
		}



		private void UpdateQualification() 
		{
			
		}



		private void InsertQualification() 
		{
		}



		public int QualificationId 
		{ 
			get 
			{ 
				EnsureLoaded();
     			return this.mQualificationId; 
			} 
			set 
			{ 
				this.isDirty = true; 
				this.mQualificationId = value; 
			}
		}



		public string Organisation 
		{ 
			get 
			{ 
				EnsureLoaded();
     			return this.mOrganisation; 
			} 
			set 
			{ 
				this.isDirty = true; 
				this.mOrganisation = value; 
			}
		}



		public string QualificationName 
		{ 
			get 
			{ 
				EnsureLoaded();
     			return this.mQualification; 
			} 
			set 
			{ 
				this.isDirty = true; 
				this.mQualification = value; 
			}
		}



		public DateTime QualificationDate 
		{ 
			get 
			{ 
				EnsureLoaded();
     			return this.dQualificationDate; 
			} 
			set 
			{ 
				this.isDirty = true; 
				this.dQualificationDate = value; 
			}
		}



		public string QualificationNo
		{ 
			get 
			{ 
				EnsureLoaded(); 
				return this.mQualificationNo; 
			}
			set 
			{ 
				this.isDirty = true; 
				this.mQualificationNo = value; 
			}
		}

		public string Instructor 
		{ 
			get 
			{ 
				EnsureLoaded(); 
				return this.mInstructor; 
			}					
			set 
			{ 
				this.isDirty = true; 
				this.mInstructor = value; 
			}
		}


		public DateTime ExpiryDate
		{
			get
			{
				EnsureLoaded();
				return m_ExpiryDate;
			}
			set
			{
				isDirty = true;
				m_ExpiryDate = value;
			}
		}


		public bool Expires
		{
			get
			{
				EnsureLoaded();
				return m_Expires;
			}
			set
			{
				isDirty = true;
				m_Expires = value;
			}
		}


		public string Comments
		{
			get 
			{ 
				EnsureLoaded(); 
				return this.m_Comments; 
			}
			set 
			{ 
				this.isDirty = true; 
				this.m_Comments = value; 
			}
		}


		public string DiveCentre 
		{ 
			get 
			{ 
				EnsureLoaded(); 
				return this.m_DiveCentre; 
			}
			set 
			{ 
				this.isDirty = true; 
				this.m_DiveCentre = value; 
			}
		}
		
		public DateTime LastUpdated 
		{ 
			get 
			{ 
				EnsureLoaded();
      			return this.mLastUpdated; 
			} 
			set 
			{ 
				this.isDirty = true; 
				this.mLastUpdated = value; 
			}
		}
	}
}
