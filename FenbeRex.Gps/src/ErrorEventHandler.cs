namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles an error.
	/// </summary>
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
}
