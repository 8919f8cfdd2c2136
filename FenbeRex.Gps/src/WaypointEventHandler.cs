namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles the events of a waypoint.
	/// </summary>
	public delegate void WaypointEventHandler(object sender, WaypointEventArgs e);
}
