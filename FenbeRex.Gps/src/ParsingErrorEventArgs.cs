using System;

namespace FenbeRex.Gps
{
	public sealed class ParsingErrorEventArgs : EventArgs
	{
		public ParsingErrorEventArgs(ParsingException exception)
		{
			oParsingGpsException = exception;
		}

		public ParsingException ParsingException
		{
			get
			{
				return oParsingGpsException;
			}
		}

		private ParsingException oParsingGpsException;
	}
}
