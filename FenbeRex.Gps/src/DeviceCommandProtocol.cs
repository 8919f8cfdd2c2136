namespace FenbeRex.Gps
{
	/// <summary>
	/// The Garmin device command protocol a device uses.
	/// </summary>
	internal enum DeviceCommandProtocol
	{
		/// <summary>Unidentified.</summary>
		Unidentified,
		/// <summary>Garmin a010.</summary>
		GarminA010,
		/// <summary>Garmin a011.</summary>
		GarminA011
	}
}
