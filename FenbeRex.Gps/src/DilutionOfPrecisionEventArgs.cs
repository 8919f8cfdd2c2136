/*
 * Passes a DilutionOfPrecision value to event handlers; the constructor stores it and the
 * getter-only property returns it unchanged.
 */
using System;

namespace FenbeRex.Gps
{
	public class DilutionOfPrecisionEventArgs : EventArgs
	{
		private DilutionOfPrecision oDilutionOfPrecision;
		public DilutionOfPrecisionEventArgs(DilutionOfPrecision DilutionOfPrecision)
		{
			oDilutionOfPrecision = DilutionOfPrecision;
		}

		public DilutionOfPrecision DilutionOfPrecision
		{
			get
			{
				return oDilutionOfPrecision;
			}
		}
	}
}
