using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Provides data for the events of the differential GPS status.
	/// </summary>
	public class DifferentialGpsEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the live status object, not a snapshot; a handler reading it later sees later
		/// values.
		/// </summary>
		private DifferentialGps oDifferentialGps;

		/// <summary>
		/// Creates a new instance of the DifferentialGpsEventArgs class.
		/// </summary>
		/// <param name="value">The differential GPS status that has changed.</param>
		public DifferentialGpsEventArgs(DifferentialGps value)
		{
			oDifferentialGps = value;
		}

		/// <summary>
		/// Gets the differential GPS status that has changed.
		/// </summary>
		public DifferentialGps DifferentialGps
		{
			get
			{
				return oDifferentialGps;
			}
		}
	}
}
