/*
 * Sealed event data holding one FixLikelihood, stored by the constructor and returned by a
 * getter-only property.
 */
using System;

namespace FenbeRex.Gps
{
	public sealed class FixLikelihoodEventArgs : EventArgs
	{
		public FixLikelihoodEventArgs(FixLikelihood fixLikelihood)
		{
			oFixLikelihood = fixLikelihood;
		}

		public FixLikelihood FixLikelihood
		{
			get
			{
				return oFixLikelihood;
			}
		}

		private FixLikelihood oFixLikelihood;
	}
}
