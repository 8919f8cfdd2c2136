namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoint data format a device uses.
	/// </summary>
	internal enum WaypointType
	{
		/// <summary>Unavailable.</summary>
		Unavailable,
		/// <summary>Garmin100.</summary>
		Garmin100,
		/// <summary>Garmin101.</summary>
		Garmin101,
		/// <summary>Garmin102.</summary>
		Garmin102,
		/// <summary>Garmin103.</summary>
		Garmin103,
		/// <summary>Garmin104.</summary>
		Garmin104,
		/// <summary>Garmin105.</summary>
		Garmin105,
		/// <summary>Garmin106.</summary>
		Garmin106,
		/// <summary>Garmin107.</summary>
		Garmin107,
		/// <summary>Garmin108.</summary>
		Garmin108,
		/// <summary>Garmin109.</summary>
		Garmin109,
		/// <summary>Garmin150.</summary>
		Garmin150,
		/// <summary>Garmin151.</summary>
		Garmin151,
		/// <summary>Garmin152.</summary>
		Garmin152,
		/// <summary>Garmin154.</summary>
		Garmin154,
		/// <summary>Garmin155.</summary>
		Garmin155
	}
}
