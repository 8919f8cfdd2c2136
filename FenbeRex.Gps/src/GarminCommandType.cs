namespace FenbeRex.Gps
{
	/// <summary>
	/// The commands of the Garmin device command protocols.
	/// </summary>
	internal enum GarminCommandType
	{
		/// <summary>Abort transfer.</summary>
		AbortTransfer,
		/// <summary>Transfer almanac.</summary>
		TransferAlmanac,
		/// <summary>Transfer position.</summary>
		TransferPosition,
		/// <summary>Transfer proximity waypoints.</summary>
		TransferProximityWaypoints,
		/// <summary>Transfer routes.</summary>
		TransferRoutes,
		/// <summary>Transfer date time.</summary>
		TransferDateTime,
		/// <summary>Transfer tracks.</summary>
		TransferTracks,
		/// <summary>Transfer waypoints.</summary>
		TransferWaypoints,
		/// <summary>Turn off power.</summary>
		TurnOffPower,
		/// <summary>Start position velocity time data.</summary>
		StartPositionVelocityTimeData,
		/// <summary>Stop position velocity time data.</summary>
		StopPositionVelocityTimeData,
		/// <summary>Transfer device information.</summary>
		TransferDeviceInformation,
		/// <summary>Transfer device protocols.</summary>
		TransferDeviceProtocols
	}
}
