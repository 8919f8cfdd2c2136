namespace FenbeRex.Gps
{
	/// <summary>
	/// The direction to steer to correct a cross-track error.
	/// </summary>
	public enum RecommendedSteeringDirection
	{
		/// <summary>None.</summary>
		None
	}
}
