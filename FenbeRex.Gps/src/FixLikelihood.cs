namespace FenbeRex.Gps
{
	/// <summary>
	/// How likely a fix is to be obtained or kept.
	/// </summary>
	public enum FixLikelihood
	{
	}
}
