namespace FenbeRex.Gps
{
	/// <summary>
	/// The speeds a serial port can talk at.  Each BaudNNN has the value NNN.
	/// </summary>
	public enum BaudRate
	{
		/// <summary>The speed is found by device detection.</summary>
		Automatic = 0,
		/// <summary>110 baud.</summary>
		Baud110 = 110,
		/// <summary>300 baud.</summary>
		Baud300 = 300,
		/// <summary>600 baud.</summary>
		Baud600 = 600,
		/// <summary>1200 baud.</summary>
		Baud1200 = 1200,
		/// <summary>2400 baud.</summary>
		Baud2400 = 2400,
		/// <summary>4800 baud, the speed of NMEA 0183.</summary>
		Baud4800 = 4800,
		/// <summary>9600 baud.</summary>
		Baud9600 = 9600,
		/// <summary>19200 baud.</summary>
		Baud19200 = 19200,
		/// <summary>38400 baud.</summary>
		Baud38400 = 38400,
		/// <summary>56000 baud.</summary>
		Baud56000 = 56000,
		/// <summary>56700 baud.</summary>
		Baud56700 = 56700,
		/// <summary>115200 baud.</summary>
		Baud115200 = 115200,
		/// <summary>128000 baud.</summary>
		Baud128000 = 128000,
		/// <summary>256000 baud.</summary>
		Baud256000 = 256000
	}
}
