namespace FenbeRex.Gps
{
	/// <summary>
	/// The units a speed can be measured in.
	/// </summary>
	public enum SpeedUnit
	{
		/// <summary>Meters per second.</summary>
		MetersPerSecond,
		/// <summary>Knots.</summary>
		Knots,
		/// <summary>Kilometers per hour.</summary>
		KilometersPerHour
	}
}
