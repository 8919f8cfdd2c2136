/*
 * Hands a Distance to event handlers through a property with no setter.
 */
using System;

namespace FenbeRex.Gps
{
	public class DistanceEventArgs : EventArgs
	{
		private Distance oDistance;
		public DistanceEventArgs(Distance value)
		{
			oDistance = value;
		}

		public Distance Distance
		{
			get
			{
				return oDistance;
			}
		}
	}
}
