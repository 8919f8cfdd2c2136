namespace FenbeRex.Gps
{
	/// <summary>
	/// How likely a fix is to be obtained or kept.
	/// </summary>
	public enum FixLikelihood
	{
		/// <summary>Unknown.</summary>
		Unknown,
		/// <summary>Unlikely.</summary>
		Unlikely,
		/// <summary>Moderate.</summary>
		Moderate,
		/// <summary>Likely.</summary>
		Likely
	}
}
