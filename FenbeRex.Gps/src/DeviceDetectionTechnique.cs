namespace FenbeRex.Gps
{
	/// <summary>
	/// Which serial ports device detection tries.
	/// </summary>
	public enum DeviceDetectionTechnique
	{
		/// <summary>Only the ports that exist are tried.</summary>
		ValidPortsOnly
	}
}
