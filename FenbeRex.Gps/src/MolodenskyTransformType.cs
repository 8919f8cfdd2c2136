namespace FenbeRex.Gps
{
	/// <summary>
	/// The Molodensky transforms the library knows.
	/// </summary>
	public enum MolodenskyTransformType
	{
		/// <summary>A transform defined by the user.</summary>
		UserDefined,
		/// <summary>The World Geodetic System 1984 (no shift).</summary>
		Wgs1984
	}
}
