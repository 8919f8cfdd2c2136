namespace FenbeRex.Gps
{
	/// <summary>
	/// The parity bit of each character sent over a serial port.  Settings name it by its first letter.
	/// </summary>
	public enum Parity
	{
		/// <summary>No parity bit.</summary>
		None,
		/// <summary>Even parity.</summary>
		Even,
		/// <summary>Odd parity.</summary>
		Odd,
		/// <summary>The parity bit is always 1.</summary>
		Mark,
		/// <summary>The parity bit is always 0.</summary>
		Space
	}
}
