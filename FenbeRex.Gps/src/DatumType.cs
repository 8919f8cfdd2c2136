namespace FenbeRex.Gps
{
	/// <summary>
	/// The well-known reference datums.
	/// </summary>
	public enum DatumType
	{
		/// <summary>World Geodetic System 1984.</summary>
		Wgs1984
	}
}
