namespace FenbeRex.Gps
{
	/// <summary>
	/// The hemispheres of a latitude.
	/// </summary>
	public enum LatitudeHemisphere
	{
		/// <summary>No hemisphere (the sign gives it).</summary>
		None = 0,
		/// <summary>North of the equator.</summary>
		North = 1,
		/// <summary>South of the equator.</summary>
		South = 2
	}
}
