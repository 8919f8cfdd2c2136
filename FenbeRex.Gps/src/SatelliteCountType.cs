namespace FenbeRex.Gps
{
	/// <summary>
	/// The satellite counts a collection keeps.
	/// </summary>
	public enum SatelliteCountType
	{
		/// <summary>Tracked count.</summary>
		TrackedCount,
		/// <summary>Active count.</summary>
		ActiveCount,
		/// <summary>Fixed count.</summary>
		FixedCount
	}
}
