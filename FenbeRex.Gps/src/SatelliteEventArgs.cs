using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles the events of a satellite.
	/// </summary>
	public delegate void SatelliteEventHandler(object sender, SatelliteEventArgs e);

	/// <summary>
	/// Provides data for the events of a satellite.
	/// </summary>
	public class SatelliteEventArgs : EventArgs
	{
		private Satellite oSatellite;

		/// <summary>
		/// Creates a new instance of the SatelliteEventArgs class.
		/// </summary>
		/// <param name="value">The satellite that has changed.</param>
		public SatelliteEventArgs(Satellite value)
		{
			// This holds the live satellite, not a snapshot, so a handler reads its current state,
			// which later changes may already have altered.
			oSatellite = value;
		}

		/// <summary>
		/// Gets the satellite that has changed.
		/// </summary>
		public Satellite Satellite
		{
			get
			{
				return oSatellite;
			}
		}
	}
}
