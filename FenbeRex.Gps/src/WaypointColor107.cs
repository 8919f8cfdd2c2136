namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoint colours of the Garmin D107 format, named for a device's list.
	/// </summary>
	public enum WaypointColor107
	{
		/// <summary>Default.</summary>
		Default = 0,
		/// <summary>Red.</summary>
		Red = 1,
		/// <summary>Green.</summary>
		Green = 2,
		/// <summary>Blue.</summary>
		Blue = 3
	}
}
