using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles bytes received from a device.
	/// </summary>
	internal delegate void ArrayEventHandler(object sender, ArrayEventArgs e);

	/// <summary>
	/// Provides the bytes received from a device.
	/// </summary>
	internal class ArrayEventArgs : EventArgs
	{
		/// <summary>
		/// The array is kept as passed, not copied, so changes by the sender or a handler reach
		/// every later reader.
		/// </summary>
		private byte[] oData;

		/// <summary>
		/// Creates a new instance of the ArrayEventArgs class.
		/// </summary>
		/// <param name="value">The bytes received.</param>
		public ArrayEventArgs(byte[] value)
		{
			oData = value;
		}

		/// <summary>
		/// Gets the bytes received.
		/// </summary>
		public byte[] Data
		{
			get
			{
				return oData;
			}
		}
	}
}
