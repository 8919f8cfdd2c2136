namespace FenbeRex.Gps
{
	/// <summary>
	/// The protocols a GPS device can speak.
	/// </summary>
	public enum Protocol
	{
		/// <summary>Unknown.</summary>
		Unknown,
		/// <summary>Nmea.</summary>
		Nmea,
		/// <summary>Garmin binary.</summary>
		GarminBinary,
		/// <summary>Garmin text.</summary>
		GarminText,
		/// <summary>Lowrance.</summary>
		Lowrance,
		/// <summary>Magellan.</summary>
		Magellan,
		/// <summary>Sirf.</summary>
		Sirf
	}
}
