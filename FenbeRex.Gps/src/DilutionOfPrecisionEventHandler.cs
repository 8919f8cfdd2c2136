namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a changed dilution of precision.
	/// </summary>
	public delegate void DilutionOfPrecisionEventHandler(object sender, DilutionOfPrecisionEventArgs e);
}
