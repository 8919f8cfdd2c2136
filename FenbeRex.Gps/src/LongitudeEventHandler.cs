namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed longitude.
	/// </summary>
	public delegate void LongitudeEventHandler(object sender, LongitudeEventArgs e);
}
