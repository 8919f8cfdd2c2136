using System;

namespace FenbeRex.Gps {
    internal class GarminBinaryInterpreter : IGpsDataInterpreter, IDisposable {
        /// <summary>
        /// Frame marker. Every packet starts with DLE and ends with DLE ETX. A DLE inside the ID,
        /// size, data or checksum is sent twice, so Parse steps over such pairs when it looks for
        /// the end, RemoveDoubleDle collapses them and Checksum counts each pair once.
        /// </summary>
        private const int DLE = 0x10;
        /// <summary>
        /// Second byte of the end marker. Parse and GetRecognizedPosition treat it as the end only
        /// when it directly follows a DLE, because 0x03 can also occur as an ordinary data byte.
        /// </summary>
        private const int ETX = 0x03;
        /// <summary>
        /// Packet ID of an acknowledgement. Its first data byte, data[3], holds the ID of the
        /// packet being accepted; ParsePacket reads that byte and CommandAcknowledge writes it.
        /// </summary>
        private const int ACK = 0x06;
        /// <summary>
        /// Packet ID of a negative acknowledgement, laid out like ACK. Receiving one makes
        /// ParsePacket resend LastSentPacket. CommandNotAcknowledged sends one when an incoming
        /// packet fails its checksum.
        /// </summary>
        private const int NACK = 0x15;

        #region Private Members
        /// <summary>
        /// Backing field of Receiver. Its Device supplies the link protocol, command protocol and
        /// record layouts that decide the packet IDs and offsets used here, and it also stores what
        /// the parse methods learn.
        /// </summary>
        private Receiver pReceiver;
        /// <summary>
        /// Set by Send after a TransferWaypoints command and cleared by the first waypoint that
        /// ParseWaypoint handles, so WaypointDownloadBegins is raised once per transfer.
        /// </summary>
        private bool IsWaitingForFirstWaypoint;
        /// <summary>
        /// Set by SendAndWait. ParsePacket clears it on ACK or NACK, and WaitForResponse clears it
        /// on timeout. The polling thread runs until it is false.
        /// </summary>
        private bool IsWaitingForResponse;
        /// <summary>
        /// True only after an ACK packet arrives. Send, SendAndWait and an incoming NACK reset it
        /// to false, and SendAndWait returns its value.
        /// </summary>
        private bool IsAcknowledgementReceived;
        /// <summary>
        /// The frame from the latest Send, kept so that a NACK from the device can be answered by
        /// resending it byte for byte. It is cleared when an ACK arrives. SendAndWait and the ACK
        /// and NACK builders don't set it.
        /// </summary>
        private byte[] LastSentPacket;
        /// <summary>
        /// Holds the polling thread started by WaitForResponse; each wait creates a new one.
        /// </summary>
        private System.Threading.Thread WaitForResponseThread;
        /// <summary>
        /// Formats the software version in ParseProductData so the decimal separator is a period,
        /// whatever the culture of the running application.
        /// </summary>
        private System.Globalization.CultureInfo GarminCulture = new System.Globalization.CultureInfo("en-US");
        /// <summary>
        /// Written by each ParseDxxxWaypoint method after a successful decode and read by
        /// ParseWaypoint when it raises WaypointDownloaded.
        /// </summary>
        private Waypoint CurrentWaypoint;
        #endregion
        #region Public Properties
        /// <summary>
        /// Must hold a receiver with a Device before any send or parse call, because nearly every
        /// method reads Receiver.Device.
        /// </summary>
        public Receiver Receiver {
            get { return pReceiver; }
            set { pReceiver = value; }
        }
        #endregion
        #region Public Events
        /// <summary>
        /// Raised when a subscriber's handler throws inside a SentenceReceived or
        /// WaypointDownloaded callback that a parse method guards. The exception is wrapped in a
        /// GpsException, and the packet still counts as parsed.
        /// </summary>
        public event ErrorEventHandler ErrorOccurred;
        public event FixMethodEventHandler FixMethodChanged;
        public event EventHandler FixObtained;
        public event FixQualityEventHandler FixQualityChanged;
        public event PositionErrorEventHandler HorizontalErrorChanged;
        /// <summary>
        /// Raised in place of a throw when a parse method fails to decode a packet. That method
        /// then returns false, and Parse goes on with the next packet because it ignores the
        /// result.
        /// </summary>
        public event ParsingErrorEventHandler ParsingErrorOccurred;
        public event PositionErrorEventHandler PositionErrorChanged;
        /// <summary>
        /// Raised by ParseCurrentPosition for a position reply and by ParseD800PositionVelocityTime
        /// for each PVT packet, in both cases with coordinates already converted from radians to
        /// degrees.
        /// </summary>
        public event PositionEventHandler PositionReceived;
        public event SentenceEventHandler SentenceReceived;
        public event SentenceEventHandler UnrecognizedSentenceReceived;
        /// <summary>
        /// Raised by ParseDateTime before the date/time packet is acknowledged.
        /// </summary>
        public event DateTimeEventHandler UtcDateTimeChanged;
        public event PositionErrorEventHandler VerticalErrorChanged;
        /// <summary>
        /// The three waypoint events bracket a transfer. WaypointDownloadBegins fires with the
        /// first waypoint after Send(TransferWaypoints), WaypointDownloaded fires in ParseWaypoint
        /// for each decoded waypoint, and WaypointDownloadEnds fires when ParseTransferComplete
        /// sees that the waypoint command has finished.
        /// </summary>
        public event EventHandler WaypointDownloadBegins;
        public event WaypointEventHandler WaypointDownloaded;
        public event EventHandler WaypointDownloadEnds;
        #endregion

        #region Commands and packets
        /// <summary>
        /// Only stores the receiver. Nothing is sent to the device until Start or Identify is
        /// called.
        /// </summary>
        public GarminBinaryInterpreter(Receiver receiver) {
            this.Receiver = receiver;
        }

        /// <summary>
        /// Returns the byte that makes the ID, size, data and checksum bytes add up to zero modulo
        /// 256. It accepts a complete frame with leading DLE and trailing DLE ETX, or a frame whose
        /// trailer is still zero, and it counts a doubled DLE once. Example: 10 0A 02 07 00 .. 10
        /// 03 sums 0x0A + 0x02 + 0x07 + 0x00 = 19, which gives 256 - 19 = 237, or 0xED.
        /// </summary>
        internal static byte Checksum(byte[] data) {
            int i = 0;
            int csum = 0;

            try {
                // Is the first byte a DLE?
                int locStart = 0;
                // Skipping the leading DLE makes the sum start at the packet ID.
                if (data[locStart] == DLE) {
                    locStart = locStart + 1;
                }

                // locEnd moves back past ETX and then past DLE, so for a complete frame it lands
                // on the checksum byte, which the loop stops before. For an 8-byte packet still
                // being built, with zeros where DLE ETX will go, locEnd stays on the last byte.
                // Those zeros and the empty checksum slot add nothing, so the result is the same.
                int locEnd = data.Length - 1;

                // Is the last byte an ETX?
                if (data[locEnd] == ETX) {
                    locEnd = locEnd - 1;
                }

                // Is the last byte a DLE?
                if (data[locEnd] == DLE) {
                    locEnd = locEnd - 1;
                }

                // The pair test skips the second byte of a doubled DLE, so a frame that still
                // carries 10 10 adds 0x10 once. Example: 10 0A 02 10 10 00 .. 10 03 sums 10 + 2 +
                // 16 + 0 = 28 and yields 228.
                for (i = locStart; i < locEnd; i++) {
                    csum += data[i];
                    if (data[i] == DLE & data[i + 1] == DLE) {
                        i = i + 1;
                    }
                }

                // Masking the difference keeps sums above 255 in range. A sum of 300 gives -44,
                // and -44 & 0xFF is 212. A sum of 0 or 256 gives 0.
                return Convert.ToByte((256 - csum) & 0xFF);
            }
            catch (Exception ex) {
                throw;
            }
        }

