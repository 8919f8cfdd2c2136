namespace FenbeRex.Gps
{
	/// <summary>
	/// The units a distance can be measured in.
	/// </summary>
	public enum DistanceUnit
	{
		/// <summary>Meters.</summary>
		Meters,
		/// <summary>Kilometers.</summary>
		Kilometers,
		/// <summary>Feet.</summary>
		Feet,
		/// <summary>Nautical miles.</summary>
		NauticalMiles
	}
}
