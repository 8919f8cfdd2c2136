/*
 * Carries a Longitude to event handlers; the constructor sets it and nothing changes it.
 */
using System;

namespace FenbeRex.Gps
{
	public class LongitudeEventArgs : EventArgs
	{
		public LongitudeEventArgs(Longitude longitude)
		{
			pLongitude = longitude;
		}

		public Longitude Longitude
		{
			get
			{
				return pLongitude;
			}
		}
		private Longitude pLongitude;
	}
}
