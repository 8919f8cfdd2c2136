using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles the events of an azimuth.
	/// </summary>
	public delegate void AzimuthEventHandler(object sender, AzimuthEventArgs e);

	/// <summary>
	/// Provides data for the events of an azimuth, such as a changed bearing.
	/// </summary>
	public class AzimuthEventArgs : EventArgs
	{
		/// <summary>
		/// Set only by the constructor. The Azimuth property has no setter, so every handler sees
		/// the value the event was raised with.
		/// </summary>
		private Azimuth oAzimuth;

		/// <summary>
		/// Creates a new instance of the AzimuthEventArgs class.
		/// </summary>
		/// <param name="value">The azimuth that has changed.</param>
		public AzimuthEventArgs(Azimuth value)
		{
			oAzimuth = value;
		}

		/// <summary>
		/// Gets the azimuth that has changed.
		/// </summary>
		public Azimuth Azimuth
		{
			get
			{
				return oAzimuth;
			}
		}
	}
}
