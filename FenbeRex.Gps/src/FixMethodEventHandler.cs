namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed fix method.
	/// </summary>
	public delegate void FixMethodEventHandler(object sender, FixMethodEventArgs e);
}
