/*
 * Carries a Waypoint to event handlers through a property with no setter.
 */
using System;

namespace FenbeRex.Gps
{
	public class WaypointEventArgs : EventArgs
	{
		private Waypoint pWaypoint;
		public WaypointEventArgs(Waypoint Waypoint)
		{
			pWaypoint = Waypoint;
		}

		public Waypoint Waypoint
		{
			get
			{
				return pWaypoint;
			}
		}
	}
}
