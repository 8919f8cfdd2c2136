namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed fix quality.
	/// </summary>
	public delegate void FixQualityEventHandler(object sender, FixQualityEventArgs e);
}
