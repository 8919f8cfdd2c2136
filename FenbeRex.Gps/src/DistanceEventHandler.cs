namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed distance.
	/// </summary>
	public delegate void DistanceEventHandler(object sender, DistanceEventArgs e);
}
