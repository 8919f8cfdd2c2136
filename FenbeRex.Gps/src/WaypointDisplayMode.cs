namespace FenbeRex.Gps
{
	/// <summary>
	/// How a waypoint is shown.
	/// </summary>
	public enum WaypointDisplayMode
	{
		/// <summary>Hidden.</summary>
		Hidden,
		/// <summary>Symbol only.</summary>
		SymbolOnly,
		/// <summary>Symbol with comment.</summary>
		SymbolWithComment,
		/// <summary>Symbol with name.</summary>
		SymbolWithName
	}
}
