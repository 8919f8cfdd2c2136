namespace FenbeRex.Gps
{
	/// <summary>
	/// The Garmin link protocol a device uses.
	/// </summary>
	internal enum LinkProtocolType
	{
		/// <summary>Unidentified.</summary>
		Unidentified,
		/// <summary>Garmin l001.</summary>
		GarminL001,
		/// <summary>Garmin l002.</summary>
		GarminL002
	}
}
