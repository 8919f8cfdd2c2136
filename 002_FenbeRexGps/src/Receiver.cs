using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Connects to a GPS device and reports what it sends.  The last values received are kept in the static Current properties.
	/// </summary>
	public class Receiver
	{
		#region Current Values

		// The last values received from any receiver; before the first fix, a position at 0°N 0°E and no movement.
		private static Position pCurrentPosition = new Position();
		private static UtmPosition pCurrentUtmPosition = pCurrentPosition.ToUtmPosition();
		private static Speed pCurrentSpeed = new Speed(0.0, SpeedUnit.MetersPerSecond);
		private static Azimuth pCurrentBearing = new Azimuth(0.0);
		private static Azimuth pCurrentMagneticBearing = new Azimuth(0.0);

		/// <summary>Gets the last position received.</summary>
		public static Position CurrentPosition
		{
			get
			{
				return pCurrentPosition;
			}
		}

		/// <summary>Gets the last position received, in UTM coordinates.</summary>
		public static UtmPosition CurrentUtmPosition
		{
			get
			{
				return pCurrentUtmPosition;
			}
		}

		/// <summary>Gets the last speed received.</summary>
		public static Speed CurrentSpeed
		{
			get
			{
				return pCurrentSpeed;
			}
		}

		/// <summary>Gets the last bearing (course over ground, from true north) received.</summary>
		public static Azimuth CurrentBearing
		{
			get
			{
				return pCurrentBearing;
			}
		}

		/// <summary>Gets the last magnetic bearing (course from magnetic north) received.</summary>
		public static Azimuth CurrentMagneticBearing
		{
			get
			{
				return pCurrentMagneticBearing;
			}
		}

		#endregion
	}
}
