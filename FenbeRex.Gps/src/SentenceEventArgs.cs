using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method that handles a received sentence.
	/// </summary>
	public delegate void SentenceEventHandler(object sender, SentenceEventArgs e);

	/// <summary>
	/// Provides a sentence received from a device.
	/// </summary>
	public class SentenceEventArgs : EventArgs
	{
		private string oSentence;
		private SentenceType oType;

		/// <summary>
		/// Creates a new instance of the SentenceEventArgs class.
		/// </summary>
		/// <param name="sentence">The sentence received.</param>
		/// <param name="type">Whether the sentence was recognised.</param>
		public SentenceEventArgs(string sentence, SentenceType type)
		{
			// Both values are stored as given and never changed, so every handler of one event
			// sees the same sentence and the same recognition result.
			oSentence = sentence;
			oType = type;
		}

		/// <summary>
		/// Gets the sentence received.
		/// </summary>
		public string Sentence
		{
			get
			{
				return oSentence;
			}
		}

		/// <summary>
		/// Gets whether the sentence was recognised.
		/// </summary>
		public SentenceType Type
		{
			get
			{
				return oType;
			}
		}
	}
}
