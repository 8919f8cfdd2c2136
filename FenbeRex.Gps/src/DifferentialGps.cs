/*
 * Tracks differential correction status (last update time, active state and station id) and raises
 * an event whenever one of these changes. The internal Set methods are the only writers; each
 * returns early when the value is unchanged, so events fire only on real changes.
 */
using System;

namespace FenbeRex.Gps {
	
	public delegate void DifferentialGpsEventHandler (object sender, DifferentialGpsEventArgs e);

	/// <summary>Class to manage the status of a differential global correction receiver.</summary>
	public class DifferentialGps {
		
		#region Event Handling
		
		public event DifferentialGpsEventHandler LastUpdateChanged;
		public event DifferentialGpsEventHandler DifferentialFixObtained;
		public event DifferentialGpsEventHandler DifferentialFixLost;
		public event DifferentialGpsEventHandler StationIDChanged;
		
		#endregion
		
		#region Local Variables
		
		private DateTime pLastUpdateUtc;
		private bool pIsActive;
		private int pStationId;
		
		#endregion
		
		#region Initialization and Disposal
		
		internal DifferentialGps() {
		}
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// The last update is the reference time minus the reported age: a reference of 12:00:10
		/// with a 4 s age gives 12:00:06.
		/// </summary>
		internal void SetAge(DateTime lastUpdateUtc, TimeSpan value) {
			
			// Calculate the time of the last update from its age.
			DateTime newLastUpdate = lastUpdateUtc.AddMilliseconds(-value.TotalMilliseconds);
			
			if (pLastUpdateUtc.Equals(newLastUpdate))
				return;
			
			// Assign the property.
			pLastUpdateUtc = newLastUpdate;
			
			if (LastUpdateChanged != null)
				LastUpdateChanged(this, new DifferentialGpsEventArgs(this));
		}
		
		/// <summary>
		/// Raises DifferentialFixObtained or DifferentialFixLost depending on the new value; since
		/// the field starts false, an initial false raises nothing.
		/// </summary>
		internal void SetIsActive(bool value) {
			if (pIsActive.Equals(value))
				return;
			pIsActive = value;
			
			if (pIsActive) {
				if (DifferentialFixObtained != null)
					DifferentialFixObtained(this, new DifferentialGpsEventArgs(this));
			}
			else {
				if (DifferentialFixLost != null)
					DifferentialFixLost(this, new DifferentialGpsEventArgs(this));
			}
		}
		
		internal void SetStationId(int value) {
			if (pStationId.Equals(value))
				return;
			pStationId = value;

			if (StationIDChanged != null)
				StationIDChanged(this, new DifferentialGpsEventArgs(this));
		}

		#endregion

		#region Properties

		public DateTime LastUpdateUtc {
			get { return pLastUpdateUtc; }
		}

		/// <summary>
		/// Current UTC time minus LastUpdateUtc; before any SetAge call LastUpdateUtc is
		/// DateTime.MinValue, so the age is very large.
		/// </summary>
		public TimeSpan Age {
			get {
				DateTime d = DateTime.Now;
				d = d.ToUniversalTime();
				return d.Subtract(LastUpdateUtc);
			}
		}

		public bool IsActive {
			get { return pIsActive; }
		}

		public int StationId {
			get { return pStationId; }
		}
		
		#endregion

	}
}
