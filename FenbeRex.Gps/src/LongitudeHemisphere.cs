namespace FenbeRex.Gps
{
	/// <summary>
	/// The hemispheres of a longitude.
	/// </summary>
	public enum LongitudeHemisphere
	{
		/// <summary>No hemisphere (the sign gives it).</summary>
		None = 0,
		/// <summary>East of the prime meridian.</summary>
		East = 1,
		/// <summary>West of the prime meridian.</summary>
		West = 2
	}
}
