using System;

namespace FenbeRex.Gps
{
	public sealed class FixMethodEventArgs : EventArgs
	{
		public FixMethodEventArgs(FixMethod fixMethod)
		{
			oFixMethod = fixMethod;
		}
		/// <summary>
		/// Returns the fix method given at construction; there is no setter.
		/// </summary>
		public FixMethod FixMethod
		{
			get
			{
				return oFixMethod;
			}
		}
		private FixMethod oFixMethod;
	}
}
