namespace FenbeRex.Gps
{
	/// <summary>
	/// The number of stop bits after each character sent over a serial port.
	/// </summary>
	public enum StopBit
	{
		/// <summary>One stop bit.</summary>
		Bit1 = 1,
		/// <summary>Two stop bits.</summary>
		Bit2 = 2,
		/// <summary>One and a half stop bits.</summary>
		Bit1AndHalf = 3
	}
}
