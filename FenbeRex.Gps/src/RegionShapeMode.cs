namespace FenbeRex.Gps
{
	/// <summary>
	/// The shape of the satellite viewer.
	/// </summary>
	public enum RegionShapeMode
	{
		/// <summary>Circular.</summary>
		Circular,
		/// <summary>Square.</summary>
		Square
	}
}
