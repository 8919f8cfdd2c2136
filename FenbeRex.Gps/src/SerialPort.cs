using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the method which handles the bytes a <see cref="SerialPort" /> has read.
	/// </summary>
	internal delegate void SerialDataReceivedHandler(object source, byte[] data);

	/// <summary>
	/// The serial port a GPS device is connected to.  The device path of COMn on this machine is read
	/// from the environment variable FENBEREX_GPS_COMn (for example FENBEREX_GPS_COM3=/dev/ttyUSB0);
	/// the line is set to the speed and framing of the <see cref="DeviceSettings" /> with stty.
	/// </summary>
	internal class SerialPort : IDisposable
	{
		#region Events

		/// <summary>
		/// Raised on the reader thread, not on the thread that called Open. Each call gets its own
		/// array holding only the bytes of one read.
		/// </summary>
		public event SerialDataReceivedHandler DataReceived;
		public event DeviceSettingsEventHandler Connecting;
		public event EventHandler Connected;
		public event DeviceSettingsEventHandler Disconnecting;
		public event EventHandler Disconnected;

		#endregion

		#region Local Variables

		private DeviceSettings pSettings = new DeviceSettings();
		private ComPort pCurrentComPort = ComPort.Automatic;
		private BaudRate pCurrentBaudRate = BaudRate.Automatic;
		/// <summary>
		/// Open sets pReadStream last and Close clears it first, so a non-null read stream is what
		/// marks the port as open.
		/// </summary>
		private FileStream pReadStream;
		private FileStream pWriteStream;

		#endregion

		#region Properties

		public DeviceSettings Settings
		{
			get { return pSettings; }
			set { pSettings = value; }
		}

		/// <summary>The port in use, found by detection when the settings say Automatic.</summary>
		public ComPort CurrentComPort
		{
			get { return pCurrentComPort; }
		}

		/// <summary>The speed in use, 4800 baud when the settings say Automatic.</summary>
		public BaudRate CurrentBaudRate
		{
			get { return pCurrentBaudRate; }
		}

		public DeviceDetectionMode DetectionMode
		{
			get { return DeviceSettingsDetector.DetectionMode; }
			set { DeviceSettingsDetector.DetectionMode = value; }
		}

		public DetectionPerformanceMode PerformanceMode
		{
			get { return DeviceSettingsDetector.PerformanceMode; }
			set { DeviceSettingsDetector.PerformanceMode = value; }
		}

		/// <summary>Gets the device path the specified port stands for on this machine, or null.</summary>
		internal static string GetDevicePath(ComPort port)
		{
			return Environment.GetEnvironmentVariable("FENBEREX_GPS_" + port.ToString());
		}

		#endregion

		#region Methods

		public bool Open()
		{
			// A second Open while open does nothing, returns true and raises no events.
			if (pReadStream != null)
				return true;

			ComPort comPort = pSettings.ComPort;
			BaudRate baudRate = pSettings.BaudRate;
			// Detection uses the first device found. A detected speed replaces the configured one
			// only when that is also Automatic.
			if (comPort == ComPort.Automatic)
			{
				ArrayList devices = DeviceSettingsDetector.Detect();
				if (devices == null || devices.Count == 0)
					throw new GpsException("No GPS device was detected on any serial port.");
				DeviceSettings detected = (DeviceSettings)devices[0];
				comPort = detected.ComPort;
				if (baudRate == BaudRate.Automatic)
					baudRate = detected.BaudRate;
			}
			if (baudRate == BaudRate.Automatic)
				baudRate = BaudRate.Baud4800;

			// Connecting is raised before the path is looked up. A failed open can therefore raise
			// Connecting with no Connected, and no Disconnected either, because the read stream is
			// never set.
			if (Connecting != null)
				Connecting(this, new DeviceSettingsEventArgs(pSettings));

			string path = GetDevicePath(comPort);
			if (path == null || path.Length == 0)
				throw new GpsException("The serial port could not be opened.");
			try
			{
				SetLine(path, baudRate);
				// A buffer size of 1 turns off FileStream buffering, so each Read returns what the
				// device has delivered so far.
				pWriteStream = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
				pReadStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			}
			catch (UnauthorizedAccessException ex)
			{
				// Here Close only releases a write stream opened before the failure. With no read
				// stream set, it raises no disconnect events.
				Close();
				throw new GpsException("Access is denied.", ex);
			}
			catch (Exception ex)
			{
				Close();
				throw new GpsException("The serial port could not be opened.", ex);
			}
			// These change only after both streams are open, so a failed Open keeps the previous
			// values.
			pCurrentComPort = comPort;
			pCurrentBaudRate = baudRate;

			// The thread gets its own stream so it can tell later whether that stream is still the
			// current one.
			Thread reader = new Thread(new ParameterizedThreadStart(ReadData));
			reader.IsBackground = true;
			reader.Start(pReadStream);

			if (Connected != null)
				Connected(this, EventArgs.Empty);
			return true;
		}

		/// <summary>Sets the terminal line of the device to raw data at the speed and framing of the settings.</summary>
		private void SetLine(string path, BaudRate baudRate)
		{
			// For example, 8 data bits, no parity and StopBit.Bit1 give "cs8 -parenb -cstopb". Any
			// other StopBit gives cstopb.
			string framing = "cs" + (int)pSettings.DataBits;
			switch (pSettings.Parity)
			{
				case Parity.None: framing += " -parenb"; break;
				case Parity.Even: framing += " parenb -parodd -cmspar"; break;
				case Parity.Odd: framing += " parenb parodd -cmspar"; break;
				// Mark and space parity need cmspar, which fixes the parity bit. parodd then
				// selects mark and -parodd selects space.
				case Parity.Mark: framing += " parenb parodd cmspar"; break;
				case Parity.Space: framing += " parenb -parodd cmspar"; break;
			}
			framing += pSettings.StopBits == StopBit.Bit1 ? " -cstopb" : " cstopb";

			// The numeric value of the BaudRate is passed as the stty speed, e.g. "-F /dev/ttyUSB0
			// raw -echo 4800 cs8 -parenb -cstopb".
			ProcessStartInfo info = new ProcessStartInfo("stty", "-F " + path + " raw -echo " + (int)baudRate + " " + framing);
			info.UseShellExecute = false;
			info.RedirectStandardError = true;
			using (Process stty = Process.Start(info))
			{
				// Standard error is read to the end before WaitForExit, so a full pipe cannot
				// block stty while this thread waits on it.
				string error = stty.StandardError.ReadToEnd();
				stty.WaitForExit();
				if (stty.ExitCode != 0)
				{
					// Mapped so that Open reports "Access is denied." instead of a general
					// failure.
					if (error.IndexOf("Permission denied") != -1)
						throw new UnauthorizedAccessException(error);
					throw new IOException(error);
				}
			}
		}

		/// <summary>
		/// Reads the port on a thread of its own and raises DataReceived with each block read.  When the
		/// device goes away or a read fails, the port is closed (raising Disconnected) so that it can be opened again.
		/// </summary>
		private void ReadData(object readStream)
		{
			FileStream stream = (FileStream)readStream;
			byte[] buffer = new byte[4096];
			try
			{
				int count;
				// Read returns 0 at end of stream. The loop also stops once Close or a new Open
				// has replaced pReadStream.
				while ((count = stream.Read(buffer, 0, buffer.Length)) > 0 && stream == pReadStream)
				{
					// The read buffer is reused, so handlers get a copy sized to the bytes read.
					byte[] data = new byte[count];
					Array.Copy(buffer, data, count);
					if (DataReceived != null)
						DataReceived(this, data);
				}
			}
			catch (IOException)
			{
				// The port was closed or the device went away.
			}
			catch (ObjectDisposedException)
			{
			}
			// Only the reader of the current stream closes the port, so a reader left from an
			// earlier Open cannot close a newer one.
			if (stream == pReadStream)
				Close();
		}

		public void Write(byte[] buffer)
		{
			// Read once into a local, so a Close on another thread between the check and the write
			// cannot cause a NullReferenceException.
			FileStream stream = pWriteStream;
			if (stream == null)
				throw new GpsException("The serial port is not open.");
			stream.Write(buffer, 0, buffer.Length);
			stream.Flush();
		}

		public void Close()
		{
			if (pReadStream == null && pWriteStream == null)
				return;
			// Only a port with a read stream raises the disconnect events. What is left of a
			// failed Open closes silently.
			bool wasOpen = pReadStream != null;
			if (wasOpen && Disconnecting != null)
				Disconnecting(this, new DeviceSettingsEventArgs(pSettings));

			FileStream readStream = pReadStream;
			FileStream writeStream = pWriteStream;
			// Cleared before the streams close, so the reader thread sees it no longer owns
			// pReadStream and does not call Close again.
			pReadStream = null;
			pWriteStream = null;
			if (writeStream != null)
				writeStream.Close();
			if (readStream != null)
				readStream.Close();

			if (wasOpen && Disconnected != null)
				Disconnected(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			Close();
		}

		#endregion
	}
}
