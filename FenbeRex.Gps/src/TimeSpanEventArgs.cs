/*
 * Carries a System.TimeSpan to event handlers through a read-only TimeSpan property.
 */
using System;

namespace FenbeRex.Gps
{
	public class TimeSpanEventArgs : EventArgs
	{
		private TimeSpan pTimeSpan;
		public TimeSpanEventArgs(TimeSpan timeSpan)
		{
			pTimeSpan = timeSpan;
		}

		public TimeSpan TimeSpan
		{
			get
			{
				return pTimeSpan;
			}
		}
	}
}
