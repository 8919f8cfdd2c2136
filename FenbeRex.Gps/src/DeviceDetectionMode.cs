namespace FenbeRex.Gps
{
	/// <summary>
	/// When device detection searches the serial ports for GPS devices.
	/// </summary>
	public enum DeviceDetectionMode
	{
		/// <summary>Every detection searches the ports again.</summary>
		AlwaysRedetect,
		/// <summary>The ports are searched once in a session.</summary>
		DetectOncePerSession,
		/// <summary>The ports are never searched.</summary>
		NeverDetect,
		/// <summary>The devices remembered in the registry are used before the ports are searched.</summary>
		UsePreviouslyDetectedDevices
	}
}
