/*
 * Passes a SignalToNoiseRatio to event handlers; the constructor stores it and the getter-only
 * property returns it.
 */
using System;

namespace FenbeRex.Gps
{
	public class SignalToNoiseRatioEventArgs : EventArgs
	{
		private SignalToNoiseRatio oSignalToNoiseRatio;
		public SignalToNoiseRatioEventArgs(SignalToNoiseRatio SignalToNoiseRatio)
		{
			oSignalToNoiseRatio = SignalToNoiseRatio;
		}

		public SignalToNoiseRatio SignalToNoiseRatio
		{
			get
			{
				return oSignalToNoiseRatio;
			}
		}
	}
}
