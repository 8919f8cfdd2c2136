using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed satellite count.
	/// </summary>
	public delegate void SatelliteCountEventHandler(object sender, SatelliteCountEventArgs e);

	/// <summary>
	/// Provides data for the changed counts of a satellite collection.
	/// </summary>
	public class SatelliteCountEventArgs : EventArgs
	{
		private SatelliteCountType oType;
		private int oValue;

		/// <summary>
		/// Creates a new instance of the SatelliteCountEventArgs class.
		/// </summary>
		/// <param name="type">Which count has changed.</param>
		/// <param name="value">The new count.</param>
		public SatelliteCountEventArgs(SatelliteCountType type, int value)
		{
			// Both values are copied in and only read back, so a handler sees the count as it was
			// when the event was created, even if the collection changes later.
			oType = type;
			oValue = value;
		}

		/// <summary>
		/// Gets which count has changed.
		/// </summary>
		public SatelliteCountType Type
		{
			get
			{
				return oType;
			}
		}

		/// <summary>
		/// Gets the new count.
		/// </summary>
		public int Value
		{
			get
			{
				return oValue;
			}
		}
	}
}