        /// <summary>
        /// Body of the polling thread. It ends once ParsePacket, on ACK or NACK, or
        /// WaitForResponse, on timeout, clears IsWaitingForResponse. It checks every 300 ms, so a
        /// wait can outlast the reply by up to that long.
        /// </summary>
        private void MonitorWaitForResponse() {
            while (IsWaitingForResponse) {
                System.Threading.Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Blocks the caller until a reply clears IsWaitingForResponse or millisecondsTimeout
        /// passes. With no wait pending it returns true at once. A reply in time returns true
        /// whether it was an ACK or a NACK, so SendAndWait reads IsAcknowledgementReceived to tell
        /// the two apart.
        /// </summary>
        internal bool WaitForResponse(int millisecondsTimeout) {
            if (IsWaitingForResponse) {
                try {
                    this.WaitForResponseThread = new System.Threading.Thread(this.MonitorWaitForResponse);
                    this.WaitForResponseThread.Start();
                    if (!this.WaitForResponseThread.Join(millisecondsTimeout)) {
                        // On timeout the flag is cleared here so the polling thread, which Join
                        // stopped waiting for, also ends instead of polling on.
                        this.IsWaitingForResponse = false;
                        return false;
                    }
                }
                catch (Exception ex) {
                    // A failure to create or start the thread becomes a GpsException, with the
                    // original exception kept as its inner exception.
                    throw new GpsException(@"Error while starting a thread which waits for a response from a Garmin® device.", ex);
                }
            }
            return true;
        }

        /// <summary>
        /// Handles one packet that has already been cut from the stream and cleared of doubled
        /// DLEs, laid out as DLE, packet ID, size, data bytes, checksum, DLE, ETX. So the ID is
        /// data[1], the first data byte is data[3] and the checksum is data[Length - 3]. It returns
        /// true when the packet was decoded or counted as handled, and false when it was ignored or
        /// its parser failed.
        /// </summary>
        public bool ParsePacket(byte[] data, bool parsePartial) {
            GarminRecordType recordType = default(GarminRecordType);
            bool blnRecognized = false;

            try {
                // Any packet that reaches this point, even an ACK, marks the device as speaking
                // Garmin binary.
                this.Receiver.Device.SetProtocol(Protocol.GarminBinary);

                // ACK and NACK are tested against the raw packet ID before any link-protocol
                // mapping, because CommandAcknowledge and CommandNotAcknowledged use the same two
                // IDs under both link protocols.
                switch (data[1]) {
                    // Garmin Acknowledging the last command you sent it with a no problems message
                    case ACK:
                        // An ACK ends a SendAndWait in progress with success and drops
                        // LastSentPacket, because nothing is left to resend.
                        this.IsAcknowledgementReceived = true;
                        this.IsWaitingForResponse = false;
                        this.LastSentPacket = null;
                        if (this.SentenceReceived != null) {
                            // data[3] is the ID that the device accepted. It is mapped back to a
                            // record type through the current link protocol only to build the
                            // message text.
                            this.SentenceReceived(this, new SentenceEventArgs("(Garmin binary acknowledgement of " + this.GetRecordType(data[3]) + " command)", SentenceType.Recognized));
                        }
                        blnRecognized = true;
                        break;
                    // NACK - last command was not understood
                    case NACK:
                        // A NACK ends the wait with failure and resends the stored command frame
                        // unchanged. LastSentPacket is kept, so a further NACK resends the frame
                        // again. blnRecognized stays false.
                        this.IsAcknowledgementReceived = false;
                        this.IsWaitingForResponse = false;
                        if (this.UnrecognizedSentenceReceived != null) {
                            this.UnrecognizedSentenceReceived(this, new SentenceEventArgs("(Garmin " + this.GetRecordType(data[3]) + " type was not acknowledged, resending)", SentenceType.Unrecognized));
                        }
                        if (this.LastSentPacket != null) {
                            this.Receiver.Device.Send(this.LastSentPacket);
                        }
                        break;

                    default:

                        // Unknown IDs map to Command through GetRecordType(byte), so the checksum
                        // test below covers them too.
                        recordType = this.GetRecordType(data[1]);
                        // Compares the computed checksum with the byte before DLE ETX. On a
                        // mismatch the device gets a NACK that names the record type and a message
                        // is raised. The packet counts as handled, but none of its content is
                        // used.
                        if (Checksum(data) != data[data.Length - 3]) {
                            CommandNotAcknowledged(recordType);
                            if (this.UnrecognizedSentenceReceived != null) {
                                this.UnrecognizedSentenceReceived(this, new SentenceEventArgs("(Garmin record " + recordType + " failed checksum, resending)", SentenceType.Unrecognized));
                            }
                            blnRecognized = true;
                            break;
                        }

                        // If we are able to parse the packet, we will be able to talk the the receiver.device in Garmin protocol
                        this.Receiver.Device.SetProtocol(Protocol.GarminBinary);

                        // We have a good packet that is a type we can examine
                        switch (recordType) {
                            // Track and track header packets are consumed with no acknowledgement
                            // and no event, and blnRecognized stays false.
                            case GarminRecordType.Track:
                            case GarminRecordType.TrackHeader:
                                // Ignore the track data
                                break;
                            case GarminRecordType.Almanac:
                                blnRecognized = ParseAlmanac(data);
                                break;
                            case GarminRecordType.Records:
                                // A Records packet is acknowledged and nothing else is done with
                                // it; blnRecognized stays false.
                                CommandAcknowledge(GarminRecordType.Records);
                                break;
                            case GarminRecordType.DateTime:
                                blnRecognized = ParseDateTime(data);
                                break;
                            case GarminRecordType.PositionVelocityTime:
                                blnRecognized = ParsePositionVelocityTime(data);
                                break;
                            case GarminRecordType.Position:
                                // In this case, you sent a command to the receiver.device that had it immediately send position data back
                                blnRecognized = ParseCurrentPosition(data);
                                break;
                            case GarminRecordType.ProductData:
                                // You can use the ID in this part of the msg to find out what protocols are supported
                                blnRecognized = ParseProductData(data);
                                break;
                            // Reply to the protocol request. Decoding it fills in Receiver.Device
                            // and switches the link protocol that later GetRecordType calls use.
                            case GarminRecordType.TransferDeviceProtocols:
                                blnRecognized = ParseTransferDeviceProtocols(data);
                                break;
                            case GarminRecordType.Waypoint:
                                blnRecognized = ParseWaypoint(data, false);
                                break;
                            case GarminRecordType.TransferComplete:
                                // The receiver.device has completed sending us all of the data that we requested
                                blnRecognized = ParseTransferComplete(data);
                                break;
                            // Other known record types, such as Event, RouteHeader or Command,
                            // count as recognized without being decoded or acknowledged.
                            default:
                                blnRecognized = true;
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex) {
                throw ex;
            }

            // If we found at least one sentencetype recognized
            return blnRecognized;
        }

        /// <summary>
        /// Copies a frame with each DLE DLE pair reduced to one DLE, so the offsets inside the
        /// packet match the unstuffed layout that ParsePacket reads. Example: 10 0A 02 10 10 00 E4
        /// 10 03 becomes 10 0A 02 10 00 E4 10 03, eight bytes instead of nine. The closing DLE ETX
        /// is not a pair and passes through unchanged.
        /// </summary>
        private byte[] RemoveDoubleDle(byte[] data) {
            byte[] returnValue = new byte[1];
            int count = 0;
            int i = 0;
            for (i = 0; i < data.Length; i++) {
                // The i < Length - 1 test keeps the lookahead inside the array when the last byte
                // is a DLE. When a pair is found, i moves to its second byte, and that byte is the
                // one copied.
                if (data[i] == DLE && i < data.Length - 1 && data[i + 1] == DLE) {
                    i++;
                }

                // The result grows by one element for each copied byte and carries over what was
                // copied so far, so its final length equals count.
                byte[] parsedData = new byte[count + 1];
                Array.Copy(returnValue, 0, parsedData, 0, returnValue.Length);

                returnValue = parsedData;
                returnValue[returnValue.Length - 1] = data[i];
                count++;
            }
            return returnValue;
        }

        /// <summary>
        /// Waits up to 5000 ms for the device to answer.
        /// </summary>
        internal bool SendAndWait(byte[] data) {
            return this.SendAndWait(data, 5000);
        }

        /// <summary>
        /// Sends data, then blocks in WaitForResponse until ParsePacket reports an ACK or NACK or
        /// the timeout ends. The result is true only if an ACK arrived; a NACK or a timeout both
        /// give false. The acknowledgement flag is cleared before sending, so an earlier ACK can't
        /// count. Because this thread is blocked, replies are seen only if another thread keeps
        /// feeding incoming bytes to Parse meanwhile.
        /// </summary>
        internal bool SendAndWait(byte[] data, int millisecondsTimeout) {
            this.IsAcknowledgementReceived = false;
            this.Receiver.Device.Send(data);
            this.IsWaitingForResponse = true;
            this.WaitForResponse(millisecondsTimeout);
            return this.IsAcknowledgementReceived;
        }

        /// <summary>
        /// Encodes a command for the device and sends it. The code byte depends on the command
        /// protocol the device reported, A010 or A011, or, before identification, on a small set
        /// that needs none. The shape of the frame then depends on the command. The frame is kept
        /// in LastSentPacket for resending after a NACK.
        /// </summary>
        internal void Send(GarminCommandType commandType) {
            byte cmdType = 0x00;
            switch (this.Receiver.Device.DeviceCommandProtocol) {
                // Before the protocol list is known, only abort, PVT start and stop, and the two
                // identification requests can be encoded. Any other command throws, with a message
                // chosen by whether the device is a Garmin and whether it is already in binary
                // mode.
                case DeviceCommandProtocol.Unidentified:

                    switch (commandType) {
                        case GarminCommandType.AbortTransfer:
                            cmdType = 0;
                            break;
                        case GarminCommandType.StartPositionVelocityTimeData:
                            cmdType = 0x31;
                            break;
                        case GarminCommandType.StopPositionVelocityTimeData:
                            cmdType = 0x32;
                            break;
                        case GarminCommandType.TransferDeviceInformation:
                            cmdType = 254;
                            break;
                        case GarminCommandType.TransferDeviceProtocols:
                            cmdType = 253;
                            break;

                        default:
                            if (this.Receiver.Device.Manufacturer == Manufacturer.Garmin) {
                                if (this.Receiver.Device.Protocol != Protocol.GarminBinary) {
                                    throw new GpsException(@"The device must be set to the Garmin® binary protocol in order to send commands.");
                                } else {
                                    throw new GpsException(@"The Garmin® device must be identified before issuing this command because the command varies depending on the device.");
                                }
                            } else {
                                throw new GpsException(@"This command is only supported by Garmin® devices at this time.  Please contact technical support to request further support.");
                            }
                    }

                    break;
                // Codes of the A010 command set, sent as the data byte of a Command packet.
                // ParseTransferComplete maps the same numbers back to commands when a transfer
                // ends.
                case DeviceCommandProtocol.GarminA010:

                    switch (commandType) {
                        case GarminCommandType.AbortTransfer:
                            cmdType = 0;
                            break;
                        case GarminCommandType.StartPositionVelocityTimeData:
                            cmdType = 0x31;
                            break;
                        case GarminCommandType.StopPositionVelocityTimeData:
                            cmdType = 0x32;
                            break;
                        case GarminCommandType.TransferAlmanac:
                            cmdType = 1;
                            break;
                        case GarminCommandType.TransferDateTime:
                            cmdType = 5;
                            break;
                        case GarminCommandType.TransferPosition:
                            cmdType = 2;
                            break;
                        case GarminCommandType.TransferProximityWaypoints:
                            cmdType = 3;
                            break;
                        case GarminCommandType.TransferRoutes:
                            cmdType = 4;
                            break;
                        case GarminCommandType.TransferTracks:
                            cmdType = 6;
                            break;
                        case GarminCommandType.TransferWaypoints:
                            cmdType = 7;
                            break;
                        case GarminCommandType.TurnOffPower:
                            cmdType = 8;
                            break;
                        case GarminCommandType.TransferDeviceInformation:
                            cmdType = 254;
                            break;
                        case GarminCommandType.TransferDeviceProtocols:
                            cmdType = 253;
                            break;
                    }

                    break;
                // A011 uses other numbers for the same commands and has no position, proximity
                // waypoint, track or PVT commands, so those reach the default case and throw.
                // ParseTransferComplete treats 21 as the end of a waypoint transfer.
                case DeviceCommandProtocol.GarminA011:
                    // The A011 command set did not define start/stop commands for position information.  This causes normal text mode data to typically be sent.
                    switch (commandType) {
                        case GarminCommandType.AbortTransfer:
                            cmdType = 0;
                            break;
                        case GarminCommandType.TransferAlmanac:
                            cmdType = 4;
                            break;
                        case GarminCommandType.TransferRoutes:
                            cmdType = 8;
                            break;
                        case GarminCommandType.TransferDateTime:
                            cmdType = 20;
                            break;
                        case GarminCommandType.TransferWaypoints:
                            cmdType = 21;
                            break;
                        case GarminCommandType.TurnOffPower:
                            cmdType = 26;
                            break;
                        case GarminCommandType.TransferDeviceInformation:
                            cmdType = 254;
                            break;
                        case GarminCommandType.TransferDeviceProtocols:
                            cmdType = 253;
                            break;
                        default:
                            throw new GpsException("Command is not supported by this device.");
                    }

                    break;
            }

            byte[] data = null;

            switch (commandType) {
                case GarminCommandType.TransferDeviceInformation:
                case GarminCommandType.TransferDeviceProtocols:
                    // The identification requests travel as their own packet: the code is the
                    // packet ID and there are no data bytes. Example: TransferDeviceInformation
                    // gives 10 FE 00 02 10 03, where 2 is (256 - 254) & 0xFF.
                    data = new byte[6];
                    data[0] = DLE;
                    data[1] = cmdType;
                    data[2] = 0;
                    data[4] = DLE;
                    data[5] = ETX;
                    data[3] = this.GetChecksum(data);
                    break;
                default:
                    // Every other command goes in a Command packet with two data bytes, the code
                    // and a zero. Example: under L001 and A010, TransferWaypoints gives 10 0A 02
                    // 07 00 ED 10 03, since 10 + 2 + 7 + 0 = 19 and 256 - 19 = 237.
                    data = new byte[8];
                    data[0] = DLE;

                    // Byte 1 is the Command packet ID, which differs between link protocols; these
                    // values match what GetRecordType(Command) returns.
                    switch (this.Receiver.Device.LinkProtocolType) {
                        case LinkProtocolType.GarminL001:
                            data[1] = 10;
                            break;
                        case LinkProtocolType.GarminL002:
                            data[1] = 11;
                            break;
                    }

                    data[2] = 2;
                    data[3] = cmdType;
                    data[4] = 0;
                    data[6] = DLE;
                    data[7] = ETX;
                    // The checksum is computed after DLE ETX are in place. Checksum strips that
                    // trailer, so only bytes 1 to 4 are summed.
                    data[5] = this.GetChecksum(data);
                    break;
            }

            try {
                // The flag is reset and the frame stored before sending, so an ACK or NACK that
                // comes back refers to this frame.
                this.IsAcknowledgementReceived = false;
                this.LastSentPacket = data;
                this.Receiver.Device.Send(data);
            }
            catch (GpsException ex) {
                // A GpsException from the device passes through unchanged; any other exception is
                // wrapped in one.
                throw;
            }
            catch (Exception ex) {
                throw new GpsException("Unable to send Garmin binary command.", ex);
            }

            // Arms IsWaitingForFirstWaypoint so the next waypoint packet raises
            // WaypointDownloadBegins.
            switch (commandType) {
                case GarminCommandType.TransferWaypoints:
                    this.IsWaitingForFirstWaypoint = true;
                    break;
            }
        }

        /// <summary>
        /// Maps a record type to the packet ID the device uses for it under its link protocol.
        /// Before the link protocol is known, only ProductData (255) and TransferDeviceProtocols
        /// (253) have IDs. Any pair not listed returns 0. The L001 and L002 tables are the inverse
        /// of GetRecordType(byte), so a listed record type maps to an ID and back to the same type.
        /// </summary>
        internal static byte GetRecordType(GarminRecordType recordType, Device device) {
            byte cmd = 0x00;

            switch (device.LinkProtocolType) {
                case LinkProtocolType.Unidentified:
                    switch (recordType) {
                        case GarminRecordType.ProductData:
                            return 255;
                        case GarminRecordType.TransferDeviceProtocols:
                            return 253;
                    }
                    break;
                case LinkProtocolType.GarminL001:
                    switch (recordType) {
                        case GarminRecordType.Almanac:
                            cmd = 0x1f;
                            break;
                        case GarminRecordType.Command:
                            cmd = 0x0a;
                            break;
                        case GarminRecordType.DateTime:
                            cmd = 0x0e;
                            break;
                        case GarminRecordType.Event:
                            cmd = 0x0d;
                            break;
                        case GarminRecordType.Position:
                            cmd = 0x11;
                            break;
                        case GarminRecordType.PositionVelocityTime:
                            cmd = 0x33;
                            break;
                        case GarminRecordType.ProductData:
                            cmd = 0xff;
                            break;
                        case GarminRecordType.ProximityWaypoint:
                            cmd = 0x13;
                            break;
                        case GarminRecordType.Records:
                            cmd = 0x1B;
                            break;
                        case GarminRecordType.RouteHeader:
                            cmd = 0x1D;
                            break;
                        case GarminRecordType.RouteLink:
                            cmd = 0x62;
                            break;
                        case GarminRecordType.RouteWaypoint:
                            cmd = 0x1e;
                            break;
                        case GarminRecordType.Track:
                            cmd = 0x22;
                            break;
                        case GarminRecordType.TrackHeader:
                            cmd = 0x63;
                            break;
                        case GarminRecordType.TransferComplete:
                            cmd = 0x0c;
                            break;
                        case GarminRecordType.TransferDeviceProtocols:
                            cmd = 0xfd;
                            break;
                        case GarminRecordType.Waypoint:
                            cmd = 0x23;
                            break;
                    }
                    break;
                case LinkProtocolType.GarminL002:
                    switch (recordType) {
                        case GarminRecordType.Almanac:
                            cmd = 4;
                            break;
                        case GarminRecordType.Command:
                            cmd = 11;
                            break;
                        case GarminRecordType.DateTime:
                            cmd = 20;
                            break;
                        case GarminRecordType.Event:
                            cmd = 13;
                            break;
                        case GarminRecordType.Position:
                            cmd = 0x18;
                            break;
                        case GarminRecordType.ProductData:
                            cmd = 0xff;
                            break;
                        case GarminRecordType.Records:
                            cmd = 0x23;
                            break;
                        case GarminRecordType.RouteHeader:
                            cmd = 0x25;
                            break;
                        case GarminRecordType.RouteWaypoint:
                            cmd = 0x27;
                            break;
                        case GarminRecordType.TransferComplete:
                            cmd = 12;
                            break;
                        case GarminRecordType.TransferDeviceProtocols:
                            cmd = 0xfd;
                            break;
                        case GarminRecordType.Waypoint:
                            cmd = 0x2b;
                            break;
                    }
                    break;
            }

            return cmd;
        }

        /// <summary>
        /// Reads the current Receiver.Device, so its result changes once
        /// ParseTransferDeviceProtocols sets the link protocol.
        /// </summary>
        internal byte GetRecordType(GarminRecordType recordType) {
            return GetRecordType(recordType, this.Receiver.Device);
        }

        /// <summary>
        /// Sends an ACK that names the packet ID of recordType, laid out as DLE, 0x06, size 2, the
        /// ID, 0, checksum, DLE, ETX. Under L001 or L002 both branches build the same bytes.
        /// Example: a waypoint under L001, ID 0x23, gives 10 06 02 23 00 D5 10 03, because 6 + 2 +
        /// 35 + 0 = 43 and 256 - 43 = 213.
        /// </summary>
        private void CommandAcknowledge(GarminRecordType recordType) {
            byte recordId = this.GetRecordType(recordType);

            byte[] ackPacket = new byte[8];
            switch (recordType) {
                case GarminRecordType.Records:
                case GarminRecordType.Waypoint:
                case GarminRecordType.ProductData:
                case GarminRecordType.TransferDeviceProtocols:
                    ackPacket[0] = DLE;
                    ackPacket[1] = ACK;
                    ackPacket[2] = 2;
                    ackPacket[3] = recordId;
                    ackPacket[4] = 0;
                    // The checksum is taken before DLE ETX are written. The zero bytes in their
                    // place add nothing, so it equals the checksum of the finished frame.
                    ackPacket[5] = this.GetChecksum(ackPacket);
                    ackPacket[6] = DLE;
                    ackPacket[7] = ETX;
                    break;
                default:
                    ackPacket[0] = DLE;
                    switch (this.Receiver.Device.LinkProtocolType) {
                        case LinkProtocolType.GarminL001:
                            ackPacket[1] = ACK;
                            break;
                        case LinkProtocolType.GarminL002:
                            ackPacket[1] = ACK;
                            break;
                    }
                    ackPacket[2] = 2;
                    ackPacket[3] = recordId;
                    ackPacket[4] = 0;
                    ackPacket[5] = this.GetChecksum(ackPacket);
                    ackPacket[6] = DLE;
                    ackPacket[7] = ETX;
                    break;
            }

            this.Receiver.Device.Send(ackPacket);
        }

        /// <summary>
        /// Searches forward from start to the end of buffer. It returns -1 when the value isn't
        /// found or start lies past the end; Parse and GetString use -1 to detect an incomplete
        /// packet or string.
        /// </summary>
        private static int IndexOf(byte[] buffer, int start, byte value) {
            int i = 0;
            int Last = buffer.Length - 1;

            for (i = start; i <= Last; i++) {
                if (buffer[i] == value)
                    return i;
            }

            return -1;
        }

        // The GARMIN D108 and D404 encode altitude and depth as a float(32-bit IEEE 754 format)
        private double GetAltitudeOrDepth(byte[] data, ref int index) {
            // Reads a 4-byte float at index and moves the cursor past it. The exact value 1.0e25
            // is returned as 0, so a waypoint carrying it gets an altitude or depth of zero
            // meters.
            index = index + 4;
            float value = BitConverter.ToSingle(data, index - 4);
            if (value == 1e+25f) {
                return 0;
            }
            else {
                return value;
            }
        }

        private int GetByte(byte[] data, ref int index) {
            // The cursor readers below each read one field at index and move index past it, so a
            // parser reads consecutive fields by passing the same variable. This one returns a
            // single unsigned byte, 0 to 255.
            index = index + 1;
            return data[index - 1];
        }

        private byte[] GetBytes(byte[] data, ref int index, int count) {
            // Copies count raw bytes. Array.Copy throws an ArgumentException if fewer than count
            // remain, and the calling waypoint parser turns that into ParsingErrorOccurred.
            byte[] retval = new byte[count];
            Array.Copy(data, index, retval, 0, count);

            index = index + count;
            return retval;
        }

        // Get a byte and convert to an int
        private int GetInt(byte[] data, ref int index) {
            // Reads a signed 16-bit integer. BitConverter uses the machine's byte order, so on a
            // little-endian machine the bytes 2C 01 give 300, and values from 0x8000 up come out
            // negative.
            index = index + 2;
            return BitConverter.ToInt16(data, index - 2);
        }

        private int GetLongWord(byte[] data, ref int index) {
            // Signed 32-bit read; the waypoint parsers mostly use it to step over fields they
            // don't keep.
            index = index + 4;
            return BitConverter.ToInt32(data, index - 4);
        }

        private double GetFloat(byte[] data, ref int index) {
            // Single-precision float widened to double. Callers that only need to skip the field
            // ignore the result.
            index = index + 4;
            return BitConverter.ToSingle(data, index - 4);
        }

        private double GetDouble(byte[] data, ref int index) {
            // Eight-byte double; the D800 position fields are read with it.
            index = index + 8;
            return BitConverter.ToDouble(data, index - 8);
        }

        private string GetString(byte[] data, ref int index) {
            // Reads ASCII up to the next zero byte and leaves index just after that zero. Example:
            // 'A' 'B' 00 at index 10 returns "AB" and sets index to 13, and a zero at index itself
            // returns an empty string and advances by one. If no zero follows, IndexOf gives -1,
            // the length becomes negative and GetString throws; the calling parser reports that
            // through ParsingErrorOccurred.
            int end = IndexOf(data, index, 0x00);
            string retval = System.Text.Encoding.ASCII.GetString(data, index, end - index);
            index = index + (end - index) + 1;
            return retval;
        }

        private string GetString(byte[] data, ref int index, int maxBytes) {
            // Reads exactly maxBytes bytes as ASCII and keeps any padding, so zero bytes become
            // '\0' characters. Where callers apply Trim, it strips spaces, but '\0' is not white
            // space and stays.
            string retval = System.Text.Encoding.ASCII.GetString(data, index, maxBytes);

            index = index + maxBytes;
            return retval;
        }

        /// <summary>
        /// Maps a packet ID to a record type under the device's link protocol. Before
        /// identification only 253, 254 and 255 are known, and both 254 and 255 map to ProductData.
        /// Any ID not listed returns Command, and ParsePacket has no case for Command, so such
        /// packets fall to its default case.
        /// </summary>
        internal GarminRecordType GetRecordType(byte recordType) {
            switch (this.Receiver.Device.LinkProtocolType) {
                case LinkProtocolType.Unidentified:
                    switch (recordType) {
                        case 254:
                        case 255:
                            return GarminRecordType.ProductData;
                        case 253:
                            return GarminRecordType.TransferDeviceProtocols;
                    }

                    break;

                case LinkProtocolType.GarminL001:
                    switch (recordType) {
                        case 0x1f:
                            return GarminRecordType.Almanac;
                        case 0x0a:
                            return GarminRecordType.Command;
                        case 0x0d:
                            return GarminRecordType.Event;
                        case 0x0c:
                            return GarminRecordType.TransferComplete;
                        case 0x0e:
                            return GarminRecordType.DateTime;
                        case 0x11:
                            return GarminRecordType.Position;
                        case 0x33:
                            return GarminRecordType.PositionVelocityTime;
                        case 0x13:
                            return GarminRecordType.ProximityWaypoint;
                        case 0x1b:
                            return GarminRecordType.Records;
                        case 0x1d:
                            return GarminRecordType.RouteHeader;
                        case 0x1e:
                            return GarminRecordType.RouteWaypoint;
                        case 0x22:
                            return GarminRecordType.Track;
                        case 0x23:
                            return GarminRecordType.Waypoint;
                        case 0x62:
                            return GarminRecordType.RouteLink;
                        case 0x63:
                            return GarminRecordType.TrackHeader;
                        case 0xfd:
                            return GarminRecordType.TransferDeviceProtocols;
                        case 0xff:
                            return GarminRecordType.ProductData;
                    }

                    break;
                case LinkProtocolType.GarminL002:
                    switch (recordType) {
                        case 4:
                            return GarminRecordType.Almanac;
                        case 0x0b:
                            return GarminRecordType.Command;
                        case 0x14:
                            return GarminRecordType.DateTime;
                        case 0x0d:
                            return GarminRecordType.Event;
                        case 0x0c:
                            return GarminRecordType.TransferComplete;
                        case 0x18:
                            return GarminRecordType.Position;
                        case 0x23:
                            return GarminRecordType.Records;
                        case 0x25:
                            return GarminRecordType.RouteHeader;
                        case 0x27:
                            return GarminRecordType.RouteWaypoint;
                        case 0x2b:
                            return GarminRecordType.Waypoint;
                        case 0xfd:
                            return GarminRecordType.TransferDeviceProtocols;
                        case 0xff:
                            return GarminRecordType.ProductData;
                    }
                    break;
            }

            return GarminRecordType.Command;
        }

        private bool ParseDateTime(byte[] data) {
            // Reads the month at data[3], the day at data[4], a 16-bit year at 5-6, a 16-bit hour
            // at 7-8, the minute at 9 and the second at 10. It builds a DateTime and raises
            // UtcDateTimeChanged before acknowledging. Out-of-range values, such as month 0, make
            // the DateTime constructor throw; the packet is then not acknowledged,
            // ParsingErrorOccurred is raised and the method returns false.
            try {
                int Month = data[3];
                int Day = data[4];
                int index = 5;
                int Year = GetInt(data, ref index);
                index = 7;
                int Hour = GetInt(data, ref index);
                int Minute = data[9];
                int Second = data[10];

                DateTime DateTimeValue = new DateTime(Year, Month, Day, Hour, Minute, Second);

                if (this.UtcDateTimeChanged != null) {
                    this.UtcDateTimeChanged(this, new DateTimeEventArgs(DateTimeValue));
                }

                // Let the device know that we received this sentence successfully
                CommandAcknowledge(GarminRecordType.DateTime);

                // Raise an event for the raw Garmin binary packet
                if (this.SentenceReceived != null) {
                    this.SentenceReceived(this, new SentenceEventArgs("(Garmin binary date/time update)", SentenceType.Recognized));
                }

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary position data was received.", ex)));
                }
            }
            return false;
        }

        private bool ParseCurrentPosition(byte[] data) {
            // LAT-float,LON-float,ALT-float

            try {
                double lat;
                double lon;

                // Radians times 180 over pi: a latitude of 0.7853981634 (pi/4) becomes 45 degrees.
                lat = (BitConverter.ToDouble(data, 3) * 180) / System.Math.PI;
                lon = (BitConverter.ToDouble(data, 11) * 180) / System.Math.PI;

                if (this.PositionReceived != null) {
                    this.PositionReceived(this, new PositionEventArgs(new Position((Latitude)lat, (Longitude)lon)));
                }

                CommandAcknowledge(GarminRecordType.Position);

                if (this.SentenceReceived != null) {
                    this.SentenceReceived(this, new SentenceEventArgs("(Garmin binary position update)", SentenceType.Recognized));
                }

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary position data was received.", ex)));
                }
            }
            return false;
        }

        private bool ParseProductData(byte[] data) {
            // Decodes the device's reply to the identification request: the product ID at 3-4, the
            // software version in hundredths at 5-6, and a zero-terminated name from 7. It then
            // acknowledges and at once asks for the protocol list, which continues identification
            // in ParseTransferDeviceProtocols.
            try {
                // Set first, so the device counts as identified even if a later read throws.
                this.Receiver.Device.IsDeviceIdentified = true;

                int index = 5;
                double rawVersion = GetInt(data, ref index);
                // The version comes in hundredths: a raw 345 becomes 3.45 and is formatted with
                // GarminCulture as "3.45".
                double version = rawVersion / 100;
                this.Receiver.Device.SetSoftwareVersion(Convert.ToString(version, this.GarminCulture));

                index = 7;
                int stringEnd = IndexOf(data, index, 0x00);
                // Without a terminating zero the name is left as it was instead of throwing.
                if (stringEnd > -1) {
                    this.Receiver.Device.SetName(System.Text.Encoding.ASCII.GetString(data, index, stringEnd - index));
                }

                index = 3;
                int id = GetInt(data, ref index);
                this.Receiver.Device.SetGarminProductID(id);

                CommandAcknowledge(GarminRecordType.ProductData);
                // Sending the next request from inside the parser chains the identification steps,
                // so no caller has to wait for replies.
                this.Send(GarminCommandType.TransferDeviceProtocols);

                // Only the subscriber's handler is guarded here. Its exception goes to
                // ErrorOccurred, and the packet still counts as decoded.
                try {
                    if (this.SentenceReceived != null) {
                        this.SentenceReceived(this, new SentenceEventArgs("(Garmin binary GPS device identification information)", SentenceType.Recognized));
                    }
                }
                catch (Exception ex2) {
                    if (this.ErrorOccurred != null) {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", ex2)));
                    }
                }
                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary device identification data was received.", ex)));
                }
            }
            return false;
        }

        private bool ParseTransferDeviceProtocols(byte[] data) {
            // Decodes the device's protocol list, a run of 3-byte entries that each hold a tag
            // letter and a 16-bit number, such as L001, D108 or A010. Each recognized entry goes
            // to a Receiver.Device setter, covering the link protocol, the layouts for waypoints,
            // route headers, almanacs and PVT, the command protocol and the supported transfers.
            // After the list it acknowledges, marks the device identified and, under A010, asks
            // for date and time, position and, if supported, streamed PVT data.
            try {
                this.Receiver.Device.IsProtocolsIdentified = true;

                // data[2] is the size byte, so a size of 30 holds 10 entries. A remainder smaller
                // than 3 is dropped by the integer division.
                int ProtocolCount = data[2] / 3;

                int tagIndex = 0;

                int i;
                for (i = 1; i <= ProtocolCount; i++) {
                    // tagIndex moves before each read, so the first entry starts at 3, the next at
                    // 6, and so on.
                    tagIndex += 3;
                    string tag = Convert.ToChar(data[tagIndex]).ToString();
                    // idIndex is a separate variable, so GetInt advancing it doesn't move
                    // tagIndex.
                    int idIndex = tagIndex + 1;
                    int ProtocolID = GetInt(data, ref idIndex);
                    // The number is padded to three digits: tag 'D' followed by the bytes 6C 00
                    // gives 108 and the name "D108".
                    string protocolName = tag + ProtocolID.ToString("000", System.Globalization.CultureInfo.InvariantCulture);

                    // Names not listed here are ignored, and the matching device setting is left
                    // as it was.
                    switch (protocolName) {
                        case "L001":
                            // Setting the link protocol here changes how GetRecordType maps IDs
                            // from this point on, including for the acknowledgement sent after the
                            // loop.
                            this.Receiver.Device.SetLinkProtocol(LinkProtocolType.GarminL001);
                            break;
                        case "L002":
                            this.Receiver.Device.SetLinkProtocol(LinkProtocolType.GarminL002);
                            break;
                        case "D100":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin100);
                            break;
                        case "D101":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin101);
                            break;
                        case "D102":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin102);
                            break;
                        case "D103":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin103);
                            break;
                        case "D104":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin104);
                            break;
                        case "D105":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin105);
                            break;
                        case "D107":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin107);
                            break;
                        case "D108":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin108);
                            break;
                        case "D109":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin109);
                            break;
                        case "D150":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin150);
                            break;
                        case "D151":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin151);
                            break;
                        case "D152":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin152);
                            break;
                        case "D154":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin154);
                            break;
                        case "D155":
                            this.Receiver.Device.SetWaypointType(WaypointType.Garmin155);
                            break;
                        case "D200":
                            this.Receiver.Device.SetRouteHeaderType(RouteHeaderType.Garmin200);
                            break;
                        case "D201":
                            this.Receiver.Device.SetRouteHeaderType(RouteHeaderType.Garmin201);
                            break;
                        case "D202":
                            this.Receiver.Device.SetRouteHeaderType(RouteHeaderType.Garmin202);
                            break;
                        case "D500":
                            this.Receiver.Device.SetAlmanacType(AlmanacType.Garmin500);
                            break;
                        case "D501":
                            this.Receiver.Device.SetAlmanacType(AlmanacType.Garmin501);
                            break;
                        case "D550":
                            this.Receiver.Device.SetAlmanacType(AlmanacType.Garmin550);
                            break;
                        case "D551":
                            this.Receiver.Device.SetAlmanacType(AlmanacType.Garmin551);
                            break;
                        case "D800":
                            this.Receiver.Device.SetPositionVelocityTimeType(PositionVelocityTimeType.Garmin800);
                            break;
                        case "D802":
                            this.Receiver.Device.SetPositionVelocityTimeType(PositionVelocityTimeType.Garmin802);
                            break;
                        case "A010":
                            this.Receiver.Device.SetDeviceCommandProtocol(DeviceCommandProtocol.GarminA010);
                            break;
                        case "A011":
                            this.Receiver.Device.SetDeviceCommandProtocol(DeviceCommandProtocol.GarminA011);
                            break;
                        case "A100":
                            this.Receiver.Device.SetSupportsWaypoints(true);
                            break;
                        case "A200":
                            this.Receiver.Device.SetSupportsRoutes(true);
                            break;
                        case "A201": // Transfer Routes
                                     // D202 added in A201
                            this.Receiver.Device.SetSupportsRoutes(true);
                            break;
                        case "A300":
                            this.Receiver.Device.SetSupportsTracks(true);
                            break;
                        // Transfer Tracks
                        case "A301":
                            this.Receiver.Device.SetSupportsTracks(true);
                            break;
                        // Transfer Proximity Waypoints
                        case "A400":
                            this.Receiver.Device.SetSupportsProximityWaypoints(true);
                            break;
                        // Transfer Almanac
                        case "A500":
                            this.Receiver.Device.SetSupportsAlmanac(true);
                            break;
                        // Transfer Date & Time
                        case "A600":
                            this.Receiver.Device.SetSupportsDateTime(true);
                            break;
                        case "A800":
                            this.Receiver.Device.SetSupportsPositionVelocityTime(true);
                            break;
                    }
                }

                // The acknowledgement names ID 0xFD, which is the same under both link protocols
                // and before either is known.
                CommandAcknowledge(GarminRecordType.TransferDeviceProtocols);
                this.Receiver.Device.SetIsIdentified(true);

                // Ask once for the date, time and position, then for position, velocity and time data every second
                if (this.Receiver.Device.DeviceCommandProtocol == DeviceCommandProtocol.GarminA010) {
                    Send(GarminCommandType.TransferDateTime);
                    Send(GarminCommandType.TransferPosition);
                    if (this.Receiver.Device.SupportsPositionVelocityTime) {
                        Send(GarminCommandType.StartPositionVelocityTimeData);
                    }
                }
                try {
                    if (this.SentenceReceived != null) {
                        this.SentenceReceived(this, new SentenceEventArgs("(Garmin binary GPS device protocol information)", SentenceType.Recognized));
                    }
                }
                catch (Exception ex2) {
                    if (this.ErrorOccurred != null) {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", ex2)));
                    }
                }
                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary device capability data was received.", ex)));
                }
            }

            return false;
        }
        #region Parsing Almanacs

        private bool ParseAlmanac(byte[] data) {
            // If the device has reported no almanac layout, this calls Receiver.Device.Refresh()
            // and returns false without acknowledging. Otherwise it marks the almanac as received
            // and hands the packet to the parser for the reported layout. A layout without its own
            // parser is only acknowledged and reported as a recognized sentence.
            try {
                if (this.Receiver.Device.AlmanacType == AlmanacType.Unavailable) {
                    this.Receiver.Device.Refresh();
                }
                else {
                    this.Receiver.Device.IsAlmanacReceived = true;

                    switch (this.Receiver.Device.AlmanacType) {
                        case AlmanacType.Garmin500:
                            return ParseD500Almanac(data);
                        case AlmanacType.Garmin501:
                            return ParseD501Almanac(data);
                        case AlmanacType.Garmin550:
                            return ParseD550Almanac(data);
                        case AlmanacType.Garmin551:
                            return ParseD551Almanac(data);
                        default:
                            CommandAcknowledge(GarminRecordType.Almanac);

                            try {
                                if (this.SentenceReceived != null) {
                                    this.SentenceReceived(this, new SentenceEventArgs(@"(Garmin binary almanac information)", SentenceType.Recognized));
                                }
                            }
                            catch (Exception ex2) {
                                if (this.ErrorOccurred != null) {
                                    this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", ex2)));
                                }
                            }

                            return true;
                    }
                }
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary device capability data was received.", ex)));
                }
            }

            return false;
        }
        #endregion
        #region Parsing Position, Velocity and Time data
        private bool ParsePositionVelocityTime(byte[] data) {
            // Marks PVT data as flowing, then decodes the packet if the device reported the D800
            // layout. For any other layout it sends StopPositionVelocityTimeData so the device
            // stops streaming packets that can't be read, raises ParsingErrorOccurred and still
            // returns true.
            this.Receiver.Device.IsPvtDataEnabled = true;
            switch (this.Receiver.Device.PositionVelocityTimeType) {
                case PositionVelocityTimeType.Garmin800:
                    return ParseD800PositionVelocityTime(data);
                default:
                    Send(GarminCommandType.StopPositionVelocityTimeData);
                    if (this.ParsingErrorOccurred != null) {
                        this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException(@"Position/velocity/time data is in an unrecognized packet type.  This packet may be in a format newer than those documented by Garmin® International.")));
                    }
                    return true;
            }
        }

        private bool ParseD800PositionVelocityTime(byte[] data) {
            // Reads fields at fixed offsets. Three error floats at 7, 11 and 15 are raised as
            // mean, horizontal and vertical position error in meters. The fix code is at 19-20, an
            // 8-byte value at 21, and the position is two radian doubles at 29 and 37. Events fire
            // in that order: the three errors, then the fix events, then PositionReceived.
            try {
                int index = 7;
                Distance epeMetersValue = new Distance(GetFloat(data, ref index), DistanceUnit.Meters);
                if (this.PositionErrorChanged != null) {
                    this.PositionErrorChanged(this, new PositionErrorEventArgs(new PositionError(PositionErrorType.Mean, epeMetersValue)));
                }

                index = 11;
                Distance ephMetersValue = new Distance(GetFloat(data, ref index), DistanceUnit.Meters);
                if (this.HorizontalErrorChanged != null) {
                    this.HorizontalErrorChanged(this, new PositionErrorEventArgs(new PositionError(PositionErrorType.Horizontal, ephMetersValue)));
                }

                index = 15;
                Distance epvMetersValue = new Distance(GetFloat(data, ref index), DistanceUnit.Meters);
                if (this.VerticalErrorChanged != null) {
                    this.VerticalErrorChanged(this, new PositionErrorEventArgs(new PositionError(PositionErrorType.Vertical, epvMetersValue)));
                }

                index = 19;
                // Fix code 1 reports NoFix. Codes 2 and 3 report a 2D or 3D GPS fix, and 4 and 5
                // report the same methods with DifferentialGpsFix. Codes 2 to 5 raise FixObtained
                // first. Any other value, including 0, raises no fix event.
                int FixCode = GetInt(data, ref index);
                switch (FixCode) {
                    case 1:
                        if (this.FixQualityChanged != null) {
                            this.FixQualityChanged(this, new FixQualityEventArgs(FixQuality.NoFix));
                        }
                        break;
                    case 2:
                        if (this.FixObtained != null) {
                            this.FixObtained(this, System.EventArgs.Empty);
                        }
                        if (this.FixMethodChanged != null) {
                            this.FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix2D));
                        }
                        if (this.FixQualityChanged != null) {
                            this.FixQualityChanged(this, new FixQualityEventArgs(FixQuality.GpsFix));
                        }
                        break;
                    case 3:
                        if (this.FixObtained != null) {
                            this.FixObtained(this, System.EventArgs.Empty);
                        }
                        if (this.FixMethodChanged != null) {
                            this.FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix3D));
                        }
                        if (this.FixQualityChanged != null) {
                            this.FixQualityChanged(this, new FixQualityEventArgs(FixQuality.GpsFix));
                        }
                        break;
                    case 4:
                        if (this.FixObtained != null) {
                            this.FixObtained(this, System.EventArgs.Empty);
                        }
                        if (this.FixMethodChanged != null) {
                            this.FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix2D));
                        }
                        if (this.FixQualityChanged != null) {
                            this.FixQualityChanged(this, new FixQualityEventArgs(FixQuality.DifferentialGpsFix));
                        }
                        break;
                    case 5:
                        if (this.FixObtained != null) {
                            this.FixObtained(this, System.EventArgs.Empty);
                        }

                        if (this.FixMethodChanged != null) {
                            this.FixMethodChanged(this, new FixMethodEventArgs(FixMethod.Fix3D));
                        }

                        if (this.FixQualityChanged != null) {
                            this.FixQualityChanged(this, new FixQualityEventArgs(FixQuality.DifferentialGpsFix));
                        }
                        break;
                }

                index = 21;
                double tow = GetDouble(data, ref index);

                // Reads latitude at 29 and longitude at 37 and converts them from radians to
                // degrees. ParsePositionDouble gets a copy of the offset, so index is not moved by
                // this call.
                Position position = ParsePositionDouble(data, 29);
                if (this.PositionReceived != null) {
                    this.PositionReceived(this, new PositionEventArgs(position));
                }

                index = 37;
                GetFloat(data, ref index);

                // Altitude
                index = 3;
                GetFloat(data, ref index);

                try {
                    if (this.SentenceReceived != null) {
                        this.SentenceReceived(this, new SentenceEventArgs(@"(Garmin binary almanac information)", SentenceType.Recognized));
                    }
                }
                catch (Exception ex2) {
                    if (this.ErrorOccurred != null) {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", ex2)));
                    }
                }
                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary device capability data was received.", ex)));
                }
            }

            return false;
        }
        #endregion
        #region Parse Waypoints
        private bool ParseWaypoint(byte[] data, bool IsRouteWaypoint) {
            // Decodes one waypoint packet with the layout the device reported, then acknowledges
            // it and raises SentenceReceived. If decoding succeeded it also raises
            // WaypointDownloaded with CurrentWaypoint. It returns the layout parser's result.
            var located = false;

            try {
                // With no known layout it calls Refresh on the device and on the waypoint list,
                // then returns false without acknowledging.
                if (this.Receiver.Device.WaypointType == WaypointType.Unavailable) {
                    this.Receiver.Device.Refresh();
                    this.Receiver.Waypoints.Refresh(true);
                    return false;
                }

                // The first waypoint after Send(TransferWaypoints) clears the flag, marks
                // waypoints as received and raises WaypointDownloadBegins; later waypoints skip
                // this block.
                if (this.IsWaitingForFirstWaypoint) {
                    this.IsWaitingForFirstWaypoint = false;
                    this.Receiver.Device.IsWaypointsReceived = true;
                    if (this.WaypointDownloadBegins != null) {
                        this.WaypointDownloadBegins(this, System.EventArgs.Empty);
                    }
                }

                // A layout not listed here leaves located false. The packet is still acknowledged,
                // but no WaypointDownloaded fires.
                switch (this.Receiver.Device.WaypointType) {
                    case WaypointType.Garmin100:
                        located = ParseD100Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin101:
                        located = ParseD101Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin102:
                        located = ParseD102Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin103:
                        located = ParseD103Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin104:
                        located = ParseD104Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin105:
                        located = ParseD105Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin106:
                        located = ParseD106Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin107:
                        located = ParseD107Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin108:
                        located = ParseD108Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin109:
                        located = ParseD109Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin150:
                        located = ParseD150Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin151:
                        located = ParseD151Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin152:
                        located = ParseD152Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin154:
                        located = ParseD154Waypoint(data, IsRouteWaypoint);
                        break;
                    case WaypointType.Garmin155:
                        located = ParseD155Waypoint(data, IsRouteWaypoint);
                        break;
                }

                // Waypoints carried inside a route would not be acknowledged here. ParsePacket,
                // the only caller shown, passes false, so each waypoint packet that gets past the
                // layout check receives an ACK.
                if (!IsRouteWaypoint) {
                    CommandAcknowledge(GarminRecordType.Waypoint);
                }

                try {
                    if (this.SentenceReceived != null) {
                        this.SentenceReceived(this, new SentenceEventArgs(@"(Garmin binary waypoint information)", SentenceType.Recognized));
                    }

                    // CurrentWaypoint is read here, so a layout parser must set it before
                    // returning true.
                    if (this.WaypointDownloaded != null && located) {
                        this.WaypointDownloaded(this, new WaypointEventArgs(this.CurrentWaypoint));
                    }
                }
                catch (Exception ex2) {
                    if (this.ErrorOccurred != null) {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", ex2)));
                    }
                }

                return located;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary device capability data was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the D100 layout at fixed offsets: a 6-byte identifier at 3-8, a semicircle
        /// position at 9-16, 4 unused bytes at 17-20 and a 40-byte comment at 21-60. The
        /// identifier, padding included, is passed untrimmed to GetExistingOrNewItem, and the other
        /// fields are written onto the waypoint it returns.
        /// </summary>
        private bool ParseD100Waypoint(byte[] data, bool IsRouteWaypoint) {
            // ident - string (6-byte) 
            // position - semicircle (8-byte position)
            // empty - longword
            // cmnt - string (40-byte comment/description of waypoint)

            try {
                // Offset 3 skips DLE, packet ID and size; the same start applies to every waypoint
                // layout below.
                int index = 3;


                // ident - string (6-byte) 
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));

                // position - semicircle (8-byte position)
                Position pos = GetSemicircle(data, ref index);
                // GetSemicircle has moved index forward by 8, so the unused field starts at 17.
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                // empty - longword
                GetLongWord(data, ref index);

                // cmnt - string (40-byte comment/description of waypoint)
                waypoint.Description = GetString(data, ref index, 40).Trim();

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                // ParseWaypoint raises WaypointDownloaded with this value when the method returns
                // true; each layout parser below sets it the same way.
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// The D100 fields through the comment, then a 4-byte float at 61-64 that is skipped and a
        /// 1-byte symbol at 65.
        /// </summary>
        private bool ParseD101Waypoint(byte[] data, bool IsRouteWaypoint) {
            // D101
            // ident - string (6-byte) 
            // position - semicircle (8-byte position)
            // empty - longword
            // cmnt - string (40-byte comment/description of waypoint)
            // dst - float (4-byte)
            // smbl - byte (1-byte)

            try {
                int index = 3;


                // ident - string (6-byte) 
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));

                // position - semicircle (8-byte position)
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                // empty - longword
                GetLongWord(data, ref index);

                // cmnt - string (40-byte comment/description of waypoint)
                waypoint.Description = GetString(data, ref index, 40).Trim();

                // dst - float (4-byte)
                GetFloat(data, ref index);

                // smbl - byte (1-byte)
                waypoint.SetGarminSymbol8Bit(GetByte(data, ref index));

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                try {
                    if (this.WaypointDownloaded != null) {
                        this.WaypointDownloaded(this, new WaypointEventArgs(waypoint));
                    }
                }
                catch (Exception ex2) {
                    if (this.ErrorOccurred != null) {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", ex2)));
                    }
                }

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Same as D101 except that the symbol is a 16-bit value at 65-66, set through
        /// SetGarminSymbol16Bit instead of the 8-bit setter.
        /// </summary>
        private bool ParseD102Waypoint(byte[] data, bool IsRouteWaypoint) {
            // D102
            // ident - string (6-byte) 
            // position - semicircle (8-byte position)
            // empty - longword
            // cmnt - string (40-byte comment/description of waypoint)
            // dst - float (4-byte)
            // smbl - int (2-byte)

            try {
                int index = 3;


                // ident - string (6-byte) 
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));

                // position - semicircle (8-byte position)
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                // empty - longword
                GetLongWord(data, ref index);

                // cmnt - string (40-byte comment/description of waypoint)
                waypoint.Description = GetString(data, ref index, 40).Trim();

                // dst - float (4-byte)
                GetFloat(data, ref index);

                // smbl - int (2-byte)
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index));

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// The D100 fields, then a 1-byte symbol at 61 and a 1-byte display mode at 62, with no
        /// float in between.
        /// </summary>
        private bool ParseD103Waypoint(byte[] data, bool IsRouteWaypoint) {
            // D103 (waypoint group and icon)
            // ident - string (6-byte) 
            // position - semicircle (8-byte position)
            // empty - longword
            // cmnt - string (40-byte comment/description of waypoint)
            // smbl - byte (1-byte symbol)
            // dspl - byte (1-byte display mode)

            try {
                int index = 3;


                // ident - string (6-byte) 
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));

                // position - semicircle (8-byte position)
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                // empty - longword
                GetLongWord(data, ref index);

                // cmnt - string (40-byte comment/description of waypoint)
                waypoint.Description = GetString(data, ref index, 40).Trim();

                // smbl - byte (1-byte symbol)
                waypoint.SetGarminD103Symbol(GetByte(data, ref index));

                // dspl - int (1-byte display mode)
                waypoint.SetGarminD103DisplayMode(GetByte(data, ref index));

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// The D100 fields, then a float at 61-64 that is skipped, a 16-bit symbol at 65-66 and a
        /// display byte at 67.
        /// </summary>
        private bool ParseD104Waypoint(byte[] data, bool IsRouteWaypoint) {
            // D104 (waypoint group, icon and display)
            // ident - string (6-byte) 
            // position - semicircle (8-byte position)
            // empty - longword
            // cmnt - string (40-byte comment/description of waypoint)
            // empty - float (4-byte)
            // smbl - int (2-byte symbol)
            // dspl - byte (1-byte display mode)

            try {
                int index = 3;


                // ident - string (6-byte) 
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));

                // position - semicircle (8-byte position)
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                GetLongWord(data, ref index); // empty - longword
                waypoint.Description = GetString(data, ref index, 40).Trim(); // cmnt - string (40-byte comment/description of waypoint)
                GetFloat(data, ref index); // empty - float (4-byte)
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index)); // smbl - int (2-byte symbol)
                waypoint.SetGarminD104DisplayMode(GetByte(data, ref index)); // dspl - byte (1-byte display mode)
                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        private bool ParseD105Waypoint(byte[] data, bool IsRouteWaypoint) {
            // position - semicircle (8-byte position)
            // smbl - int (2-byte symbol)
            // ident - string (6-byte) 

            try {
                // The position (3-10) and the 16-bit symbol (11-12) come first, and the
                // zero-terminated identifier starts at 13.
                int index = 3;
                // The identifier is read through its own cursor, because the waypoint has to be
                // looked up before the position can be stored on it, while index still walks the
                // fields from 3.
                int identIndex = 13;
                // position - semicircle (8-byte position)

                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref identIndex));

                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index)); // smbl - int (2-byte symbol)
                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// A class byte at 3, 13 subclass bytes at 4-16, the position at 17-24 and the symbol at
        /// 25-26, then zero-terminated strings from 27: first the identifier, read through
        /// identIndex for the lookup, then the link.
        /// </summary>
        private bool ParseD106Waypoint(byte[] data, bool IsRouteWaypoint) {
            // D106 (user/enhanced user)
            // class
            // subclass
            // position
            // smbl
            // ident
            // cmnt
            // facility
            // city
            // state
            // country
            // address
            // phone_nr

            try {
                // class: byte 
                // subclass: byte[13]  // (char subclass[18])
                // position: semicircle // (long lat; long lon)
                // smbl: int
                // phone_nr:  string
                // link:string

                int index = 3;
                int identIndex = 27;

                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref identIndex));
                waypoint.SetGarminD106Class(GetByte(data, ref index)); //class - byte 

                waypoint.SubClass = GetBytes(data, ref index, 13);
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index));

                // index is at 27 here, so this reads the identifier a second time and drops it;
                // the link string comes right after.
                GetString(data, ref index); // skip string
                waypoint.Link = GetString(data, ref index); // link - string

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// The D100 fields, then the symbol at 61, the display mode at 62, a float at 63-66 that is
        /// skipped and a color byte at 67. Symbol and display mode use the D103 setters.
        /// </summary>
        private bool ParseD107Waypoint(byte[] data, bool IsRouteWaypoint) {
            // D107 (waypoint group, icon, display and color)
            // ident - string (6-byte) 
            // position - semicircle (8-byte position)
            // empty - longword
            // cmnt - string (40-byte comment/description of waypoint)
            // smbl - byte (1-byte symbol)
            // dspl - byte (1-byte display mode)
            // empty - float (4-byte)
            // colour - byte (1-byte)

            try {
                int index = 3;
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));  // ident - string (6-byte) 

                Position pos = GetSemicircle(data, ref index); // position - semicircle (8-byte position)
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;

                GetLongWord(data, ref index); // empty - longword
                waypoint.Description = GetString(data, ref index, 40).Trim(); // cmnt - string (40-byte comment/description of waypoint)
                waypoint.SetGarminD103Symbol(GetByte(data, ref index)); // smbl - byte (1-byte symbol)
                waypoint.SetGarminD103DisplayMode(GetByte(data, ref index)); // dspl - int (1-byte display mode)
                GetFloat(data, ref index); // empty - float (4-byte)
                waypoint.SetGarminD107Color(GetByte(data, ref index)); // colour - byte (1-byte)
                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Single bytes at 3 to 6 (class, color, display mode, an attribute byte that is skipped),
        /// a 16-bit symbol at 7-8, 18 subclass bytes at 9-26, the position at 27-34, floats for
        /// altitude (35-38), depth (39-42) and distance (43-46), 2-byte state at 47-48 and country
        /// at 49-50. The zero-terminated identifier starts at 51.
        /// </summary>
        private bool ParseD108Waypoint(byte[] data, bool IsRouteWaypoint) {
            // class
            // color
            // display
            // attr
            // smbl
            // subclass
            // position
            // alt
            // depth
            // dist
            // state
            // country
            // ident
            // cmnt
            // facility
            // city
            // address
            // cross_road

            try {
                int index = 3;
                int identIndex = 51;
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref identIndex));

                waypoint.SetGarminD108Class(GetByte(data, ref index)); // class - byte (1-byte waypoint class)
                waypoint.SetGarminD108Color(GetByte(data, ref index)); // color - int (1-byte waypoint color)
                waypoint.SetGarminD108DisplayMode(GetByte(data, ref index)); // dspl - int (1-byte display mode)
                GetByte(data, ref index); // empty - int (1-byte attribute)
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index)); // smbl - int (2-byte symbol)
                waypoint.SubClass = GetBytes(data, ref index, 18); // byte(18-byte subclass)

                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                // Altitude and depth go through GetAltitudeOrDepth, so the value 1.0e25 becomes 0
                // meters.
                waypoint.Altitude = new Distance(GetAltitudeOrDepth(data, ref index), DistanceUnit.Meters);
                waypoint.Depth = new Distance(GetAltitudeOrDepth(data, ref index), DistanceUnit.Meters);
                GetFloat(data, ref index); // distance 
                waypoint.State = GetString(data, ref index, 2);
                waypoint.Country = GetString(data, ref index, 2);
                // index has reached 51, where the identifier read through identIndex sits, so it
                // is read again and dropped. The comment, facility, city, address and cross road
                // follow as zero-terminated strings in that order. A missing terminator in any of
                // them throws, and the whole waypoint is reported through ParsingErrorOccurred.
                GetString(data, ref index);
                waypoint.Description = GetString(data, ref index);
                waypoint.Facility = GetString(data, ref index);
                waypoint.City = GetString(data, ref index);
                waypoint.Address = GetString(data, ref index);
                waypoint.IntersectingRoad = GetString(data, ref index);

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D108 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Like D108 but shifted by one leading byte: a skipped byte at 3, class at 4, a combined
        /// color and display byte at 5, attribute at 6, symbol at 7-8, subclass at 9-26, position
        /// at 27-34, altitude, depth and distance at 35-46, state at 47-48 and country at 49-50.
        /// Four more bytes at 51-54 are skipped, and the identifier starts at 55.
        /// </summary>
        private bool ParseD109Waypoint(byte[] data, bool IsRouteWaypoint) {
            // unused - byte
            // class - byte
            // color - byte
            // display - byte
            // attr - byte
            // smbl - int
            // subclass - byte[18]
            // position - semicircle
            // alt - float
            // depth - float
            // dist - float
            // state - byte[2]
            // country - byte[2]
            // datum -  uint
            // ident - string
            // cmnt - string
            // facility - string
            // city - string
            // address -  string
            // cross_road - string

            try {
                int index = 3;
                int identIndex = 55;
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref identIndex));

                GetByte(data, ref index); // unused - byte
                waypoint.SetGarminD108Class(GetByte(data, ref index)); // class - byte
                // Convert.ToByte narrows the 0-255 value from GetByte without loss, and the same
                // byte then goes to both setters.
                byte d109Color = Convert.ToByte(GetByte(data, ref index)); // color - byte - is also read into display
                waypoint.SetGarminD109Color(d109Color);
                waypoint.SetGarminD109DisplayMode(d109Color);
                GetByte(data, ref index); // attr - byte
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index)); // smbl - int
                waypoint.SubClass = GetBytes(data, ref index, 18); // subclass - byte[18]
                Position pos = GetSemicircle(data, ref index); // position - semicircle
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                waypoint.Altitude = new Distance(GetAltitudeOrDepth(data, ref index), DistanceUnit.Meters);
                waypoint.Depth = new Distance(GetAltitudeOrDepth(data, ref index), DistanceUnit.Meters);
                GetFloat(data, ref index); // dist - float  
                waypoint.State = GetString(data, ref index, 2); // state - byte[2]
                waypoint.Country = GetString(data, ref index, 2); // country - byte[2]
                GetLongWord(data, ref index); // datum - uint
                // index is at 55, where the identifier sits, so it is read again and dropped
                // before the comment and the other strings.
                GetString(data, ref index);
                waypoint.Description = GetString(data, ref index);
                waypoint.Facility = GetString(data, ref index);
                waypoint.City = GetString(data, ref index);
                waypoint.Address = GetString(data, ref index);
                waypoint.IntersectingRoad = GetString(data, ref index);

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                this.CommandAcknowledge(GarminRecordType.Waypoint);
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D108 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Fixed-width fields: a 6-byte identifier at 3-8, a 2-byte country at 9-10, class at 11,
        /// the semicircle position at 12-19, a 16-bit altitude at 20-21, then city (24 bytes,
        /// 22-45), state (2, 46-47), facility (30, 48-77) and comment (40, 78-117). None of these
        /// strings is trimmed, so they keep any padding.
        /// </summary>
        private bool ParseD150Waypoint(byte[] data, bool IsRouteWaypoint) {
            // ident - string
            // cc - string
            // class - byte
            // lat - int (4-byte latitude)
            // lon - int (4-byte longitude)
            // alt - int (4-byte altitude)
            // city - string
            // state - string
            // facility - string
            // cmnt - string

            try {
                int index = 3;
                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6)); // ident - string
                waypoint.Country = GetString(data, ref index, 2); // cc - string
                waypoint.SetGarminD150Class(GetByte(data, ref index)); // class - byte
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                // The altitude is a signed 16-bit value, taken as meters.
                waypoint.Altitude = new Distance(this.GetInt(data, ref index), DistanceUnit.Meters); // alt - int
                waypoint.City = GetString(data, ref index, 24); // city - string
                waypoint.State = GetString(data, ref index, 2); // state - string
                waypoint.Facility = GetString(data, ref index, 30); // facility - string
                waypoint.Description = GetString(data, ref index, 40); // cmnt - string
                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Fixed-width fields: identifier at 3-8, position at 9-16, a 4-byte value at 17-20 that is
        /// skipped, a 40-byte comment at 21-60, a float at 61-64 that is skipped, facility at
        /// 65-94, city at 95-118, state at 119-120, a 16-bit altitude at 121-122, country at
        /// 123-124, a skipped byte at 125 and class at 126.
        /// </summary>
        private bool ParseD151Waypoint(byte[] data, bool IsRouteWaypoint) {
            // ident_str - string
            // position - semicircle
            // nmpt - longword
            // cmnt - string
            // alt - float
            // facility - string
            // city - string
            // state - string
            // cc - string
            // unknown - byte
            // class - byte

            try {
                int index = 3;

                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                GetLongWord(data, ref index); // nmpt - longWord
                waypoint.Description = GetString(data, ref index, 40); // cmnt - string

                GetFloat(data, ref index); // alt - float
                waypoint.Facility = GetString(data, ref index, 30); // facility - string
                waypoint.City = GetString(data, ref index, 24); // city - string
                waypoint.State = GetString(data, ref index, 2); // state - string                                               
                // The altitude stored on the waypoint is this signed 16-bit value at 121-122,
                // taken as meters.
                waypoint.Altitude = new Distance(this.GetInt(data, ref index), DistanceUnit.Meters); // alt - int
                waypoint.Country = GetString(data, ref index, 2); // cc - string

                GetByte(data, ref index); // unknown - byte
                waypoint.SetGarminD151Class(GetByte(data, ref index)); // class - byte

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// Same offsets as D151; only the class setter differs.
        /// </summary>
        private bool ParseD152Waypoint(byte[] data, bool IsRouteWaypoint) {
            // ident - string
            // position - semicircle
            // nmpt - longword
            // cmnt - string
            // alt - float
            // facility - string
            // city - string
            // state - string
            // cc - string
            // unknown - byte
            // class - byte

            try {
                int index = 3;

                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));
                Position pos = GetSemicircle(data, ref index);
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                GetLongWord(data, ref index); // nmpt - longWord
                waypoint.Description = GetString(data, ref index, 40); // cmnt - string
                GetFloat(data, ref index); // alt - float
                waypoint.Facility = GetString(data, ref index, 30); // facility - string
                waypoint.City = GetString(data, ref index, 24); // city - string
                waypoint.State = GetString(data, ref index, 2); // state - string                                               
                waypoint.Altitude = new Distance(this.GetInt(data, ref index), DistanceUnit.Meters); // alt - int
                waypoint.Country = GetString(data, ref index, 2); // cc - string

                GetByte(data, ref index); // unknown - byte
                waypoint.SetGarminD152Class(GetByte(data, ref index)); // class - byte

                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// The D151 layout followed by a 16-bit symbol at 127-128.
        /// </summary>
        private bool ParseD154Waypoint(byte[] data, bool IsRouteWaypoint) {
            // ident - string
            // position - semicircle
            // nmpt - longword
            // cmnt - string
            // alt - float
            // facility - string
            // city - string
            // state - string
            // cc - string
            // unknown - byte
            // class - byte
            // symbol - int

            try {
                int index = 3;

                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));
                Position pos = GetSemicircle(data, ref index); // position - semicircle
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                GetLongWord(data, ref index); // nmpt - longWord
                waypoint.Description = GetString(data, ref index, 40); // cmnt - string
                GetFloat(data, ref index); // alt - float
                waypoint.Facility = GetString(data, ref index, 30); // facility - string
                waypoint.City = GetString(data, ref index, 24); // city - string
                waypoint.State = GetString(data, ref index, 2); // state - string                                               
                waypoint.Altitude = new Distance(this.GetInt(data, ref index), DistanceUnit.Meters); // alt - int
                waypoint.Country = GetString(data, ref index, 2); // cc - string
                GetByte(data, ref index); // unknown - byte
                waypoint.SetGarminD154Class(GetByte(data, ref index)); // class - byte
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index)); // symbol - int
                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        /// <summary>
        /// The D154 layout followed by a display byte at 129.
        /// </summary>
        private bool ParseD155Waypoint(byte[] data, bool IsRouteWaypoint) {
            // ident - string
            // position - semicircle
            // nmpt - longword
            // cmnt - string
            // alt - float
            // facility - string
            // city - string
            // state - string
            // cc - string
            // unknown - byte
            // class - byte
            // symbol - int
            // dspl - byte

            try {
                int index = 3;

                var waypoint = this.Receiver.Waypoints.GetExistingOrNewItem(GetString(data, ref index, 6));
                Position pos = GetSemicircle(data, ref index); // position - semicircle
                waypoint.Latitude = pos.Latitude;
                waypoint.Longitude = pos.Longitude;
                GetLongWord(data, ref index); // nmpt - longWord
                waypoint.Description = GetString(data, ref index, 40); // cmnt - string
                GetFloat(data, ref index); // alt - float
                waypoint.Facility = GetString(data, ref index, 30); // facility - string
                waypoint.City = GetString(data, ref index, 24); // city - string
                waypoint.State = GetString(data, ref index, 2); // state - string                                               
                waypoint.Altitude = new Distance(this.GetInt(data, ref index), DistanceUnit.Meters); // alt - int
                waypoint.Country = GetString(data, ref index, 2); // cc - string
                GetByte(data, ref index); // unknown - byte
                waypoint.SetGarminD155Class(GetByte(data, ref index)); // class - byte
                waypoint.SetGarminSymbol16Bit(GetInt(data, ref index)); // symbol - int 
                waypoint.SetGarminD155DisplayMode(GetByte(data, ref index)); // dspl - byte 
                waypoint.SetIsDirty(false);
                waypoint.Device = this.Receiver.Device;
                CurrentWaypoint = waypoint;

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Invalid or corrupt Garmin binary D100 waypoint was received.", ex)));
                }
            }

            return false;
        }

        #endregion
        #region Parse Almanac
        private bool ParseD500Almanac(byte[] data) {
            return false;
        }
        private bool ParseD501Almanac(byte[] data) {
            return false;
        }
        private bool ParseD550Almanac(byte[] data) {
            return false;
        }
        private bool ParseD551Almanac(byte[] data) {
            return false;
        }
        #endregion

        /// <summary>
        /// Reads a signed 32-bit value at startIndex without moving any cursor; GetSemicircle
        /// advances its own index after each call.
        /// </summary>
        private int GetWord(byte[] data, int startIndex) {
            byte[] bytes = new byte[4];

            System.Array.Copy(data, startIndex, bytes, 0, 4);
            return System.BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Reads latitude and longitude as 32-bit semicircles and scales each by 180 / 2^31 to get
        /// degrees, moving Index past both. Example: 0x20000000 (536870912) becomes 45 degrees and
        /// -2^31 becomes -180. A read past the end is rethrown as ParsingException.
        /// </summary>
        private Position GetSemicircle(byte[] data, ref int Index) {
            try {
                var latitude = (GetWord(data, Index)) * (180 / Math.Pow(2, 31));
                Index = Index + 4;
                var longitude = (GetWord(data, Index)) * (180 / Math.Pow(2, 31));
                Index = Index + 4;
                return new Position((Latitude)latitude, (Longitude)longitude);
            }
            catch (Exception ex) {
                throw new ParsingException(@"Unable to convert byte  As Byte() into waypoint latitude and longitude.", ex);
            }
        }

        // Parse Garmin D800_Pvt_Data_Type packets

        private Position ParsePositionDouble(byte[] data, int startIndex) {
            // startIndex is a by-value parameter, so advancing it through GetDouble moves from
            // latitude to longitude without touching the caller's variable.
            try {
                var latitude = (this.GetDouble(data, ref startIndex)) * (180 / Math.PI);
                var longitude = (this.GetDouble(data, ref startIndex)) * (180 / Math.PI);

                return new Position((Latitude)latitude, (Longitude)longitude);
            }
            catch (Exception ex) {
                throw new ParsingException(@"Unable to convert byte  As Byte() into waypoint latitude and longitude.", ex);
            }
        }

        /// <summary>
        /// Acknowledges the transfer-complete packet and works out which command has finished. If
        /// it was a waypoint transfer, it raises WaypointDownloadEnds. A read failure is reported
        /// through ParsingErrorOccurred and the method returns false.
        /// </summary>
        private bool ParseTransferComplete(byte[] data) {
            byte completedType;
            GarminRecordType recordType = GarminRecordType.Command;
            GarminCommandType commandType = GarminCommandType.AbortTransfer;

            try {
                // Tell the receiver.device that we got the memo that the data transfer completed
                CommandAcknowledge(GarminRecordType.TransferComplete);
                // This is the record type that we request be transmitted (under Garmin binary, that is)
                completedType = data[1];

                // When this is reached from ParsePacket, data[1] is 0x0C under both link
                // protocols. Neither switch turns that into anything but Command, so the command
                // check below runs.
                switch (this.Receiver.Device.LinkProtocolType) {
                    case LinkProtocolType.GarminL001:
                        switch (completedType) {
                            case 0x0a:
                                recordType = GarminRecordType.Command;
                                break;
                            case 0x0e:
                                recordType = GarminRecordType.DateTime;
                                break;
                            case 0x0c:
                            case 0x20:
                            case 0x21:
                                break;
                            case 0x11:
                                recordType = GarminRecordType.Position;
                                break;
                            case 0x13:
                                recordType = GarminRecordType.ProximityWaypoint;
                                break;
                            case 0x1f:
                                recordType = GarminRecordType.Almanac;
                                break;
                            case 0x33:
                                recordType = GarminRecordType.PositionVelocityTime;
                                break;
                            case 0x1d:
                                recordType = GarminRecordType.RouteHeader;
                                break;
                            case 0x62:
                                recordType = GarminRecordType.RouteLink;
                                break;
                            case 0x1e:
                                recordType = GarminRecordType.RouteWaypoint;
                                break;
                            case 0x22:
                                recordType = GarminRecordType.Track;
                                break;
                            case 0x23:
                                recordType = GarminRecordType.Waypoint;
                                break;
                            case 0x63:
                                recordType = GarminRecordType.TrackHeader;
                                break;
                        }
                        break;
                    case LinkProtocolType.GarminL002:
                        switch (completedType) {
                            case 0x0b:
                                recordType = GarminRecordType.Command;
                                break;
                            case 0x14:
                                recordType = GarminRecordType.DateTime;
                                break;
                            case 0x26:
                                break;
                            case 0x04:
                                recordType = GarminRecordType.Almanac;
                                break;
                            case 0x18:
                                recordType = GarminRecordType.Position;
                                break;
                            case 0x25:
                                recordType = GarminRecordType.RouteHeader;
                                break;
                            case 0x27:
                                recordType = GarminRecordType.RouteWaypoint;
                                break;
                            case 0x2b:
                                recordType = GarminRecordType.Waypoint;
                                break;
                        }
                        break;

                }

                // The command field in this packet refers to the command they want to send it on the _behalf_ of the Receiver
                if (recordType == GarminRecordType.Command) {
                    // data[3] is the low byte of the finished command's code, decoded with the
                    // same numbers Send uses. Example under L001 and A010: 10 0C 02 07 00 .. 10 03
                    // gives TransferWaypoints.
                    switch (this.Receiver.Device.DeviceCommandProtocol) {
                        case DeviceCommandProtocol.GarminA010:
                            switch (data[3]) {
                                case 0x01:
                                    commandType = GarminCommandType.TransferAlmanac;
                                    break;
                                case 0x05:
                                    commandType = GarminCommandType.TransferDateTime;
                                    break;
                                case 0x02:
                                    commandType = GarminCommandType.TransferPosition;
                                    break;
                                case 0x03:
                                    commandType = GarminCommandType.TransferProximityWaypoints;
                                    break;
                                case 0x04:
                                    commandType = GarminCommandType.TransferRoutes;
                                    break;
                                case 0x06:
                                    commandType = GarminCommandType.TransferTracks;
                                    break;
                                case 0x07:
                                    commandType = GarminCommandType.TransferWaypoints;
                                    break;
                            }
                            break;
                        case DeviceCommandProtocol.GarminA011:
                            // Under A011 only code 21, the waypoint transfer, is recognized; other
                            // codes leave commandType as AbortTransfer and raise no event.
                            if (data[3] == 21) {
                                commandType = GarminCommandType.TransferWaypoints;
                            }
                            break;
                    }
                }

                // Only the end of a waypoint transfer raises an event; other completed commands
                // are only acknowledged.
                switch (commandType) {
                    case GarminCommandType.TransferWaypoints:
                        if (this.WaypointDownloadEnds != null) {
                            this.WaypointDownloadEnds(this, System.EventArgs.Empty);
                        }

                        break;
                }

                return true;
            }
            catch (Exception ex) {
                if (this.ParsingErrorOccurred != null) {
                    this.ParsingErrorOccurred(this, new ParsingErrorEventArgs(new ParsingException("Unable to acknowledge notification of completed data from Garmin Receiver.Device.", ex)));
                }
            }

            return false;
        }
        #endregion

        #region IGpsDataInterpreter Members
        /// <summary>
        /// Sends a NACK naming the packet ID of recordType, laid out like the ACK from
        /// CommandAcknowledge but with 0x15. Both branches give the same bytes. Example: a waypoint
        /// under L001 gives 10 15 02 23 00 C6 10 03, since 21 + 2 + 35 + 0 = 58 and 256 - 58 = 198.
        /// </summary>
        private void CommandNotAcknowledged(GarminRecordType recordType) {
            byte recordId = this.GetRecordType(recordType);
            byte[] ackPacket = new byte[8];
            switch (recordType) {
                case GarminRecordType.Records:
                case GarminRecordType.Waypoint:
                case GarminRecordType.ProductData:
                case GarminRecordType.TransferDeviceProtocols:
                    ackPacket[0] = DLE;
                    ackPacket[1] = NACK;
                    ackPacket[2] = 2;
                    ackPacket[3] = recordId;
                    ackPacket[4] = 0;
                    ackPacket[5] = this.GetChecksum(ackPacket);
                    ackPacket[6] = DLE;
                    ackPacket[7] = ETX;
                    break;
                default:
                    ackPacket[0] = DLE;
                    ackPacket[1] = NACK;
                    ackPacket[2] = 2;
                    ackPacket[3] = recordId;
                    ackPacket[4] = 0;
                    ackPacket[6] = DLE;
                    ackPacket[7] = ETX;
                    // Here the trailer is written before the checksum; Checksum strips DLE ETX, so
                    // the value matches the other branch.
                    ackPacket[5] = this.GetChecksum(ackPacket);
                    break;
            }
            this.Receiver.Device.Send(ackPacket);
        }

        public void Identify() {
            // Does nothing while the receiver is disabled. Otherwise it sends the identification
            // request, which starts the chain ParseProductData, then ParseTransferDeviceProtocols,
            // then, under A010, the date, position and PVT requests.
            if (this.Receiver.Enabled == false) {
                return;
            }

            // This is just to validate that the receiver.device is responding correctly.
            Send(GarminCommandType.TransferDeviceInformation);
        }

        public ProtocolMarker GetRecognizedPosition(byte[] data) {
            // Returns a marker at the index of the first DLE directly followed by ETX, or -1 if
            // there is none. Last is Length - 2, so data[i + 1] stays inside the array, and an
            // input shorter than two bytes gives -1.
            int i = 0;
            int Last = data.Length - 2;

            // Attempt to locate a start and endmarker for the Garmin packet type
            for (i = 0; i <= Last; i++) {
                if (data[i] == DLE & data[i + 1] == ETX) {
                    return new ProtocolMarker(this, Protocol.GarminBinary, i);
                }
            }

            return new ProtocolMarker(this, Protocol.GarminBinary, -1);
        }

        int IGpsDataInterpreter.Parse(byte[] data, bool parsePartial) {
            // Cuts every complete frame out of data, unstuffs it and passes it to ParsePacket,
            // ignoring that method's result. It returns the index just past the last complete
            // frame, which is how many bytes were consumed, or 0 if no complete frame was found.
            // Bytes after that index are left for the caller. Any exception in the loop, including
            // one thrown out of ParsePacket, is replaced by a ParsingException.
            int result = 0;
            int start = 0;
            byte[] parseData = null;

            // result only grows, because start moves past each frame's ETX, so the loop ends
            // either when data is used up or at a break for an incomplete frame.
            while (result < data.Length) {
                try {
                    start = IndexOf(data, start, DLE);
                    // A DLE directly followed by ETX closes an earlier frame rather than opening
                    // one, so the search moves on to the next DLE.
                    while (start != -1 && IndexOf(data, start, ETX) == start + 1) {
                        start = IndexOf(data, start + 1, DLE);
                        if (start == -1) {
                            break;
                        }
                    }

                    if (start == -1) {
                        // Stop parsing if the start of the data is not found
                        break;
                    }
                    // Get the end of the packet and find the end DLE char DLE ETX
                    int sentenceMid = IndexOf(data, start + 1, DLE);
                    // The first DLE after the start is a candidate for the closing DLE; the ETX
                    // search then begins from it.
                    if (sentenceMid == -1) {
                        // Stop parsing if the start of the data is not found
                        break;
                    }
                    int sentenceEnd = IndexOf(data, sentenceMid, ETX);
                    if (sentenceEnd == -1) {
                        // Stop parsing if the start of the data is not found
                        break;
                    }
                    // If the nearest ETX isn't right after the candidate DLE, that DLE belongs to
                    // the content. A doubled DLE is stepped over two bytes at a time so that its
                    // second byte isn't taken as a closing DLE. Trace: 10 0A 02 10 10 00 E4 10 03
                    // finds a DLE at 3, sees DLE at 4, searches from 5, finds a DLE at 7 and the
                    // ETX at 8, and the frame ends there.
                    if (sentenceEnd != sentenceMid + 1) {
                        while (sentenceEnd != sentenceMid + 1 & sentenceEnd != -1) {
                            // Step over a stuffed DLE (DLE DLE) of the size, data or checksum
                            sentenceMid = IndexOf(data, sentenceMid + (data[sentenceMid + 1] == DLE ? 2 : 1), DLE);
                            if (sentenceMid == -1) {
                                break;
                            }
                            sentenceEnd = IndexOf(data, sentenceMid, ETX);
                        }
                        if (sentenceMid == -1 || sentenceEnd == -1) {
                            // Stop parsing if the end of the packet is not found
                            break;
                        }
                    }
                    // Length of array data to copy
                    parseData = new byte[sentenceEnd - start + 1];
                    // Transfer the packet from where the probe said it was to the indexed packet variable            
                    Array.Copy(data, start, parseData, 0, parseData.Length);

                    // Collapsing DLE pairs before parsing keeps the field offsets and the position
                    // of the checksum at Length - 3 correct.
                    parseData = RemoveDoubleDle(parseData);

                    ParsePacket(parseData, false);

                    // Move the start index to the end of the last index
                    start = sentenceEnd + 1;
                    // The next search starts after this frame's ETX, and result records how far
                    // the input has been consumed.
                    result = start;
                }
                catch (Exception) {
                    // If the byte probe could not recognize the data as Garmin binary the the data was corrupt
                    throw new ParsingException("Unable to isolate Garmin binary packet for processing.  Data is invalid or unrecognized.");
                }
            }
            return result;

        }

        /// <summary>
        /// Instance form of Checksum, used by the packet builders; it accepts frames with or
        /// without their DLE ETX trailer.
        /// </summary>
        public byte GetChecksum(byte[] data) {
            return Checksum(data);
        }

        void IGpsDataInterpreter.Stop() {
            Stop();
        }

        public void Stop() {

        }

        void IGpsDataInterpreter.Start() {
            Start();
        }

        public void Start() {
            // Sends the identification request unless DeviceSettingsDetector reports that
            // detection is in progress, in which case the device is left alone. A GpsException
            // from Send reaches the caller unchanged.
            try {
                // If we are not currently identifying the device....
                if (!DeviceSettingsDetector.IsDetectionInProgress) {
                    Send(GarminCommandType.TransferDeviceInformation);
                }
            }
            catch (GpsException ex) {
                throw;
            }
        }
        #endregion

        #region IDisposable Pattern
        /// <summary>
        /// Calls Stop, then GC.SuppressFinalize, so the runtime skips finalization of this object.
        /// </summary>
        public void Dispose() {
            // Dispose of unmanaged resources.
            Stop();
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
