namespace FenbeRex.Gps
{
	/// <summary>
	/// How many devices device detection looks for.
	/// </summary>
	public enum DetectionPerformanceMode
	{
		/// <summary>Detection stops at the first device found.</summary>
		DiscoverFirstDeviceOnly,
		/// <summary>Detection tries every port.</summary>
		DiscoverAllDevices
	}
}
