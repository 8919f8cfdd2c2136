/*
 * Carries a Radian to event handlers, exposed under the plural property name Radians.
 */
using System;

namespace FenbeRex.Gps
{
	public class RadianEventArgs : EventArgs
	{
		private Radian oRadians;
		public RadianEventArgs(Radian Radian)
		{
			oRadians = Radian;
		}

		public Radian Radians
		{
			get
			{
				return oRadians;
			}
		}
	}
}
