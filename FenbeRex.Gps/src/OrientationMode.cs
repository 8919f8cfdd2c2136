namespace FenbeRex.Gps
{
	/// <summary>
	/// How the satellite viewer is turned.
	/// </summary>
	public enum OrientationMode
	{
		/// <summary>North up.</summary>
		NorthUp,
		/// <summary>Bearing up.</summary>
		BearingUp
	}
}
