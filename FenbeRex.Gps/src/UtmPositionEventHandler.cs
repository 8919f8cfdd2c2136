namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed UTM position.
	/// </summary>
	public delegate void UtmPositionEventHandler(object sender, UtmPositionEventArgs e);
}
