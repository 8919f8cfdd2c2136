namespace FenbeRex.Gps
{
	/// <summary>
	/// The Garmin D103 waypoint symbols, named for a device's list.
	/// </summary>
	public enum WaypointSymbolGarmin103
	{
		/// <summary>Dot.</summary>
		Dot = 0,
		/// <summary>House.</summary>
		House = 1,
		/// <summary>Gas.</summary>
		Gas = 2,
		/// <summary>Car.</summary>
		Car = 3,
		/// <summary>Fish.</summary>
		Fish = 4,
		/// <summary>Boat.</summary>
		Boat = 5,
		/// <summary>Anchor.</summary>
		Anchor = 6,
		/// <summary>Wreck.</summary>
		Wreck = 7,
		/// <summary>Exit.</summary>
		Exit = 8,
		/// <summary>Skull.</summary>
		Skull = 9,
		/// <summary>Flag.</summary>
		Flag = 10,
		/// <summary>Camp.</summary>
		Camp = 11,
		/// <summary>Circle x.</summary>
		CircleX = 12,
		/// <summary>Deer.</summary>
		Deer = 13,
		/// <summary>First aid.</summary>
		FirstAid = 14,
		/// <summary>Back track.</summary>
		BackTrack = 15
	}
}
