using System;




using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;



namespace Selmerix.DiveAssistant

{
	/// <summary>
	/// One qualification record of a diver, read from and written to the Qualification table by ID.
	/// Every getter calls EnsureLoaded first; every setter only marks the object dirty and does not
	/// load it.
	/// </summary>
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
		/// <summary>
		/// Diver holding the qualification.
		/// </summary>
		protected int mDiverId;



		public Qualification()

			: base()

		{
		}



		/// <summary>
		/// Construct comes from LoadableObject and binds this object to the record ID given.
		/// </summary>
		public Qualification(int anID)

		{

			Construct(anID);
		}



		protected override void doLoad() 
		{
			base.doLoad();
			// The column order here fixes the reader indices 0 to 11 below, so change both
			// together.
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT DiverId, QualificationId, Organisation, QualificationName, QualificationDate, QualificationNo, Instructor, DiveCentre, Comments, ExpiryDate, Expires, LastUpdated FROM Qualification WHERE ID=@p0", ID);
			try
			{
				// When no row has this ID, every field keeps its default: 0, null, false or
				// DateTime.MinValue.
				if (reader.Read())
				{
					mDiverId = PPCTableConnection.getInt(reader, 0);
					mQualificationId = PPCTableConnection.getInt(reader, 1);
					mOrganisation = PPCTableConnection.getString(reader, 2);
					mQualification = PPCTableConnection.getString(reader, 3);
					dQualificationDate = PPCTableConnection.getDateTime(reader, 4);
					mQualificationNo = PPCTableConnection.getString(reader, 5);
					mInstructor = PPCTableConnection.getString(reader, 6);
					m_DiveCentre = PPCTableConnection.getString(reader, 7);
					m_Comments = PPCTableConnection.getString(reader, 8);
					m_ExpiryDate = PPCTableConnection.getDateTime(reader, 9);
					m_Expires = PPCTableConnection.getBool(reader, 10);
					mLastUpdated = PPCTableConnection.getDateTime(reader, 11);
				}
			}
			finally
			{
				// The reader is closed even when reading a column throws.
				reader.Close();
			}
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
			// Parameters bind by position: @p0 to @p11 follow the argument order, and ID is @p12
			// in the WHERE clause.
			PPCTableConnection.Execute("UPDATE Qualification SET DiverId=@p0, QualificationId=@p1, Organisation=@p2, QualificationName=@p3, QualificationDate=@p4, QualificationNo=@p5, Instructor=@p6, DiveCentre=@p7, Comments=@p8, ExpiryDate=@p9, Expires=@p10, LastUpdated=@p11 WHERE ID=@p12",
				mDiverId, mQualificationId, mOrganisation, mQualification, dQualificationDate, mQualificationNo, mInstructor, m_DiveCentre, m_Comments, m_ExpiryDate, m_Expires, mLastUpdated, ID);
		}



		private void InsertQualification() 
		{
			// The ID is written explicitly rather than generated by the table, so it must be set
			// before saving. Qualifications.getNextId asks the table connection for the next one.
			PPCTableConnection.Execute("INSERT INTO Qualification (DiverId, QualificationId, Organisation, QualificationName, QualificationDate, QualificationNo, Instructor, DiveCentre, Comments, ExpiryDate, Expires, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12)",
				mDiverId, mQualificationId, mOrganisation, mQualification, dQualificationDate, mQualificationNo, mInstructor, m_DiveCentre, m_Comments, m_ExpiryDate, m_Expires, mLastUpdated, ID);
		}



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


		/// <summary>
		/// ExpiryDate is stored whatever Expires holds; nothing here ties the two together.
		/// </summary>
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
		
		/// <summary>
		/// Saving never changes this value. The desktop synchronisation uploads a record only when
		/// LastUpdated is later than the last synchronisation.
		/// </summary>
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
