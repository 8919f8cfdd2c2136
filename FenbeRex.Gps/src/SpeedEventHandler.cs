namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed speed.
	/// </summary>
	public delegate void SpeedEventHandler(object sender, SpeedEventArgs e);
}
