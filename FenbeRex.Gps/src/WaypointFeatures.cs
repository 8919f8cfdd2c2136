namespace FenbeRex.Gps
{
	/// <summary>
	/// The waypoint fields a device supports.
	/// </summary>
	[System.Flags]
	internal enum WaypointFeatures
	{
		/// <summary>Symbol.</summary>
		Symbol = 1,
		/// <summary>Comment.</summary>
		Comment = 2,
		/// <summary>Display mode.</summary>
		DisplayMode = 4,
		/// <summary>Class.</summary>
		Class = 8,
		/// <summary>Sub class.</summary>
		SubClass = 16,
		/// <summary>Color.</summary>
		Color = 32,
		/// <summary>Altitude.</summary>
		Altitude = 64,
		/// <summary>Depth.</summary>
		Depth = 128,
		/// <summary>Address.</summary>
		Address = 256,
		/// <summary>City.</summary>
		City = 512,
		/// <summary>State.</summary>
		State = 1024,
		/// <summary>Country.</summary>
		Country = 2048,
		/// <summary>Facility.</summary>
		Facility = 4096,
		/// <summary>Intersecting road.</summary>
		IntersectingRoad = 8192
	}
}
