namespace FenbeRex.Gps
{
	/// <summary>
	/// The colours of a waypoint.
	/// </summary>
	public enum WaypointColor
	{
		/// <summary>Default.</summary>
		Default,
		/// <summary>Black.</summary>
		Black,
		/// <summary>Dark red.</summary>
		DarkRed,
		/// <summary>Dark green.</summary>
		DarkGreen,
		/// <summary>Dark yellow.</summary>
		DarkYellow,
		/// <summary>Dark blue.</summary>
		DarkBlue,
		/// <summary>Dark magenta.</summary>
		DarkMagenta,
		/// <summary>Dark cyan.</summary>
		DarkCyan,
		/// <summary>Light gray.</summary>
		LightGray,
		/// <summary>Dark gray.</summary>
		DarkGray,
		/// <summary>Red.</summary>
		Red,
		/// <summary>Green.</summary>
		Green,
		/// <summary>Yellow.</summary>
		Yellow,
		/// <summary>Blue.</summary>
		Blue,
		/// <summary>Magenta.</summary>
		Magenta,
		/// <summary>Cyan.</summary>
		Cyan,
		/// <summary>White.</summary>
		White
	}
}
