namespace FenbeRex.Gps
{
	/// <summary>
	/// The serial ports a GPS device can be connected to.  Each COMn has the value n.
	/// </summary>
	public enum ComPort
	{
		/// <summary>The port is found by device detection.</summary>
		Automatic = 0,
		/// <summary>COM1.</summary>
		COM1 = 1,
		/// <summary>COM2.</summary>
		COM2 = 2,
		/// <summary>COM3.</summary>
		COM3 = 3,
		/// <summary>COM4.</summary>
		COM4 = 4,
		/// <summary>COM5.</summary>
		COM5 = 5,
		/// <summary>COM6.</summary>
		COM6 = 6,
		/// <summary>COM7.</summary>
		COM7 = 7,
		/// <summary>COM8.</summary>
		COM8 = 8,
		/// <summary>COM9.</summary>
		COM9 = 9,
		/// <summary>COM10.</summary>
		COM10 = 10
	}
}
