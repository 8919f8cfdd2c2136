/*
 * Sealed event data holding a FixQuality, set in the constructor and never changed afterward.
 */
using System;

namespace FenbeRex.Gps
{
	public sealed class FixQualityEventArgs : EventArgs
	{
		public FixQualityEventArgs(FixQuality fixQuality)
		{
			oFixQuality = fixQuality;
		}

		public FixQuality FixQuality
		{
			get
			{
				return oFixQuality;
			}
		}

		private FixQuality oFixQuality;
	}
}
