namespace FenbeRex.Gps
{
	/// <summary>
	/// The almanac data format a device uses.
	/// </summary>
	internal enum AlmanacType
	{
		/// <summary>Unavailable.</summary>
		Unavailable,
		/// <summary>Garmin500.</summary>
		Garmin500,
		/// <summary>Garmin501.</summary>
		Garmin501,
		/// <summary>Garmin550.</summary>
		Garmin550,
		/// <summary>Garmin551.</summary>
		Garmin551
	}
}
