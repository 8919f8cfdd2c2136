using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed date and time.
	/// </summary>
	public delegate void DateTimeEventHandler(object sender, DateTimeEventArgs e);

	/// <summary>
	/// Provides data for the events of a date and time.
	/// </summary>
	public class DateTimeEventArgs : EventArgs
	{
		/// <summary>
		/// DateTime is a value type, so each args instance keeps its own copy of the date and time
		/// it was created with.
		/// </summary>
		private DateTime oDateTime;

		/// <summary>
		/// Creates a new instance of the DateTimeEventArgs class.
		/// </summary>
		/// <param name="value">The date and time that have changed.</param>
		public DateTimeEventArgs(DateTime value)
		{
			oDateTime = value;
		}

		/// <summary>
		/// Gets the date and time that have changed.
		/// </summary>
		public DateTime DateTime
		{
			get
			{
				return oDateTime;
			}
		}
	}
}
