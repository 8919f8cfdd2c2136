using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed cross track error.
	/// </summary>
	public delegate void CrossTrackErrorEventHandler(object sender, CrossTrackErrorEventArgs e);

	/// <summary>
	/// Represents the method that handles a changed recommended steering direction.
	/// </summary>
	public delegate void RecommendedSteeringDirectionEventHandler(object sender, CrossTrackErrorEventArgs e);

	/// <summary>
	/// Provides data for the events of a cross track error.
	/// </summary>
	public class CrossTrackErrorEventArgs : EventArgs
	{
		/// <summary>
		/// One args class serves both the cross track error and the steering direction handlers, so
		/// either event hands over the same whole CrossTrackError value.
		/// </summary>
		private CrossTrackError oCrossTrackError;

		/// <summary>
		/// Creates a new instance of the CrossTrackErrorEventArgs class.
		/// </summary>
		/// <param name="value">The cross track error that has changed.</param>
		public CrossTrackErrorEventArgs(CrossTrackError value)
		{
			oCrossTrackError = value;
		}

		/// <summary>
		/// Gets the cross track error that has changed.
		/// </summary>
		public CrossTrackError CrossTrackError
		{
			get
			{
				return oCrossTrackError;
			}
		}
	}
}
