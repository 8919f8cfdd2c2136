// Part of the stand-in for a GPS device: the Garmin binary protocol (L001 link, A010 commands) it answers in.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace GpsDevice
{
	/// <summary>
	/// Answers as a Garmin device (an eTrex Vista): DLE-framed packets with checksums and DLE stuffing,
	/// ACK/NAK, product data and protocol array, waypoint download (A100/D108) and upload, position (D700),
	/// date and time (D600), position/velocity/time streaming (D800) and power off.
	/// </summary>
	internal class GarminBinaryDevice
	{
		#region Constants
		private const byte DLE = 0x10;
		private const byte ETX = 0x03;
		private const byte Ack = 6;
		private const byte Nak = 21;
		private const byte CommandData = 10;
		private const byte TransferComplete = 12;
		private const byte DateTimeData = 14;
		private const byte PositionData = 17;
		private const byte Records = 27;
		private const byte WaypointData = 35;
		private const byte PvtData = 51;
		private const byte ProtocolArray = 253;
		private const byte ProductRequest = 254;
		private const byte ProductData = 255;

		private const int CommandAbortTransfer = 0;
		private const int CommandTransferPosition = 2;
		private const int CommandTransferTime = 5;
		private const int CommandTransferWaypoints = 7;
		private const int CommandTurnOffPower = 8;
		private const int CommandStartPvt = 49;
		private const int CommandStopPvt = 50;

		private const ushort ProductId = 169;
		private const short SoftwareVersion = 241;
		private const string ProductDescription = "eTrex Vista Software Version 2.41";
		/// <summary>What this device implements, in the order a Garmin device lists it.</summary>
		private const string Protocols = "P000 L001 A010 A100 D108 A600 D600 A700 D700 A800 D800";
		/// <summary>
		/// The GPS-to-UTC offset is fixed here, so the D800 time of week and the reported leap
		/// seconds use 18 at every date; a real receiver takes this offset from the satellites'
		/// broadcast data.
		/// </summary>
		private const int GpsLeapSeconds = 18;
		private const int AcknowledgementTimeout = 3000;
		#endregion

		#region Private Members
		private PseudoTerminal mTerminal;
		private SimulatedReceiver mReceiver;
		private List<DeviceWaypoint> mWaypoints;
		private List<byte> mInput = new List<byte>();
		private bool mIsPvtOn;
		private object mAckLock = new object();
		private int mAwaitedId = -1;
		private bool mIsAcknowledged;
		private int mNakCount;
		private Dictionary<byte, byte[]> mLastSent = new Dictionary<byte, byte[]>();
		private Thread mTransfer;
		private bool mIsAborted;
		private int mUploadCount = -1;
		private int mUploaded;
		#endregion

		public GarminBinaryDevice(PseudoTerminal terminal, SimulatedReceiver receiver, List<DeviceWaypoint> waypoints)
		{
			mTerminal = terminal;
			mReceiver = receiver;
			mWaypoints = waypoints;
		}

		#region Framing
		/// <summary>Takes in what the host wrote and handles every whole packet in it.</summary>
		public void Receive(byte[] buffer, int count)
		{
			for (int i = 0; i < count; i++)
			{
				mInput.Add(buffer[i]);
			}
			List<byte> packet;
			while ((packet = NextPacket()) != null)
			{
				Handle(packet);
			}
		}

		/// <summary>
		/// Cuts the next DLE ... DLE ETX packet out of the input and returns it unstuffed (id, size, data,
		/// checksum), or null while none is whole. Bytes before a packet's DLE are dropped.
		/// </summary>
		private List<byte> NextPacket()
		{
			int start = 0;
			while (start < mInput.Count && (mInput[start] != DLE || (start + 1 < mInput.Count && (mInput[start + 1] == DLE || mInput[start + 1] == ETX))))
			{
				start++;
			}
			mInput.RemoveRange(0, start);
			List<byte> packet = new List<byte>();
			for (int i = 1; i < mInput.Count; i++)
			{
				if (mInput[i] != DLE)
				{
					packet.Add(mInput[i]);
					continue;
				}
				if (i + 1 == mInput.Count)
				{
					break;
				}
				if (mInput[i + 1] == ETX)
				{
					mInput.RemoveRange(0, i + 2);
					return packet;
				}
				packet.Add(DLE);
				if (mInput[i + 1] == DLE)
				{
					i++;
				}
			}
			return null;
		}

		/// <summary>DLE, id, size, data, checksum, DLE, ETX with every DLE in size, data and checksum doubled.</summary>
		private static byte[] Frame(byte id, byte[] data)
		{
			List<byte> frame = new List<byte>();
			frame.Add(DLE);
			frame.Add(id);
			int sum = id + data.Length;
			List<byte> body = new List<byte>();
			body.Add((byte)data.Length);
			foreach (byte b in data)
			{
				body.Add(b);
				sum += b;
			}
			body.Add((byte)(-sum & 0xFF));
			foreach (byte b in body)
			{
				frame.Add(b);
				if (b == DLE)
				{
					frame.Add(DLE);
				}
			}
			frame.Add(DLE);
			frame.Add(ETX);
			return frame.ToArray();
		}

		private int Send(byte id, byte[] data)
		{
			byte[] frame = Frame(id, data);
			lock (mLastSent)
			{
				mLastSent[id] = frame;
			}
			mTerminal.Write(frame);
			return frame.Length;
		}
		#endregion

		#region Packets from the host
		private void Handle(List<byte> packet)
		{
			byte id = packet[0];
			int sum = 0;
			foreach (byte b in packet)
			{
				sum += b;
			}
			if (packet.Count < 3 || packet[1] != packet.Count - 3 || (sum & 0xFF) != 0)
			{
				Program.Log("packet " + id + " with a wrong size or checksum: " + BitConverter.ToString(packet.ToArray()));
				if (id != Ack && id != Nak)
				{
					Send(Nak, new byte[] { id, 0 });
				}
				return;
			}
			byte[] data = packet.GetRange(2, packet[1]).ToArray();
			switch (id)
			{
				case Ack:
					Acknowledged(data.Length > 0 ? data[0] : -1);
					return;
				case Nak:
					NotAcknowledged(data.Length > 0 ? data[0] : (byte)0);
					return;
			}
			Send(Ack, new byte[] { id, 0 });
			switch (id)
			{
				case ProductRequest:
					Program.Log("product request: identifying as " + ProductDescription);
					List<byte> product = new List<byte>();
					product.AddRange(BitConverter.GetBytes(ProductId));
					product.AddRange(BitConverter.GetBytes(SoftwareVersion));
					product.AddRange(Encoding.ASCII.GetBytes(ProductDescription));
					product.Add(0x00);
					Send(ProductData, product.ToArray());
					List<byte> protocols = new List<byte>();
					foreach (string protocol in Protocols.Split(' '))
					{
						protocols.Add((byte)protocol[0]);
						protocols.AddRange(BitConverter.GetBytes(ushort.Parse(protocol.Substring(1))));
					}
					Send(ProtocolArray, protocols.ToArray());
					break;
				case CommandData:
					Command(data.Length >= 2 ? BitConverter.ToUInt16(data, 0) : (data.Length == 1 ? data[0] : -1));
					break;
				case Records:
					mUploadCount = data.Length >= 2 ? BitConverter.ToUInt16(data, 0) : 0;
					mUploaded = 0;
					Program.Log("upload of " + mUploadCount + " record(s) begins");
					break;
				case WaypointData:
					try
					{
						DeviceWaypoint waypoint = DeviceWaypoint.FromD108(data);
						lock (mWaypoints)
						{
							mWaypoints.RemoveAll(w => w.Ident == waypoint.Ident);
							mWaypoints.Add(waypoint);
						}
						mUploaded++;
						Program.Log("waypoint stored: " + waypoint);
					}
					catch (Exception ex)
					{
						Program.Log("unreadable D108 waypoint (" + ex.Message + "): " + BitConverter.ToString(data));
					}
					break;
				case TransferComplete:
					if (mUploadCount >= 0)
					{
						Program.Log("upload complete: " + mUploaded + " of " + mUploadCount + " waypoint(s) stored");
						mUploadCount = -1;
					}
					else
					{
						Program.Log("transfer-complete packet outside an upload, ignored");
					}
					break;
				default:
					Program.Log("packet " + id + " ignored: " + BitConverter.ToString(data));
					break;
			}
		}

		private void Command(int command)
		{
			switch (command)
			{
				case CommandAbortTransfer:
					Program.Log("abort transfer");
					lock (mAckLock)
					{
						mIsAborted = true;
						Monitor.PulseAll(mAckLock);
					}
					break;
				case CommandTransferPosition:
					Program.Log("position request");
					lock (mReceiver)
					{
						List<byte> position = new List<byte>();
						position.AddRange(BitConverter.GetBytes(SimulatedReceiver.Radians(mReceiver.Latitude)));
						position.AddRange(BitConverter.GetBytes(SimulatedReceiver.Radians(mReceiver.Longitude)));
						Send(PositionData, position.ToArray());
					}
					break;
				case CommandTransferTime:
					Program.Log("date and time request");
					// The D600 reply uses this computer's UTC clock rather than the simulated
					// receiver's Time, whereas a real device reports the time it derives from GPS.
					DateTime utc = DateTime.UtcNow;
					List<byte> time = new List<byte>();
					time.Add((byte)utc.Month);
					time.Add((byte)utc.Day);
					time.AddRange(BitConverter.GetBytes((ushort)utc.Year));
					time.AddRange(BitConverter.GetBytes((short)utc.Hour));
					time.Add((byte)utc.Minute);
					time.Add((byte)utc.Second);
					Send(DateTimeData, time.ToArray());
					break;
				case CommandTransferWaypoints:
					if (mTransfer != null && mTransfer.IsAlive)
					{
						Program.Log("waypoint request while a transfer runs, ignored");
						break;
					}
					mTransfer = new Thread(SendWaypoints);
					mTransfer.IsBackground = true;
					mTransfer.Start();
					break;
				case CommandTurnOffPower:
					Program.Log("power off");
					Thread.Sleep(500);
					// Power off ends the whole simulator process half a second after logging,
					// whereas a real device switches itself off.
					Environment.Exit(0);
					break;
				case CommandStartPvt:
					Program.Log("position/velocity/time data on");
					mIsPvtOn = true;
					break;
				case CommandStopPvt:
					Program.Log("position/velocity/time data off");
					mIsPvtOn = false;
					break;
				default:
					Program.Log("command " + command + " not supported, ignored");
					break;
			}
		}
		#endregion

		#region Acknowledgements
		private void Acknowledged(int id)
		{
			lock (mAckLock)
			{
				mNakCount = 0;
				if (id == mAwaitedId)
				{
					mIsAcknowledged = true;
					Monitor.PulseAll(mAckLock);
				}
			}
		}

		/// <summary>Sends the packet the host refused again (three times at most in a row).</summary>
		private void NotAcknowledged(byte id)
		{
			byte[] frame = null;
			lock (mLastSent)
			{
				mLastSent.TryGetValue(id, out frame);
			}
			lock (mAckLock)
			{
				mNakCount++;
				if (frame == null || mNakCount > 3)
				{
					Program.Log("NAK of packet " + id + ", not sent again");
					return;
				}
			}
			Program.Log("NAK of packet " + id + ", sending it again");
			mTerminal.Write(frame);
		}

		/// <summary>Sends a packet of a transfer and waits for the host's ACK.</summary>
		private bool SendAndWait(byte id, byte[] data)
		{
			lock (mAckLock)
			{
				mAwaitedId = id;
				mIsAcknowledged = false;
			}
			Send(id, data);
			DateTime deadline = DateTime.UtcNow.AddMilliseconds(AcknowledgementTimeout);
			lock (mAckLock)
			{
				while (!mIsAcknowledged && !mIsAborted)
				{
					TimeSpan left = deadline - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
					{
						Program.Log("no ACK of packet " + id + ", transfer given up");
						break;
					}
					Monitor.Wait(mAckLock, left);
				}
				mAwaitedId = -1;
				return mIsAcknowledged && !mIsAborted;
			}
		}

		/// <summary>A100: Records (count), one D108 packet each, Transfer Complete (command 7).</summary>
		private void SendWaypoints()
		{
			List<DeviceWaypoint> waypoints;
			lock (mWaypoints)
			{
				waypoints = new List<DeviceWaypoint>(mWaypoints);
			}
			mIsAborted = false;
			Program.Log("sending " + waypoints.Count + " waypoint(s)");
			if (!SendAndWait(Records, BitConverter.GetBytes((ushort)waypoints.Count)))
			{
				return;
			}
			foreach (DeviceWaypoint waypoint in waypoints)
			{
				if (!SendAndWait(WaypointData, waypoint.ToD108()))
				{
					return;
				}
			}
			if (SendAndWait(TransferComplete, BitConverter.GetBytes((ushort)CommandTransferWaypoints)))
			{
				Program.Log("waypoints sent");
			}
		}
		#endregion

		#region Streaming
		/// <summary>Sends a D800 packet when the host asked for them; returns the bytes written.</summary>
		public int Tick()
		{
			if (!mIsPvtOn)
			{
				return 0;
			}
			List<byte> pvt = new List<byte>();
			lock (mReceiver)
			{
				// week number and time of week in GPS time; wn_days counts from Sunday 31 December 1989
				DateTime gps = mReceiver.Time.AddSeconds(GpsLeapSeconds);
				DateTime weekStart = gps.Date.AddDays(-(int)gps.DayOfWeek);
				pvt.AddRange(BitConverter.GetBytes((float)(mReceiver.Altitude + mReceiver.GeoidSeparation)));
				pvt.AddRange(BitConverter.GetBytes((float)mReceiver.PositionError));
				pvt.AddRange(BitConverter.GetBytes((float)mReceiver.HorizontalError));
				pvt.AddRange(BitConverter.GetBytes((float)mReceiver.VerticalError));
				pvt.AddRange(BitConverter.GetBytes((short)(!mReceiver.IsFixed ? 1 : (mReceiver.FixQuality == 2 ? 5 : 3))));
				pvt.AddRange(BitConverter.GetBytes((gps - weekStart).TotalSeconds));
				pvt.AddRange(BitConverter.GetBytes(SimulatedReceiver.Radians(mReceiver.Latitude)));
				pvt.AddRange(BitConverter.GetBytes(SimulatedReceiver.Radians(mReceiver.Longitude)));
				pvt.AddRange(BitConverter.GetBytes((float)mReceiver.EastVelocity));
				pvt.AddRange(BitConverter.GetBytes((float)mReceiver.NorthVelocity));
				pvt.AddRange(BitConverter.GetBytes((float)mReceiver.Climb));
				pvt.AddRange(BitConverter.GetBytes((float)-mReceiver.GeoidSeparation));
				pvt.AddRange(BitConverter.GetBytes((short)GpsLeapSeconds));
				pvt.AddRange(BitConverter.GetBytes((int)(weekStart - new DateTime(1989, 12, 31)).TotalDays));
			}
			return Send(PvtData, pvt.ToArray());
		}
		#endregion
	}
}
