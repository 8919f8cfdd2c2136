namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles an error while parsing data.
	/// </summary>
	public delegate void ParsingErrorEventHandler(object sender, ParsingErrorEventArgs e);
}
