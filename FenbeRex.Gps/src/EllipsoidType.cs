namespace FenbeRex.Gps
{
	/// <summary>
	/// The well-known ellipsoids.
	/// </summary>
	public enum EllipsoidType
	{
		/// <summary>The World Geodetic System 1984 ellipsoid.</summary>
		Wgs1984
	}
}
