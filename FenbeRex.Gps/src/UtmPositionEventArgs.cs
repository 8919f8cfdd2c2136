/*
 * Carries a UtmPosition to event handlers; the constructor's parameter is simply named value.
 */
using System;

namespace FenbeRex.Gps
{
	public class UtmPositionEventArgs : EventArgs
	{
		private UtmPosition pUtmPosition;
		public UtmPositionEventArgs(UtmPosition value)
		{
			pUtmPosition = value;
		}

		public UtmPosition UtmPosition
		{
			get
			{
				return pUtmPosition;
			}
		}
	}
}
