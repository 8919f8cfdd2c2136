namespace FenbeRex.Gps
{
	/// <summary>
	/// The quality of a fix as reported by the receiver.
	/// </summary>
	public enum FixQuality
	{
		/// <summary>No fix.</summary>
		NoFix = 0,
		/// <summary>Gps fix.</summary>
		GpsFix = 1,
		/// <summary>Differential gps fix.</summary>
		DifferentialGpsFix = 2,
		/// <summary>Real time position ambiguities fixed.</summary>
		RealTimePositionAmbiguitiesFixed,
		/// <summary>Real time position ambiguities not fixed.</summary>
		RealTimePositionAmbiguitiesNotFixed,
		/// <summary>Estimated.</summary>
		Estimated,
		/// <summary>Navigation fix no realtime position.</summary>
		NavigationFixNoRealtimePosition
	}
}
