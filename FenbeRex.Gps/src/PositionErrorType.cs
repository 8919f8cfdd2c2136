namespace FenbeRex.Gps
{
	/// <summary>
	/// The kinds of estimated position error.
	/// </summary>
	public enum PositionErrorType
	{
		/// <summary>Mean.</summary>
		Mean,
		/// <summary>Horizontal.</summary>
		Horizontal,
		/// <summary>Vertical.</summary>
		Vertical
	}
}
