namespace FenbeRex.Gps
{
	/// <summary>
	/// How a fix was obtained.
	/// </summary>
	public enum FixMethod
	{
		/// <summary>No fix.</summary>
		NoFix,
		/// <summary>A two-dimensional fix (no altitude).</summary>
		Fix2D,
		/// <summary>A three-dimensional fix.</summary>
		Fix3D
	}
}
