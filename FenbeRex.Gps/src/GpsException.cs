/*
 * Derives from ApplicationException and adds nothing; each constructor just forwards its arguments
 * to the base.
 */
using System;

namespace FenbeRex.Gps
{
	public class GpsException : ApplicationException
	{
		public GpsException()
			: base()
		{ }

		public GpsException(string message)
			: base(message)
		{ }

		public GpsException(string message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
