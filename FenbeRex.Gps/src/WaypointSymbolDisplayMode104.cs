namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoint display modes of the Garmin D104 format, named for a device's list.
	/// </summary>
	public enum WaypointSymbolDisplayMode104
	{
		/// <summary>Hidden.</summary>
		Hidden = 0x00,
		/// <summary>Symbol only.</summary>
		SymbolOnly = 0x01,
		/// <summary>Symbol with comment.</summary>
		SymbolWithComment = 0x05,
		/// <summary>Symbol with name.</summary>
		SymbolWithName = 0x03
	}
}
