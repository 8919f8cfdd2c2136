namespace FenbeRex.Gps
{
	/// <summary>
	/// The route header data format a device uses.
	/// </summary>
	internal enum RouteHeaderType
	{
		/// <summary>Unavailable.</summary>
		Unavailable,
		/// <summary>Garmin200.</summary>
		Garmin200,
		/// <summary>Garmin201.</summary>
		Garmin201,
		/// <summary>Garmin202.</summary>
		Garmin202
	}
}
