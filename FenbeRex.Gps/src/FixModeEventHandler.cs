namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed fix mode.
	/// </summary>
	public delegate void FixModeEventHandler(object sender, FixModeEventArgs e);
}
