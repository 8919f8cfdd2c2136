namespace FenbeRex.Gps
{
	/// <summary>
	/// The interface of the classes which interpret the data a GPS device sends in one protocol.
	/// </summary>
	internal interface IGpsDataInterpreter
	{
		/// <summary>
		/// Gets or sets the <see cref="Receiver" /> the interpreter works for.
		/// </summary>
		Receiver Receiver { get; set; }

		/// <summary>
		/// Returns the protocol and the position where data the interpreter recognises occurs in the specified byte array (-1 if none).
		/// </summary>
		ProtocolMarker GetRecognizedPosition(byte[] data);

		/// <summary>
		/// Interprets the commands in the specified byte array and returns the position up to which it was consumed.
		/// </summary>
		int Parse(byte[] data, bool parsePartial);

		/// <summary>
		/// Called when the receiver starts.
		/// </summary>
		void Start();

		/// <summary>
		/// Called when the receiver stops.
		/// </summary>
		void Stop();
	}
}
