namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoint colours of the Garmin D109 format, named for a device's list.
	/// </summary>
	public enum WaypointColor109
	{
		/// <summary>Black.</summary>
		Black = 0,
		/// <summary>Dark red.</summary>
		DarkRed = 1,
		/// <summary>Dark green.</summary>
		DarkGreen = 2,
		/// <summary>Dark yellow.</summary>
		DarkYellow = 3,
		/// <summary>Dark blue.</summary>
		DarkBlue = 4,
		/// <summary>Dark magenta.</summary>
		DarkMagenta = 5,
		/// <summary>Dark cyan.</summary>
		DarkCyan = 6,
		/// <summary>Light gray.</summary>
		LightGray = 7,
		/// <summary>Dark gray.</summary>
		DarkGray = 8,
		/// <summary>Red.</summary>
		Red = 9,
		/// <summary>Green.</summary>
		Green = 10,
		/// <summary>Yellow.</summary>
		Yellow = 11,
		/// <summary>Blue.</summary>
		Blue = 12,
		/// <summary>Magenta.</summary>
		Magenta = 13,
		/// <summary>Cyan.</summary>
		Cyan = 14,
		/// <summary>White.</summary>
		White = 15,
		/// <summary>Default.</summary>
		Default = 31
	}
}
