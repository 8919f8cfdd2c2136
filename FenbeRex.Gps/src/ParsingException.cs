/*
 * ApplicationException subtype that can also carry a sentence string, exposed read-only through
 * Sentence.
 */
using System;

namespace FenbeRex.Gps
{
	public class ParsingException : ApplicationException
	{
		/// <summary>
		/// Keeps this initializer's value unless a constructor taking a sentence argument
		/// overwrites it, so the other three constructors never leave Sentence null.
		/// </summary>
		string pSentence = "";

		public ParsingException()
			: base()
		{ }

		public ParsingException(string message)
			: base(message)
		{ }

		public ParsingException(string message, string sentence)
			: base(message)
		{
			this.pSentence = sentence;
		}

		public ParsingException(string message, Exception innerException)
			: base(message, innerException)
		{ }

		public ParsingException(string message, Exception innerException, string sentence)
			: base(message, innerException)
		{
			this.pSentence = sentence;
		}

		public string Sentence
		{
			get
			{
				return pSentence;
			}
		}
	}
}
