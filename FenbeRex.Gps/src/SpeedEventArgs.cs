/*
 * Carries a Speed to event handlers through a read-only property.
 */
using System;

namespace FenbeRex.Gps
{
	public class SpeedEventArgs : EventArgs
	{
		private Speed oSpeed;
		public SpeedEventArgs(Speed Speed)
		{
			oSpeed = Speed;
		}

		public Speed Speed
		{
			get
			{
				return oSpeed;
			}
		}
	}
}
