namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoint display modes of the Garmin D103 format, named for a device's list.
	/// </summary>
	public enum WaypointSymbolDisplayMode103
	{
		/// <summary>Symbol only.</summary>
		SymbolOnly = 0x01,
		/// <summary>Symbol with comment.</summary>
		SymbolWithComment = 0x02,
		/// <summary>Symbol with name.</summary>
		SymbolWithName = 0x00
	}
}
