/*
 * Sealed event data carrying a ParsingException, whose Sentence property holds whatever text the
 * code that threw it supplied.
 */
using System;

namespace FenbeRex.Gps
{
	public sealed class ParsingErrorEventArgs : EventArgs
	{
		public ParsingErrorEventArgs(ParsingException exception)
		{
			oParsingException = exception;
		}

		public ParsingException ParsingException
		{
			get
			{
				return oParsingException;
			}
		}

		private ParsingException oParsingException;
	}
}
