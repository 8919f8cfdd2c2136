namespace FenbeRex.Gps
{
	/// <summary>
	/// A rating of a satellite signal's strength.
	/// </summary>
	public enum SignalToNoiseRatioRating
	{
		/// <summary>None.</summary>
		None,
		/// <summary>Poor.</summary>
		Poor,
		/// <summary>Moderate.</summary>
		Moderate,
		/// <summary>Good.</summary>
		Good
	}
}
