namespace FenbeRex.Gps
{
	/// <summary>
	/// The sixteen points of the compass.
	/// </summary>
	public enum CardinalDirection
	{
		/// <summary>North.</summary>
		North,
		/// <summary>North north east.</summary>
		NorthNorthEast,
		/// <summary>North east.</summary>
		NorthEast,
		/// <summary>East north east.</summary>
		EastNorthEast,
		/// <summary>East.</summary>
		East,
		/// <summary>East south east.</summary>
		EastSouthEast,
		/// <summary>South east.</summary>
		SouthEast,
		/// <summary>South south east.</summary>
		SouthSouthEast,
		/// <summary>South.</summary>
		South,
		/// <summary>South south west.</summary>
		SouthSouthWest,
		/// <summary>South west.</summary>
		SouthWest,
		/// <summary>West south west.</summary>
		WestSouthWest,
		/// <summary>West.</summary>
		West,
		/// <summary>West north west.</summary>
		WestNorthWest,
		/// <summary>North west.</summary>
		NorthWest,
		/// <summary>North north west.</summary>
		NorthNorthWest
	}
}
