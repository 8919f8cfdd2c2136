namespace FenbeRex.Gps
{
	/// <summary>
	/// The control bytes of the Garmin binary protocol.
	/// </summary>
	internal sealed class Constants
	{
		/// <summary>Data link escape: starts a packet and escapes a 0x10 in its data.</summary>
		internal const byte DLE = 0x10;

		/// <summary>End of text: ends a packet, after a DLE.</summary>
		internal const byte ETX = 0x03;

		/// <summary>
		/// The constructor is private, so the class only holds constants and is never instantiated.
		/// </summary>
		private Constants()
		{
		}
	}
}
