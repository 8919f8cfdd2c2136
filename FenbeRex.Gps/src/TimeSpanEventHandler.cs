namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed time span.
	/// </summary>
	public delegate void TimeSpanEventHandler(object sender, TimeSpanEventArgs e);
}
