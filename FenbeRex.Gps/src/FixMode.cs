namespace FenbeRex.Gps
{
	/// <summary>
	/// Whether the receiver chooses between 2D and 3D fixes itself.
	/// </summary>
	public enum FixMode
	{
		/// <summary>Automatic.</summary>
		Automatic,
		/// <summary>Manual.</summary>
		Manual
	}
}
