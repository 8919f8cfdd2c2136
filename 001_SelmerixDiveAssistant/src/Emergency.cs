using System;

namespace Selmerix.DiveAssistant
{
	public class Emergency : LoadableObject
	{
		protected int mDiverId;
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
		protected DateTime mLastUpdated; 

		public Emergency()
		{
		}
		
		public Emergency (int aDiverID)
		{
			Construct (aDiverID);
		}	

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
