namespace FenbeRex.Gps
{
	/// <summary>
	/// The position, velocity and time data format a device uses.
	/// </summary>
	internal enum PositionVelocityTimeType
	{
		/// <summary>Unavailable.</summary>
		Unavailable,
		/// <summary>Garmin800.</summary>
		Garmin800,
		/// <summary>Garmin802.</summary>
		Garmin802
	}
}
