namespace FenbeRex.Gps
{
	/// <summary>
	/// The classes of a waypoint (the values are the Garmin D108 class codes).
	/// </summary>
	public enum WaypointClass
	{
		/// <summary>User defined.</summary>
		UserDefined = 0x00,
		/// <summary>Aviation airport.</summary>
		AviationAirport = 0x40,
		/// <summary>Aviation intersection.</summary>
		AviationIntersection = 0x41,
		/// <summary>Aviation ndb.</summary>
		AviationNdb = 0x42,
		/// <summary>Aviation vor.</summary>
		AviationVor = 0x43,
		/// <summary>Aviation airport runway.</summary>
		AviationAirportRunway = 0x44,
		/// <summary>Aviation airport intersection.</summary>
		AviationAirportIntersection = 0x45,
		/// <summary>Aviation airport ndb.</summary>
		AviationAirportNdb = 0x46,
		/// <summary>Map point.</summary>
		MapPoint = 0x80,
		/// <summary>Map area.</summary>
		MapArea = 0x81,
		/// <summary>Map intersection.</summary>
		MapIntersection = 0x82,
		/// <summary>Map address.</summary>
		MapAddress = 0x83,
		/// <summary>Map label.</summary>
		MapLabel = 0x84,
		/// <summary>Map line.</summary>
		MapLine = 0x85,
		/// <summary>Locked.</summary>
		Locked = 0x100
	}
}
