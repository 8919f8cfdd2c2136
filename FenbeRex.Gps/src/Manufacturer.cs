namespace FenbeRex.Gps
{
	/// <summary>
	/// The makers of GPS devices.
	/// </summary>
	public enum Manufacturer
	{
		/// <summary>Unknown.</summary>
		Unknown,
		/// <summary>Garmin.</summary>
		Garmin,
		/// <summary>Leica.</summary>
		Leica,
		/// <summary>Lowrance.</summary>
		Lowrance,
		/// <summary>Magellan.</summary>
		Magellan
	}
}
