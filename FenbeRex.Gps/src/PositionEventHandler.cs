namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed position.
	/// </summary>
	public delegate void PositionEventHandler(object sender, PositionEventArgs e);
}
