namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed latitude.
	/// </summary>
	public delegate void LatitudeEventHandler(object sender, LatitudeEventArgs e);
}
