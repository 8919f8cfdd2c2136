namespace FenbeRex.Gps
{
	/// <summary>
	/// The kinds of dilution of precision.
	/// </summary>
	public enum DilutionOfPrecisionType
	{
		/// <summary>Position (3D) dilution of precision.</summary>
		Mean,
		/// <summary>Horizontal dilution of precision.</summary>
		Horizontal,
		/// <summary>Vertical dilution of precision.</summary>
		Vertical
	}
}
