namespace FenbeRex.Gps
{
	/// <summary>
	/// The kinds of Garmin binary packet.
	/// </summary>
	internal enum GarminRecordType
	{
		/// <summary>Almanac.</summary>
		Almanac,
		/// <summary>Command.</summary>
		Command,
		/// <summary>Date time.</summary>
		DateTime,
		/// <summary>Event.</summary>
		Event,
		/// <summary>Position.</summary>
		Position,
		/// <summary>Position velocity time.</summary>
		PositionVelocityTime,
		/// <summary>Product data.</summary>
		ProductData,
		/// <summary>Proximity waypoint.</summary>
		ProximityWaypoint,
		/// <summary>Records.</summary>
		Records,
		/// <summary>Route header.</summary>
		RouteHeader,
		/// <summary>Route link.</summary>
		RouteLink,
		/// <summary>Route waypoint.</summary>
		RouteWaypoint,
		/// <summary>Track.</summary>
		Track,
		/// <summary>Track header.</summary>
		TrackHeader,
		/// <summary>Transfer complete.</summary>
		TransferComplete,
		/// <summary>Transfer device protocols.</summary>
		TransferDeviceProtocols,
		/// <summary>Waypoint.</summary>
		Waypoint
	}
}
