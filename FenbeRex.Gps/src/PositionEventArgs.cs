/*
 * Carries a Position to event handlers through a property with no setter.
 */
using System;

namespace FenbeRex.Gps
{
	public class PositionEventArgs : EventArgs
	{
		private Position oPosition;
		public PositionEventArgs(Position Position)
		{
			oPosition = Position;
		}

		public Position Position
		{
			get
			{
				return oPosition;
			}
		}
	}
}
