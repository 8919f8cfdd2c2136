using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles the events of an angle.
	/// </summary>
	public delegate void AngleEventHandler(object sender, AngleEventArgs e);

	/// <summary>
	/// Provides data for the events of an angle.
	/// </summary>
	public class AngleEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the changed angle itself rather than a snapshot, so handlers read whatever values
		/// it has when they run.
		/// </summary>
		private Angle oAngle;

		/// <summary>
		/// Creates a new instance of the AngleEventArgs class.
		/// </summary>
		/// <param name="value">The angle that has changed.</param>
		public AngleEventArgs(Angle value)
		{
			oAngle = value;
		}

		/// <summary>
		/// Gets the angle that has changed.
		/// </summary>
		public Angle Angle
		{
			get
			{
				return oAngle;
			}
		}
	}
}
