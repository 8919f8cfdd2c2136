namespace FenbeRex.Gps
{
	/// <summary>
	/// Whether a sentence was recognised.
	/// </summary>
	public enum SentenceType
	{
		/// <summary>Recognized.</summary>
		Recognized,
		/// <summary>Unrecognized.</summary>
		Unrecognized
	}
}
