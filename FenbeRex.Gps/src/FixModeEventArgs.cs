/*
 * Sealed event data carrying a FixMode to handlers through a getter-only property.
 */
using System;

namespace FenbeRex.Gps
{
	public sealed class FixModeEventArgs : EventArgs
	{
		public FixModeEventArgs(FixMode fixMode)
		{
			oFixMode = fixMode;
		}

		public FixMode FixMode
		{
			get
			{
				return oFixMode;
			}
		}

		private FixMode oFixMode;
	}
}
