/*
 * Holds one diver's emergency card, with blood type, allergies, medical condition, contact and
 * insurance details, as one row of the Emergency table whose ID is the diver id. Reading any
 * property first calls EnsureLoaded, which leads to doLoad filling every field from that row.
 * Setting a property only stores the value and raises isDirty. doSave writes all fields back,
 * using an INSERT when doLoad found no row and an UPDATE otherwise.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant
{
	public class Emergency : LoadableObject
	{
		/// <summary>
		/// Copy of the id passed to Construct; the row is read and written by ID, and this field
		/// itself is never sent to the table.
		/// </summary>
		protected int mDiverId;
		/// <summary>
		/// The data fields keep their defaults (null strings, DateTime.MinValue dates) when doLoad
		/// finds no row, because they are only assigned after a successful Read.
		/// </summary>
		protected string mBloodType;
		protected string mAllergies;
		protected string mCondition;
		protected string mContactName;
		protected string mContactPhone;
		protected string mInsuranceCompany;
		protected string mInsurancePolicy;
		protected string mInsurancePhone;
		protected string mInsuranceContact;
		protected string mInsuranceAddress;
		protected DateTime mInsuranceStart;
		protected DateTime mInsuranceEnd;
		protected string mInsuranceEmail;
		/// <summary>
		/// Not stamped automatically: doSave stores whatever value the caller last set.
		/// </summary>
		protected DateTime mLastUpdated; 

		/// <summary>
		/// Leaves mDiverId at 0 and does not call Construct.
		/// </summary>
		public Emergency()
		{
		}
		
		public Emergency (int aDiverID)
		{
			Construct (aDiverID);
		}	

		/// <summary>
		/// Passes the same id to the base setup, so the value copied into mDiverId matches the one
		/// the base receives.
		/// </summary>
		protected override void Construct(int anID)
		{
			base.Construct(anID);
			mDiverId = anID;
		}

		/// <summary>
		/// Loads the diver's card; a diver without one gets a new card, inserted on save.
		/// </summary>
		protected override void doLoad()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT BloodType, Allergies, Condition, ContactName, ContactPhone, InsuranceCompany, InsurancePolicy, InsurancePhone, InsuranceContact, InsuranceAddress, InsuranceStart, InsuranceEnd, InsuranceEmail, LastUpdated FROM Emergency WHERE ID=@p0", ID);
			try
			{
				// With no matching row the card counts as new, so the next doSave inserts a row
				// instead of updating one.
				isNewObject = !reader.Read();
				if (!isNewObject)
				{
					// Ordinals 0 to 13 follow the SELECT column list; reordering either side means
					// changing the other to match.
					mBloodType = PPCTableConnection.getString(reader, 0);
					mAllergies = PPCTableConnection.getString(reader, 1);
					mCondition = PPCTableConnection.getString(reader, 2);
					mContactName = PPCTableConnection.getString(reader, 3);
					mContactPhone = PPCTableConnection.getString(reader, 4);
					mInsuranceCompany = PPCTableConnection.getString(reader, 5);
					mInsurancePolicy = PPCTableConnection.getString(reader, 6);
					mInsurancePhone = PPCTableConnection.getString(reader, 7);
					mInsuranceContact = PPCTableConnection.getString(reader, 8);
					mInsuranceAddress = PPCTableConnection.getString(reader, 9);
					mInsuranceStart = PPCTableConnection.getDateTime(reader, 10);
					mInsuranceEnd = PPCTableConnection.getDateTime(reader, 11);
					mInsuranceEmail = PPCTableConnection.getString(reader, 12);
					mLastUpdated = PPCTableConnection.getDateTime(reader, 13);
				}
			}
			finally
			{
				// Closing in finally releases the reader even when a read or conversion throws
				// partway through the fields.
				reader.Close();
			}
		}

		protected override void doSave()
		{
			// Both statements take ID as the last parameter, @p14, so the one argument list below
			// fits either; the argument order must match the column order in both.
			string sql = isNewObject
				? "INSERT INTO Emergency (BloodType, Allergies, Condition, ContactName, ContactPhone, InsuranceCompany, InsurancePolicy, InsurancePhone, InsuranceContact, InsuranceAddress, InsuranceStart, InsuranceEnd, InsuranceEmail, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, @p12, @p13, @p14)"
				: "UPDATE Emergency SET BloodType=@p0, Allergies=@p1, Condition=@p2, ContactName=@p3, ContactPhone=@p4, InsuranceCompany=@p5, InsurancePolicy=@p6, InsurancePhone=@p7, InsuranceContact=@p8, InsuranceAddress=@p9, InsuranceStart=@p10, InsuranceEnd=@p11, InsuranceEmail=@p12, LastUpdated=@p13 WHERE ID=@p14";
			PPCTableConnection.Execute(sql, mBloodType, mAllergies, mCondition, mContactName, mContactPhone, mInsuranceCompany, mInsurancePolicy,
				mInsurancePhone, mInsuranceContact, mInsuranceAddress, mInsuranceStart, mInsuranceEnd, mInsuranceEmail, mLastUpdated, ID);
		}

		/// <summary>
		/// Changing DiverId marks the card dirty but does not change the ID that doSave uses as the
		/// row key.
		/// </summary>
		public int DiverId
		{
			get
			{
				EnsureLoaded();
				return this.mDiverId;
			}
			set
			{
				isDirty = true;
				this.mDiverId = value;
			}
		}			
		public string BloodType
		{
			get
			{
				EnsureLoaded();
				return this.mBloodType;
			}
			set
			{
				// Setters do not call EnsureLoaded; they only record the value and flag the object
				// for saving.
				isDirty = true;
				this.mBloodType = value;
			}
		}			
		public string Allergies
		{
			get
			{
				EnsureLoaded();
				return this.mAllergies;
			}
			set
			{
				isDirty = true;
				this.mAllergies = value;
			}
		}			
		public string Condition
		{
			get
			{
				EnsureLoaded();
				return this.mCondition;
			}
			set
			{
				isDirty = true;
				this.mCondition = value;
			}
		}			
		public string ContactName
		{
			get
			{
				EnsureLoaded();
				return this.mContactName;
			}
			set
			{
				isDirty = true;
				this.mContactName = value;
			}
		}			
		public string ContactPhone
		{
			get
			{
				EnsureLoaded();
				return this.mContactPhone;
			}
			set
			{
				isDirty = true;
				this.mContactPhone = value;
			}
		}			
		public string InsuranceCompany
		{
			get
			{
				EnsureLoaded();
				return this.mInsuranceCompany;
			}
			set
			{
				isDirty = true;
				this.mInsuranceCompany = value;
			}
		}			
		public string InsurancePolicy
		{
			get
			{
				EnsureLoaded();
				return this.mInsurancePolicy;
			}
			set
			{
				isDirty = true;
				this.mInsurancePolicy = value;
			}
		}			
		public string InsurancePhone
		{
			get
			{
				EnsureLoaded();
				return this.mInsurancePhone;
			}
			set
			{
				isDirty = true;
				this.mInsurancePhone = value;
			}
		}			
		public string InsuranceContact
		{
			get
			{
				EnsureLoaded();
				return this.mInsuranceContact;
			}
			set
			{
				isDirty = true;
				this.mInsuranceContact = value;
			}
		}			
		public string InsuranceAddress
		{
			get
			{
				EnsureLoaded();
				return this.mInsuranceAddress;
			}
			set
			{
				isDirty = true;
				this.mInsuranceAddress = value;
			}
		}			
		public DateTime InsuranceStart
		{
			get
			{
				EnsureLoaded();
				return this.mInsuranceStart;
			}
			set
			{
				isDirty = true;
				this.mInsuranceStart = value;
			}
		}			
		public DateTime InsuranceEnd
		{
			get
			{
				EnsureLoaded();
				return this.mInsuranceEnd;
			}
			set
			{
				isDirty = true;
				this.mInsuranceEnd = value;
			}
		}			
		public string InsuranceEmail
		{
			get
			{
				EnsureLoaded();
				return this.mInsuranceEmail;
			}
			set
			{
				isDirty = true;
				this.mInsuranceEmail = value;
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
				isDirty = true;
				this.mLastUpdated = value;
			}
		}			
	}
}
