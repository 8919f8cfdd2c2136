using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed position error.
	/// </summary>
	public delegate void PositionErrorEventHandler(object sender, PositionErrorEventArgs e);

	/// <summary>
	/// Provides data for the events of an estimated position error.
	/// </summary>
	public class PositionErrorEventArgs : EventArgs
	{
		/// <summary>
		/// PositionError is a struct, so the event args hold their own copy of the value passed in.
		/// </summary>
		private PositionError oPositionError;

		/// <summary>
		/// Creates a new instance of the PositionErrorEventArgs class.
		/// </summary>
		/// <param name="value">The estimated position error that has changed.</param>
		public PositionErrorEventArgs(PositionError value)
		{
			// Later changes to the caller's variable do not reach handlers.
			oPositionError = value;
		}

		/// <summary>
		/// Gets the estimated position error that has changed.
		/// </summary>
		public PositionError PositionError
		{
			get
			{
				return oPositionError;
			}
		}
	}
}
