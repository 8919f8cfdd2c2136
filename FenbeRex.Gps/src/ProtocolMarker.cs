namespace FenbeRex.Gps
{
	/// <summary>
	/// Where an interpreter recognised data of its protocol in a buffer.
	/// </summary>
	internal class ProtocolMarker
	{
		private IGpsDataInterpreter pInterpreter;
		private Protocol pProtocol;
		private int pPosition;

		/// <summary>
		/// Initializes a new <see cref="ProtocolMarker" />.
		/// </summary>
		/// <param name="interpreter">The interpreter which recognised the data.</param>
		/// <param name="protocol">The protocol of the data.</param>
		/// <param name="position">The index of the data in the buffer, or -1 if none was recognised.</param>
		public ProtocolMarker(IGpsDataInterpreter interpreter, Protocol protocol, int position)
		{
			pInterpreter = interpreter;
			pProtocol = protocol;
			// -1 means nothing was recognised. Receiver skips such markers and compares the other
			// positions to choose the earliest.
			pPosition = position;
		}

		/// <summary>
		/// The interpreter which recognised the data.
		/// </summary>
		public IGpsDataInterpreter Interpreter
		{
			get { return pInterpreter; }
		}

		/// <summary>
		/// The protocol of the data.
		/// </summary>
		public Protocol Protocol
		{
			get { return pProtocol; }
		}

		/// <summary>
		/// The index of the data in the buffer, or -1 if none was recognised.
		/// </summary>
		public int Position
		{
			get { return pPosition; }
		}
	}
}
