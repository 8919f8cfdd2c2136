namespace FenbeRex.Gps
{
	/// <summary>
	/// What device detection found on a serial port.
	/// </summary>
	internal enum SerialDeviceType
	{
		/// <summary>A GPS device sending data.</summary>
		GpsDevice,
		/// <summary>No device, or the port could not be opened.</summary>
		NotDetected,
		/// <summary>A port that opened but sent no GPS data.</summary>
		SerialDevice
	}
}
