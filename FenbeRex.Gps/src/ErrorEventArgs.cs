/*
 * Sealed event data carrying an ApplicationException, so handlers can receive GpsException,
 * ParsingException or any other subclass.
 */
using System;

namespace FenbeRex.Gps
{
	public sealed class ErrorEventArgs : EventArgs
	{
		public ErrorEventArgs(ApplicationException exception)
		{
			oException = exception;
		}

		public ApplicationException Exception
		{
			get
			{
				return oException;
			}
		}

		private ApplicationException oException;
	}
}
