/*
 * Carries a Latitude to event handlers; the constructor sets it and nothing changes it.
 */
using System;

namespace FenbeRex.Gps
{
	public class LatitudeEventArgs : EventArgs
	{
		public LatitudeEventArgs(Latitude latitude)
		{
			pLatitude = latitude;
		}

		public Latitude Latitude
		{
			get
			{
				return pLatitude;
			}
		}
		private Latitude pLatitude;
	}
}
