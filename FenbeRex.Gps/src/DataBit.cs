namespace FenbeRex.Gps
{
	/// <summary>
	/// The number of data bits in each character sent over a serial port.
	/// </summary>
	public enum DataBit
	{
		/// <summary>Six data bits.</summary>
		Size6 = 6,
		/// <summary>Seven data bits.</summary>
		Size7 = 7,
		/// <summary>Eight data bits.</summary>
		Size8 = 8
	}
}
