/*
 * Represents one Weight row: the owner's id, water type, condition, the weight as text, and its
 * last update time. Getters call EnsureLoaded before returning a field, and setters set isDirty.
 * doSave writes mLastUpdated exactly as held rather than stamping the clock, so callers set
 * LastUpdated themselves. PPCWeight supplies the constructor that calls Construct.
 */
using System;
using System.Data.SqlServerCe;
using Selmerix.DiveTables.PocketPC;

namespace Selmerix.DiveAssistant.PocketPC
{
	/// <summary>
	/// The weight a diver needs in given water and conditions, stored in the table Weight.
	/// </summary>
	public class Weight : LoadableObject
	{
		protected int mDiverId;
		/// <summary>
		/// Water: "Fresh" or "Salt".
		/// </summary>
		protected string mType;
		protected string mCondition;
		/// <summary>
		/// Stored and returned as text, with no unit or number check.
		/// </summary>
		protected string mDiveWeight;
		protected DateTime mLastUpdated;

		/// <summary>
		/// Does not call Construct, so a subclass such as PPCWeight must call it.
		/// </summary>
		public Weight()
		{
		}

		protected override void doLoad()
		{
			SqlCeDataReader reader = PPCTableConnection.RunQuery("SELECT DiverId, Type, Condition, DiveWeight, LastUpdated FROM Weight WHERE ID=@p0", ID);
			try
			{
				// When no row has this ID, the fields keep whatever they held.
				if (reader.Read())
				{
					mDiverId = PPCTableConnection.getInt(reader, 0);
					mType = PPCTableConnection.getString(reader, 1);
					mCondition = PPCTableConnection.getString(reader, 2);
					mDiveWeight = PPCTableConnection.getString(reader, 3);
					mLastUpdated = PPCTableConnection.getDateTime(reader, 4);
				}
			}
			finally
			{
				reader.Close();
			}
		}

		protected override void doSave()
		{
			// Both branches send the values in @p0 to @p5 order, with ID last.
			if (isNewObject)
				PPCTableConnection.Execute("INSERT INTO Weight (DiverId, Type, Condition, DiveWeight, LastUpdated, ID) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
					mDiverId, mType, mCondition, mDiveWeight, mLastUpdated, ID);
			else
				PPCTableConnection.Execute("UPDATE Weight SET DiverId=@p0, Type=@p1, Condition=@p2, DiveWeight=@p3, LastUpdated=@p4 WHERE ID=@p5",
					mDiverId, mType, mCondition, mDiveWeight, mLastUpdated, ID);
		}

		#region Properties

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

		public string Type
		{
			get
			{
				EnsureLoaded();
				return mType;
			}
			set
			{
				isDirty = true;
				mType = value;
			}
		}

		public string Condition
		{
			get
			{
				EnsureLoaded();
				return mCondition;
			}
			set
			{
				isDirty = true;
				mCondition = value;
			}
		}

		public string DiveWeight
		{
			get
			{
				EnsureLoaded();
				return mDiveWeight;
			}
			set
			{
				isDirty = true;
				mDiveWeight = value;
			}
		}

		/// <summary>
		/// The value that doSave writes, so it must be set before saving for the stored time to
		/// change.
		/// </summary>
		public DateTime LastUpdated
		{
			get
			{
				EnsureLoaded();
				return mLastUpdated;
			}
			set
			{
				isDirty = true;
				mLastUpdated = value;
			}
		}

		#endregion
	}
}
