/*
 * Wraps a serial-port GPS connection together with what has been learned about the receiver on the
 * other end. Connection events and raw incoming bytes from the SerialPort field are re-raised as
 * Device events, and the static DeviceSettingsDetector events are forwarded through handlers that
 * the parameterless constructor attaches and Dispose removes. Other classes fill in the identity
 * and capability state through the internal Set* methods; most ignore unchanged values, and
 * several raise change events whose handler exceptions are passed to ErrorOccurred instead. Send
 * arms a one-shot timeout timer before writing, and OnTimeout runs when it expires. The waypoint
 * type chosen through SetWaypointType sets a feature bitmask, which is read by the
 * SupportsWaypoint* properties and by GetColors, GetDisplayModes and GetSymbols.
 */
#define Debug

using System;
using System.Text;
using System.IO;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Globalization;

using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace FenbeRex.Gps
{
	#region "  Device  "

	//  The device class provides the interface between the application and the GPS device.
	public sealed class Device : IDisposable
	{
		#region " Events "
		public event TimeSpanEventHandler BatteryLifeChanged;
		/// <summary>
		/// Internal only: raised by SerialPort_DataReceived with each byte array the port delivers,
		/// with this Device as sender, for consumers inside the assembly.
		/// </summary>
		internal event ArrayEventHandler DataReceived;
		public event DeviceEventHandler DeviceIdentified;
		public event ErrorEventHandler ErrorOccurred;
		public event DeviceEventHandler ManufacturerChanged;
		public event EventHandler ProductNameChanged;
		public event DeviceEventHandler ProtocolChanged;
		/// <summary>
		/// Connecting and Disconnecting carry DeviceSettingsEventArgs, while Connected and
		/// Disconnected carry plain EventArgs; all four are relayed from the SerialPort events of
		/// the same names.
		/// </summary>
		public event DeviceSettingsEventHandler Connecting;
		public event EventHandler Connected;
		public event EventHandler Disconnected;
		public event DeviceSettingsEventHandler Disconnecting;
		public event EventHandler PoweredOff;
		/// <summary>
		/// The six detection events are re-raised from the static DeviceSettingsDetector, so every
		/// live Device instance relays each detection event to its own subscribers.
		/// </summary>
		public event DeviceSettingsEventHandler DeviceDetectionAttempted;
		public event DeviceSettingsEventHandler DeviceDetectionAttemptFailed;
		public event EventHandler DeviceDetectionCancelled;
		public event EventHandler DeviceDetectionStarted;
		public event DeviceSettingsEventHandler DeviceDetected;
		public event EventHandler DeviceDetectionCompleted;
		#endregion

		#region " Data "

		// Encapsulated structure.  COMMCONFIG is a Win32 compliant MS structure.
		private struct COMMCONFIG
		{
			/// <summary>
			/// Mirrors the Win32 COMMCONFIG layout; Size holds the byte size of the whole
			/// structure, and because DCB is a struct it sits inline rather than by reference.
			/// </summary>
			public int			Size;
			public Int16		Version;
			public Int16		Reserved;
			public DCB			DCB;
			public int			ProviderSubType;
			public int			ProviderOffset;
			public int			ProviderSize;
			public byte			ProviderData;
		}

		// Unmanaged structure that defines the control settings for a serial communications device.
		private struct DCB
		{
			public int		DCBlength;			// sizeof(DCB)
			public int		BaudRate;			// Baudrate at which the device operates.
			/// <summary>
			/// Packs the Win32 DCB bit fields into one 32-bit word; DCBFlags gives the bit
			/// positions.
			/// </summary>
			public DCBFlags	Flags;
			public Int16	Reserved;			// Reserved; must be zero.
			public Int16	XonLimit;			// Minimum number of bytes in use allowed before the XON character is
			//  sent; only applies if the fOutX member is TRUE.
			public Int16	XoffLimit;			// Minimum number of free bytes allowed before the XOFF character is
			//  sent; only applies if the fInX member is TRUE.
			public byte		ByteSize;			// Number of bits in each transmission unit.
			public byte		Parity;				// Parity method in use.
			public byte		StopBit;			// Number of stop bits required.
			public byte		XonChar;			// Transmit XON/XOFF configuration character.
			public byte		XoffChar;			// Transmit XON/XOFF configuration character.
			public byte		ErrorChar;			// Error replacement character.
			public byte		EofChar;			// End of buffer character.
			public byte		EvtChar;			// Event character.
			public short	Reserved1;			// Reserved
		}

		// Flags field for the Win32 compliant DCB structure.
		[Flags]
		private enum DCBFlags
		{
			/// <summary>
			/// Each member is one bit of the DCB Flags word in Win32 order; DTR control and RTS
			/// control are two-bit fields, so the ...1 and ...2 members are the low and high bits
			/// of those fields and are combined to express values 0 to 3.
			/// </summary>
			Binary				= 0x0001,
			Parity				= 0x0002,
			OutXCTSFlow			= 0x0004,
			OutXDSRFlow			= 0x0008,
			DTRControl1			= 0x0010,
			DTRControl2			= 0x0020,
			DSRSensitivity		= 0x0040,
			TXContinueOnXOff	= 0x0080,
			OutX				= 0x0100,
			InX					= 0x0200,
			ErrorChar			= 0x0400,
			Null				= 0x0800,
			RTSControl1			= 0x1000,
			RTSControl2			= 0x2000,
			AbortOnError		= 0x4000
		}

		/// <summary>
		/// Owns the physical connection and its configuration; Settings, CurrentBaudRate,
		/// CurrentComPort, DetectionMode and PerformanceMode all read through to it, so the Device
		/// keeps no copy of the port settings.
		/// </summary>
		internal SerialPort SerialPort = new SerialPort();
		/// <summary>
		/// Starts empty; SetProtocol uses an empty name as its signal to assign a placeholder
		/// product name.
		/// </summary>
		private string pName = "";
		private bool pIsIdentified = false;
		private DeviceType pDeviceType = DeviceType.Unknown;
		private string pSoftwareVersion = "";
		/// <summary>
		/// Starts Unknown; SetProtocol infers a manufacturer from the protocol only while this is
		/// still Unknown.
		/// </summary>
		private Manufacturer pManufacturer = Manufacturer.Unknown;
		private Protocol pProtocol = Protocol.Unknown;
		private TimeSpan pBatteryLife;
		/// <summary>
		/// Set true only by a successful Start and cleared by Stop and by the port's Disconnected
		/// event; the Enabled setter never writes it directly.
		/// </summary>
		private bool bEnabled;
		private bool pSupportsWaypoints;
		private bool pSupportsRoutes;
		private bool pSupportsTracks;
		private bool pSupportsAlmanac;
		private bool pSupportsDateTime;
		private bool pSupportsPowerOff;
		private bool pSupportsIdentification;
		private bool pSupportsProximityWaypoints;
		private AlmanacType pAlmanacType;
		private WaypointType pWaypointType;
		private LinkProtocolType pLinkProtocolType;
		private RouteHeaderType pRouteHeaderType;
		private PositionVelocityTimeType pPositionVelocityTimeType;
		private DeviceCommandProtocol pDeviceCommandProtocol;
		/// <summary>
		/// Bitmask derived by SetWaypointType; it starts at zero, so every SupportsWaypoint*
		/// property reads false until a listed waypoint type is set.
		/// </summary>
		private WaypointFeatures pWaypointFeatures;
		/// <summary>
		/// Starts as the WGS 1984 datum and is replaced only through SetDatum.
		/// </summary>
		private Datum pDatum = Geodesy.GetDatum(DatumType.Wgs1984);
		private Receiver pReceiver;
		private bool pSupportsPositionVelocityTime;
		private bool pIsTimeoutEnabled;
		/// <summary>
		/// One-shot timer created disarmed in the constructor; IsTimeoutEnabled arms and cancels
		/// it, and OnTimeout runs on a thread-pool thread when it expires.
		/// </summary>
		private System.Threading.Timer TimeoutTimer;
		private TimerState TimeoutTimerState;

		internal bool IsDeviceIdentified;
		internal bool IsProtocolsIdentified;
		internal bool IsPvtDataEnabled;
		internal bool IsWaypointsReceived;
		internal bool IsRoutesReceived;
		internal bool IsTrackLogReceived;
		internal bool IsAlmanacReceived;

		#endregion


		#region " Automatic Device Detection "

		/// <summary>
		/// Each DeviceSettingsDetector_* handler forwards the detector's sender and arguments
		/// unchanged, so subscribers see the detector, not this Device, as the sender.
		/// </summary>
		private void DeviceSettingsDetector_DeviceDetected(System.Object sender, DeviceSettingsEventArgs e)
		{
			if (DeviceDetected != null)
			{
				DeviceDetected(sender, e);
			}
		}

		private void DeviceSettingsDetector_DeviceDetectionAttempted(System.Object sender, DeviceSettingsEventArgs e)
		{
			if (DeviceDetectionAttempted != null)
			{
				DeviceDetectionAttempted(sender, e);
			}
		}

		private void DeviceSettingsDetector_DeviceDetectionAttemptFailed(System.Object sender, DeviceSettingsEventArgs e)
		{
			if (DeviceDetectionAttemptFailed != null)
			{
				DeviceDetectionAttemptFailed(sender, e);
			}
		}

		private void DeviceSettingsDetector_DeviceDetectionStarted(System.Object sender, System.EventArgs e)
		{
			if (DeviceDetectionStarted != null)
			{
				DeviceDetectionStarted(sender, e);
			}
		}

		private void DeviceSettingsDetector_DeviceDetectionCompleted(System.Object sender, System.EventArgs e)
		{
			if (DeviceDetectionCompleted != null)
			{
				DeviceDetectionCompleted(sender, e);
			}
		}

		private void DeviceSettingsDetector_DeviceDetectionCancelled(System.Object sender, System.EventArgs e)
		{
			if (DeviceDetectionCancelled != null)
			{
				DeviceDetectionCancelled(sender, e);
			}
		}

		/// <summary>
		/// Written only through SetIsIdentified.
		/// </summary>
		public bool IsIdentified
		{
			get
			{
				return pIsIdentified;
			}
		}

		#endregion

		#region "  Construction & Destruction  "

		/// <summary>
		/// Every other constructor chains here, so each Device gets its own disarmed timer, its
		/// port event wiring and a subscription to the static detector events; because those events
		/// are static, they keep this instance reachable until Dispose removes the handlers.
		/// </summary>
		internal Device() : base()
		{
			// Both the due time and the period are Timeout.Infinite, so the timer stays idle until
			// IsTimeoutEnabled gives it a due time.
			TimeoutTimer = new System.Threading.Timer(new TimerCallback(OnTimeout), TimeoutTimerState, Timeout.Infinite, Timeout.Infinite);
			TimeoutTimerState = new TimerState(TimeoutTimer);

			SerialPort.DataReceived += SerialPort_DataReceived;
			SerialPort.Connecting += SerialPort_Connecting;
			SerialPort.Connected += SerialPort_Connected;
			SerialPort.Disconnected += SerialPort_Disconnected;
			SerialPort.Disconnecting += SerialPort_Disconnecting;

			DeviceSettingsDetector.DeviceDetected += DeviceSettingsDetector_DeviceDetected;
			DeviceSettingsDetector.DeviceDetectionAttempted += DeviceSettingsDetector_DeviceDetectionAttempted;
			DeviceSettingsDetector.DeviceDetectionCancelled += DeviceSettingsDetector_DeviceDetectionCancelled;
			DeviceSettingsDetector.DeviceDetectionCompleted += DeviceSettingsDetector_DeviceDetectionCompleted;
			DeviceSettingsDetector.DeviceDetectionAttemptFailed += DeviceSettingsDetector_DeviceDetectionAttemptFailed;
			DeviceSettingsDetector.DeviceDetectionStarted += DeviceSettingsDetector_DeviceDetectionStarted;
		}

		/// <summary>
		/// Used when a Receiver owns the device; Refresh and PowerOff send through Receiver, and
		/// the name-based constructors leave it null.
		/// </summary>
		internal Device(Receiver receiver) : this()
		{
			pReceiver = receiver;
		}

		/// <summary>
		/// The name-based overloads chain one into the next, each adding one field, so the
		/// parameterless constructor runs exactly once whichever overload is used.
		/// </summary>
		internal Device(string name) : this()
		{
			pName = name;
		}

		internal Device(string name, DeviceType type) : this(name)
		{
			pDeviceType = type;
		}

		internal Device(string name, DeviceType type, string softwareVersion) : this(name, type)
		{
			pSoftwareVersion = softwareVersion;
		}

		internal Device(string name, DeviceType type, string softwareVersion, Manufacturer manufacturer) : this(name, type, softwareVersion)
		{
			pManufacturer = manufacturer;
		}
		#endregion


		#region "  Property Accessors  "

		/// <summary>
		/// Raises DeviceIdentified only on a change to true; a change back to false updates the
		/// flag without an event. Unlike the other setters, this method does not catch exceptions
		/// thrown by the handler.
		/// </summary>
		internal void SetIsIdentified(bool value)
		{
			if (pIsIdentified == value)
			{
				return;
			}
			pIsIdentified = value;
			if (pIsIdentified & DeviceIdentified != null)
			{
				DeviceIdentified(this, new DeviceEventArgs(this));
			}
		}

		/// <summary>
		/// Enabling arms the timer for a single expiry 5000 ms later with no repeat, and disabling
		/// cancels any pending expiry. Setting true while it is already true returns early, so
		/// repeated sends do not push the deadline back.
		/// </summary>
		internal bool IsTimeoutEnabled
		{
			get
			{
				return pIsTimeoutEnabled;
			}
			set
			{
				if (pIsTimeoutEnabled == value)
				{
					return;
				}
				pIsTimeoutEnabled = value;
				// ObjectDisposedException is swallowed, so toggling after Dispose only updates the
				// flag.
				try
				{
					if (pIsTimeoutEnabled)
					{
						TimeoutTimer.Change(5000, Timeout.Infinite);
					}
					else
					{
						TimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
					}
				}
				catch (ObjectDisposedException)
				{
				}
			}
		}

		/// <summary>
		/// The setter calls Start or Stop and leaves it to them to update bEnabled; if Start cannot
		/// open the port the flag stays false and the return value is dropped, so read Enabled
		/// afterwards to learn the outcome.
		/// </summary>
		internal bool Enabled
		{
			set
			{
				if (bEnabled == value)
				{
					return;
				}
				if (value)
				{
					Start();
				}
				else
				{
					Stop();
				}
			}
			get
			{
				return bEnabled;
			}
		}

		/// <summary>
		/// These overloads do not override Object.Equals or GetHashCode. Equals(Device) compares
		/// only device types, so two different devices that are both still Unknown compare equal.
		/// </summary>
		public bool Equals(Device value)
		{
			return pDeviceType == value.Type;
		}

		/// <summary>
		/// Compares names ordinally, ignoring case.
		/// </summary>
		public bool Equals(string value)
		{
			return string.Equals(pName, value, StringComparison.OrdinalIgnoreCase);
		}

		public bool Equals(DeviceType value)
		{
			return pDeviceType == value;
		}

		/// <summary>
		/// Strips the words "Software" and "Version" and, if a software version is known, the
		/// version text itself. Example: with SoftwareVersion "3.1", "Unit A Software Version 3.10"
		/// becomes "Unit A   0"; the trailing-0 rule cuts the last two characters to "Unit A  ",
		/// and the trim gives "Unit A".
		/// </summary>
		internal void SetName(string value)
		{
			value = value.Replace("Software", "");
			value = value.Replace("Version", "");
			if (SoftwareVersion.Length != 0)
			{
				value = value.Replace(SoftwareVersion, "");
				// Any name that ends in 0 after the version is removed loses its last two
				// characters, whether or not that 0 came from the version.
				if ((value.Substring(value.Length - 1, 1) == "0"))
				{
					value = value.Substring(0, (value.Length - 2));
				}
			}
			value = value.Trim();
			// The comparison is case-sensitive, and ProductNameChanged is raised only when the
			// cleaned name differs from the stored one.
			if (pName == value)
			{
				return;
			}
			pName = value;
			// Exceptions thrown by ProductNameChanged handlers are wrapped in a GpsException and
			// raised through ErrorOccurred instead of reaching the caller; SetBatteryLife,
			// SetDeviceType, SetManufacturer and SetProtocol follow the same pattern.
			try
			{
				if (ProductNameChanged != null)
				{
					ProductNameChanged(this, EventArgs.Empty);
				}
			}
			catch (Exception userEx)
			{
				if (ErrorOccurred != null)
				{
					ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", userEx)));
				}
			}
		}

		internal LinkProtocolType LinkProtocolType
		{
			get
			{
				return pLinkProtocolType;
			}
		}

		internal DeviceCommandProtocol DeviceCommandProtocol
		{
			get
			{
				return pDeviceCommandProtocol;
			}
		}

		/// <summary>
		/// Only sends the device-information request and returns; nothing here waits for or reads
		/// the reply. The protocol check sits outside the try, so its GpsException is thrown as is,
		/// while any failure during the send, including a null Receiver, is wrapped in "Unable to
		/// identify".
		/// </summary>
		internal void Refresh()
		{
			if (this.Protocol != Gps.Protocol.GarminBinary)
			{
				throw new GpsException("The device must be set to the Garmin® binary protocol in order to issue an identification command.");
			}
			try
			{
				this.Receiver.GarminBinaryInterpreter.Send(GarminCommandType.TransferDeviceInformation);
			}
			catch (Exception ex)
			{
				throw new GpsException("Unable to identify the GPS device.", ex);
			}
		}

		/// <summary>
		/// The power-off command is written before the receiver is stopped, and PoweredOff is
		/// raised only after both steps succeed. An exception thrown by a PoweredOff handler is
		/// caught by the same block and rethrown as the shut-down failure.
		/// </summary>
		public void PowerOff()
		{
			if (this.Protocol != Gps.Protocol.GarminBinary)
			{
				throw new GpsException("The device must be set to the Garmin® binary protocol in order for this method to function.");
			}
			try
			{
				this.Receiver.GarminBinaryInterpreter.Send(GarminCommandType.TurnOffPower);
				this.Receiver.Stop();
				if (PoweredOff != null)
				{
					PoweredOff(this, System.EventArgs.Empty);
				}
			}
			catch (Exception ex)
			{
				throw new GpsException("Unable to shut down the GPS device.", ex);
			}
		}

		/// <summary>
		/// Compares by TimeSpan value; the field starts at zero, so a first reported value of zero
		/// raises no event.
		/// </summary>
		internal void SetBatteryLife(TimeSpan value)
		{
			if (pBatteryLife.Equals(value))
			{
				return;
			}
			pBatteryLife = value;
			try
			{
				if (BatteryLifeChanged != null)
				{
					BatteryLifeChanged(this, new TimeSpanEventArgs(pBatteryLife));
				}
			}
			catch (Exception userEx)
			{
				if (ErrorOccurred != null)
				{
					ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", userEx)));
				}
			}
		}

		/// <summary>
		/// This setter and the capability setters that follow only record values reported during
		/// identification; each returns early on an unchanged value and raises no event.
		/// </summary>
		internal void SetDeviceCommandProtocol(DeviceCommandProtocol value)
		{
			if (pDeviceCommandProtocol == value)
			{
				return;
			}
			pDeviceCommandProtocol = value;
		}

		internal void SetSupportsWaypoints(bool value)
		{
			if (pSupportsWaypoints == value)
			{
				return;
			}
			pSupportsWaypoints = value;
		}

		internal void SetSupportsProximityWaypoints(bool value)
		{
			if (pSupportsProximityWaypoints == value)
			{
				return;
			}
			pSupportsProximityWaypoints = value;
		}

		internal void SetRouteHeaderType(RouteHeaderType value)
		{
			if (pRouteHeaderType == value)
			{
				return;
			}
			pRouteHeaderType = value;
		}

		internal void SetPositionVelocityTimeType(PositionVelocityTimeType value)
		{
			if (pPositionVelocityTimeType == value)
			{
				return;
			}
			pPositionVelocityTimeType = value;
		}

		internal void SetLinkProtocol(LinkProtocolType value)
		{
			if (pLinkProtocolType == value)
			{
				return;
			}
			pLinkProtocolType = value;
		}

		/// <summary>
		/// Looks up the full Datum for the requested type through Geodesy.GetDatum and stores it.
		/// </summary>
		internal void SetDatum(DatumType value)
		{
			if (pDatum.Equals(value))
			{
				return;
			}
			pDatum = Geodesy.GetDatum(value);
		}

		internal void SetSupportsTracks(bool value)
		{

			if (pSupportsTracks == value)
			{
				return;
			}
			pSupportsTracks = value;
		}

		internal void SetSupportsRoutes(bool value)
		{
			if (pSupportsRoutes == value)
			{
				return;
			}
			pSupportsRoutes = value;
		}

		internal void SetSupportsAlmanac(bool value)
		{
			if (pSupportsAlmanac == value)
			{
				return;
			}
			pSupportsAlmanac = value;
		}

		internal void SetSupportsIdentification(bool value)
		{
			if (pSupportsIdentification == value)
			{
				return;
			}
			pSupportsIdentification = value;
		}

		internal void SetSupportsPoweroff(bool value)
		{
			if (pSupportsPowerOff == value)
			{
				return;
			}
			pSupportsPowerOff = value;
		}

		internal void SetSupportsPositionVelocityTime(bool value)
		{
			if (pSupportsPositionVelocityTime == value)
			{
				return;
			}
			pSupportsPositionVelocityTime = value;
		}

		internal void SetSupportsDateTime(bool value)
		{
			if (pSupportsDateTime == value)
			{
				return;
			}
			pSupportsDateTime = value;
		}

		internal void SetDeviceType(DeviceType value)
		{
			if (pDeviceType == value)
			{
				return;
			}
			pDeviceType = value;
			try
			{
				if (DeviceIdentified != null)
				{
					DeviceIdentified(this, new DeviceEventArgs(this));
				}
			}
			catch (Exception userEx)
			{
				if (ErrorOccurred != null)
				{
					ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", userEx)));
				}
			}
		}

		internal void SetSoftwareVersion(string value)
		{
			if (pSoftwareVersion == value)
			{
				return;
			}
			pSoftwareVersion = value;
		}

		internal void SetAlmanacType(AlmanacType value)
		{
			if (pAlmanacType == value)
			{
				return;
			}
			pAlmanacType = value;
		}

		/// <summary>
		/// Recomputes pWaypointFeatures from a fixed table keyed by waypoint format. For example,
		/// 103 gives Symbol, DisplayMode and Comment, so only SupportsWaypointSymbol,
		/// SupportsWaypointDisplayMode and SupportsWaypointComment read true. A type missing from
		/// the switch keeps the previous mask.
		/// </summary>
		internal void SetWaypointType(WaypointType value)
		{
			if (pWaypointType == value)
			{
				return;
			}
			pWaypointType = value;
			switch (pWaypointType)
			{
				case WaypointType.Garmin100:
					// Format 100 carries no optional fields, so every SupportsWaypoint* property
					// becomes false.
					pWaypointFeatures = 0;
					break;
				case WaypointType.Garmin101:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin102:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin103:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.DisplayMode | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin104:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.DisplayMode | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin105:
					pWaypointFeatures = WaypointFeatures.Symbol;
					break;
				case WaypointType.Garmin106:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Class | WaypointFeatures.SubClass);
					break;
				case WaypointType.Garmin107:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Color | WaypointFeatures.DisplayMode | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin108:
					// Formats 108 and 109 turn on all fourteen flags, which covers every bit
					// tested by the SupportsWaypoint* properties.
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Color | WaypointFeatures.Class | WaypointFeatures.SubClass | WaypointFeatures.Altitude | WaypointFeatures.Depth | WaypointFeatures.Address | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.IntersectingRoad | WaypointFeatures.DisplayMode | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin109:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Color | WaypointFeatures.Class | WaypointFeatures.SubClass | WaypointFeatures.Altitude | WaypointFeatures.Depth | WaypointFeatures.Address | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.IntersectingRoad | WaypointFeatures.DisplayMode | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin150:
					// Formats 150 to 152 lack Symbol, so SupportsWaypointSymbol is false and
					// GetSymbols reports them as not supported.
					pWaypointFeatures = (WaypointFeatures.Class | WaypointFeatures.Altitude | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin151:
					pWaypointFeatures = (WaypointFeatures.Class | WaypointFeatures.Altitude | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin152:
					pWaypointFeatures = (WaypointFeatures.Class | WaypointFeatures.Altitude | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin154:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Class | WaypointFeatures.Altitude | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.Comment);
					break;
				case WaypointType.Garmin155:
					pWaypointFeatures = (WaypointFeatures.Symbol | WaypointFeatures.Class | WaypointFeatures.Altitude | WaypointFeatures.City | WaypointFeatures.State | WaypointFeatures.Country | WaypointFeatures.Facility | WaypointFeatures.DisplayMode | WaypointFeatures.Comment);
					break;
			}
		}

		/// <summary>
		/// Collects an enum's member names from its public fields. Reflection also returns value__,
		/// the instance field that backs the enum, so when that field appears the array shrinks by
		/// one, keeping its first Length-1 slots. For members A, B and C there are four fields, and
		/// the result is {A, B, C} wherever value__ falls, because names are always packed at the
		/// front.
		/// </summary>
		private string[] GetNames(System.Type value)
		{
			FieldInfo[] fieldInfos = value.GetFields();
			string[] fieldNames = new string[fieldInfos.Length];
			int n = 0;
			foreach (FieldInfo fInfo in fieldInfos)
			{
				if ((fInfo.Name != "value__"))
				{
					fieldNames[n] = fInfo.Name;
					n++;
				}
				else
				{
					string[] temp = new string[fieldNames.Length - 1];
					if ((fieldNames != null))
					{
						Array.Copy(fieldNames, 0, temp, 0, temp.Length);
					}
					fieldNames = temp;
				}
			}
			return fieldNames;
		}

		/// <summary>
		/// Always returns at least one entry. When the format has no colour list or is not
		/// recognised, it returns a one-element array holding display text rather than a colour
		/// name; only formats 107 to 109, the ones with the Color flag, return real names. Check
		/// SupportsWaypointColor instead of inspecting the text.
		/// </summary>
		public string[] GetColors()
		{
			string[] returnArray = new string[1];
			switch (this.WaypointType)
			{
				case WaypointType.Garmin100:
				case WaypointType.Garmin105:
				case WaypointType.Garmin150:
				case WaypointType.Garmin151:
				case WaypointType.Garmin152:
				case WaypointType.Garmin154:
				case WaypointType.Garmin155:
				case WaypointType.Garmin101:
				case WaypointType.Garmin102:
				case WaypointType.Garmin103:
				case WaypointType.Garmin104:
				case WaypointType.Garmin106:
					returnArray[0] = "(Not supported)";
					return returnArray;
				case WaypointType.Garmin107:
					return GetNames(typeof(WaypointColor107));
				case WaypointType.Garmin108:
					return GetNames(typeof(WaypointColor108));
				case WaypointType.Garmin109:
					return GetNames(typeof(WaypointColor109));
				default:
					returnArray[0] = "(Unknown)";
					return returnArray;
			}
		}

		/// <summary>
		/// Formats 103, 107, 108, 109 and 155 share one display-mode enum and 104 has its own;
		/// these are exactly the formats whose mask includes DisplayMode.
		/// </summary>
		public string[] GetDisplayModes()
		{
			string[] returnArray = new string[1];
			switch (this.WaypointType)
			{
				case WaypointType.Garmin100:
				case WaypointType.Garmin101:
				case WaypointType.Garmin102:
				case WaypointType.Garmin105:
				case WaypointType.Garmin106:
				case WaypointType.Garmin150:
				case WaypointType.Garmin151:
				case WaypointType.Garmin152:
				case WaypointType.Garmin154:
					returnArray[0] = "(Not supported)";
					return returnArray;
				case WaypointType.Garmin103:
				case WaypointType.Garmin107:
				case WaypointType.Garmin108:
				case WaypointType.Garmin109:
				case WaypointType.Garmin155:
					return GetNames(typeof(WaypointSymbolDisplayMode103));
				case WaypointType.Garmin104:
					return GetNames(typeof(WaypointSymbolDisplayMode104));
				default:
					returnArray[0] = "(Unknown)";
					return returnArray;
			}
		}

		/// <summary>
		/// Symbol names come from three enums: an 8-bit set for format 101, the 103 set for 103 and
		/// 107, and a 16-bit set for the other formats that carry the Symbol flag.
		/// </summary>
		public string[] GetSymbols()
		{
			string[] returnArray = new string[1];
			switch (this.WaypointType)
			{
				case WaypointType.Garmin100:
				case WaypointType.Garmin150:
				case WaypointType.Garmin151:
				case WaypointType.Garmin152:
					returnArray[0] = "(Not supported)";
					return returnArray;
				case WaypointType.Garmin101:
					return GetNames(typeof(WaypointSymbolGarmin8Bit));
				case WaypointType.Garmin103:
				case WaypointType.Garmin107:
					return GetNames(typeof(WaypointSymbolGarmin103));
				case WaypointType.Garmin102:
				case WaypointType.Garmin104:
				case WaypointType.Garmin105:
				case WaypointType.Garmin106:
				case WaypointType.Garmin108:
				case WaypointType.Garmin109:
				case WaypointType.Garmin154:
				case WaypointType.Garmin155:
					return GetNames(typeof(WaypointSymbolGarmin16Bit));
				default:
					returnArray[0] = "(Unknown)";
					return returnArray;
			}
		}

		internal void SetManufacturer(Manufacturer value)
		{
			if (pManufacturer == value)
			{
				return;
			}
			pManufacturer = value;
			try
			{
				if (ManufacturerChanged != null)
				{
					ManufacturerChanged(this, new DeviceEventArgs(this));
				}
			}
			catch (Exception userEx)
			{
				if (ErrorOccurred != null)
				{
					ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", userEx)));
				}
			}
		}

		/// <summary>
		/// After raising ProtocolChanged, fills in defaults the device has not yet reported: a
		/// manufacturer and power-off and identification support inferred from the protocol while
		/// the manufacturer is Unknown, and a placeholder name while the name is empty. Only the
		/// binary protocol turns power-off and identification support on.
		/// </summary>
		internal void SetProtocol(Protocol value)
		{
			if (pProtocol == value)
			{
				return;
			}
			pProtocol = value;
			try
			{
				if (ProtocolChanged != null)
				{
					ProtocolChanged(this, new DeviceEventArgs(this));
				}
			}
			catch (Exception userEx)
			{
				if (ErrorOccurred != null)
				{
					ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", userEx)));
				}
			}
			// Once a manufacturer is known, later protocol changes leave the manufacturer and both
			// support flags untouched.
			if (Manufacturer == Gps.Manufacturer.Unknown)
			{
				switch (pProtocol)
				{
					case Protocol.GarminBinary:
						SetManufacturer(Gps.Manufacturer.Garmin);
						SetSupportsPoweroff(true);
						SetSupportsIdentification(true);
						break;
					case Protocol.GarminText:
						SetManufacturer(Gps.Manufacturer.Garmin);
						SetSupportsPoweroff(false);
						SetSupportsIdentification(false);
						break;
					case Protocol.Lowrance:
						SetManufacturer(Gps.Manufacturer.Lowrance);
						SetSupportsPoweroff(false);
						SetSupportsIdentification(false);
						break;
					case Protocol.Magellan:
						SetManufacturer(Gps.Manufacturer.Magellan);
						SetSupportsPoweroff(false);
						SetSupportsIdentification(false);
						break;
					// Protocols with no listed manufacturer, such as Protocol.Nmea, leave the
					// manufacturer Unknown, so a later SetProtocol call can still infer one.
					default:
						SetSupportsPoweroff(false);
						SetSupportsIdentification(false);
						break;
				}
			}

			// The placeholder goes through SetName, so it is cleaned and raises ProductNameChanged
			// like a reported name; a real name reported later replaces it.
			if (Name.Length == 0)
			{
				switch (pProtocol)
				{
					case Protocol.GarminBinary:
						SetName("Unidentified Garmin® GPS Device");
						break;
					case Protocol.GarminText:
						SetName("Unidentified Garmin® GPS Device");
						break;
					case Protocol.Nmea:
						SetName("Unidentified NMEA®-compliant GPS device");
						break;
					case Protocol.Lowrance:
						SetName("Unidentified Lowrance® GPS Device");
						break;
					case Protocol.Magellan:
						SetName("Unidentified Magellan® GPS Device");
						break;
					case Protocol.Sirf:
						SetName("Unidentified SiRF®-compliant GPS device");
						break;
					// Any other protocol leaves the name empty.
					default:
						break;
				}
			}
		}

		internal AlmanacType AlmanacType
		{
			get
			{
				return pAlmanacType;
			}
		}

		internal WaypointType WaypointType
		{
			get
			{
				return pWaypointType;
			}
		}

		internal PositionVelocityTimeType PositionVelocityTimeType
		{
			get
			{
				return pPositionVelocityTimeType;
			}
		}

		public DeviceType Type
		{
			get
			{
				return pDeviceType;
			}
		}

		public string Name
		{
			get
			{
				return pName;
			}
		}

		public bool SupportsWaypoints
		{
			get
			{
				return pSupportsWaypoints;
			}
		}

		public bool SupportsTracks
		{
			get
			{
				return pSupportsTracks;
			}
		}

		public bool SupportsPowerOff
		{
			get
			{
				return pSupportsPowerOff;
			}
		}

		public bool SupportsIdentification
		{
			get
			{
				return pSupportsIdentification;
			}
		}

		public bool SupportsPositionVelocityTime
		{
			get
			{
				return pSupportsPositionVelocityTime;
			}
		}

		public bool SupportsRoutes
		{
			get
			{
				return pSupportsRoutes;
			}
		}

		public bool SupportsAlmanac
		{
			get
			{
				return pSupportsAlmanac;
			}
		}

		public string SoftwareVersion
		{
			get
			{
				return pSoftwareVersion;
			}
		}

		/// <summary>
		/// The obsolete StopBits, BaudRate, ComPort, DataBits and Parity properties read and write
		/// the matching member of Settings, which is the settings object the port holds, so changes
		/// made through them change that object.
		/// </summary>
		[Obsolete("Use Device.Settings.StopBits instead of Device.StopBits.")]
		public StopBit StopBits
		{
			get
			{
				return this.Settings.StopBits;
			}
			set
			{
				this.Settings.StopBits = value;
			}
		}

		public Manufacturer Manufacturer
		{
			get
			{
				return pManufacturer;
			}
		}

		public TimeSpan BatteryLife
		{
			get
			{
				return pBatteryLife;
			}
		}

		/// <summary>
		/// Reads and writes the port's own settings object; null is rejected with
		/// ArgumentNullException.
		/// </summary>
		public DeviceSettings Settings
		{
			get
			{
				return SerialPort.Settings;
			}
			set
			{
				if ((value == null))
				{
					throw new System.ArgumentNullException("Settings cannot be set to null.  Set to DeviceSettings.Automatic or another shared field.");
				}
				SerialPort.Settings = value;
			}
		}

		/// <summary>
		/// CurrentBaudRate and CurrentComPort are read from the port itself, not from Settings.
		/// </summary>
		public BaudRate CurrentBaudRate
		{
			get
			{
				return SerialPort.CurrentBaudRate;
			}
		}

		public ComPort CurrentComPort
		{
			get
			{
				return SerialPort.CurrentComPort;
			}
		}

		[Obsolete("Use Device.Settings.BaudRate instead of Device.BaudRate.")]
		public BaudRate BaudRate
		{
			get
			{
				return this.Settings.BaudRate;
			}
			set
			{
				if (this.Settings.BaudRate == value)
				{
					return;
				}
				this.Settings.BaudRate = value;
			}
		}

		[Obsolete("Use Device.Settings.ComPort instead of Device.ComPort.")]
		public ComPort ComPort
		{
			get
			{
				return this.Settings.ComPort;
			}
			set
			{
				this.Settings.ComPort = value;
			}
		}

		[Obsolete("Use Device.Settings.DataBits instead of Device.DataBits.")]
		public DataBit DataBits
		{
			get
			{
				return this.Settings.DataBits;
			}
			set
			{
				this.Settings.DataBits = value;
			}
		}

		[Obsolete("Use Device.Settings.Parity instead of Device.Parity.")]
		public Parity Parity
		{
			get
			{
				return this.Settings.Parity;
			}
			set
			{
				this.Settings.Parity = value;
			}
		}

		/// <summary>
		/// Read-only here and changed only through SetProtocol; Refresh and PowerOff check it
		/// against the binary protocol before sending.
		/// </summary>
		public Protocol Protocol
		{
			get
			{
				return pProtocol;
			}
		}

		/// <summary>
		/// Null unless the Receiver constructor was used.
		/// </summary>
		public Receiver Receiver
		{
			get
			{
				return pReceiver;
			}
		}
		#endregion

		#region "  Methods  "

		/// <summary>
		/// Encodes with ASCII, so each character outside 0 to 127 is sent as '?', then goes through
		/// Send(byte[]) so the timeout is armed the same way.
		/// </summary>
		public void Send(string buffer)
		{
			try
			{
				ASCIIEncoding ascii = new ASCIIEncoding();
				this.Send(ascii.GetBytes(buffer));
				ascii = null;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// The timeout is armed before the write, so the 5-second window starts when sending
		/// begins; a timer already armed by an earlier send is not restarted.
		/// </summary>
		public void Send(byte[] buffer)
		{
			try
			{
				this.IsTimeoutEnabled = true;
				this.SerialPort.Write(buffer);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Each SupportsWaypoint* property tests one bit of the mask derived by SetWaypointType;
		/// all of them read false until a listed waypoint type has been set.
		/// </summary>
		public bool SupportsWaypointSymbol
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Symbol) != 0);
			}
		}

		public bool SupportsWaypointColor
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Color) != 0);
			}
		}

		public bool SupportsWaypointComment
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Comment) != 0);
			}
		}

		public bool SupportsWaypointClass
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Class) != 0);
			}
		}

		public bool SupportsWaypointSubClass
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.SubClass) != 0);
			}
		}

		public bool SupportsWaypointAltitude
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Altitude) != 0);
			}
		}

		public bool SupportsWaypointDepth
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Depth) != 0);
			}
		}

		public bool SupportsWaypointAddress
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Address) != 0);
			}
		}

		public bool SupportsWaypointCity
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.City) != 0);
			}
		}

		public bool SupportsWaypointState
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.State) != 0);
			}
		}

		public bool SupportsWaypointCountry
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Country) != 0);
			}
		}

		public bool SupportsWaypointFacility
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.Facility) != 0);
			}
		}

		public bool SupportsWaypointIntersectingRoad
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.IntersectingRoad) != 0);
			}
		}

		public bool SupportsWaypointDisplayMode
		{
			get
			{
				return ((pWaypointFeatures & WaypointFeatures.DisplayMode) != 0);
			}
		}
		#endregion

		#region "  Garmin Specific Application Layer Routines  "

		/// <summary>
		/// Maps the numeric product ID reported by the device to a DeviceType through a fixed
		/// table. Several IDs share one type (13, 23 and 42 map to one entry, and 77, 87 and 96 to
		/// another). Going through SetDeviceType means DeviceIdentified fires only when the mapped
		/// type differs from the current one.
		/// </summary>
		internal void SetGarminProductID(int productID)
		{
			switch (productID)
			{
				case 7:
					SetDeviceType(DeviceType.GarminGps50);

					break;
				case 13:
					SetDeviceType(DeviceType.GarminGps75);

					break;
				case 14:
					SetDeviceType(DeviceType.GarminGps55);

					break;
				case 15:
					SetDeviceType(DeviceType.GarminGps55Avd);

					break;
				case 18:
					SetDeviceType(DeviceType.GarminGps65);

					break;
				case 20:
					SetDeviceType(DeviceType.GarminGps150);

					break;
				case 22:
					SetDeviceType(DeviceType.GarminGps95Avd);

					break;
				case 23:
					SetDeviceType(DeviceType.GarminGps75);

					break;
				case 24:
					SetDeviceType(DeviceType.GarminGps95);

					break;
				case 25:
					SetDeviceType(DeviceType.GarminGps85);

					break;
				case 29:
					SetDeviceType(DeviceType.GarminGpsMap205Or210Or220);

					break;
				case 31:
					SetDeviceType(DeviceType.GarminGps40Or45);

					break;
				case 33:
					SetDeviceType(DeviceType.GarminGnc300);

					break;
				case 34:
					SetDeviceType(DeviceType.GarminGps155Or165);

					break;
				case 35:
					SetDeviceType(DeviceType.GarminGps95);

					break;
				case 36:
					SetDeviceType(DeviceType.GarminGps95AvdOr95XL);

					break;
				case 39:
					SetDeviceType(DeviceType.GarminGps89);

					break;
				case 41:
					SetDeviceType(DeviceType.GarminGps38Or40Or45Or45XL);

					break;
				case 42:
					SetDeviceType(DeviceType.GarminGps75);

					break;
				case 44:
					SetDeviceType(DeviceType.GarminGpsMap205);

					break;
				case 45:
					SetDeviceType(DeviceType.GarminGps90);

					break;
				case 47:
					SetDeviceType(DeviceType.GarminGps120);

					break;
				case 48:
					SetDeviceType(DeviceType.GarminGpsMap195);

					break;
				case 49:
					SetDeviceType(DeviceType.GarminGpsMap130Or135SounderOr175Or230Or235Sounder);

					break;
				case 50:
					SetDeviceType(DeviceType.GarminGpsCom170);

					break;
				case 52:
					SetDeviceType(DeviceType.GarminGnc250);

					break;
				case 53:
					SetDeviceType(DeviceType.GarminGpsCom190);

					break;
				case 55:
					SetDeviceType(DeviceType.GarminGps120Chinese);

					break;
				case 56:
					SetDeviceType(DeviceType.GarminGps38ChineseOr40ChineseOr45Chinese);

					break;
				case 59:
					SetDeviceType(DeviceType.GarminGpsII);

					break;
				case 61:
					SetDeviceType(DeviceType.GarminGps125Sounder);

					break;
				case 62:
					SetDeviceType(DeviceType.GarminGps38JapaneseOr40Japanese);

					break;
				case 64:
					SetDeviceType(DeviceType.GarminGnc150XLOr250XL);

					break;
				case 71:
					SetDeviceType(DeviceType.GarminGpsIiiPilot);

					break;
				case 72:
					SetDeviceType(DeviceType.GarminGpsIii);

					break;
				case 73:
					SetDeviceType(DeviceType.GarminGpsIIPlus);

					break;
				case 74:
					SetDeviceType(DeviceType.GarminGps120XL);

					break;
				case 76:
					SetDeviceType(DeviceType.GarminGpsMap130ChineseOr230Chinese);

					break;
				case 77:
					SetDeviceType(DeviceType.GarminGps12Or12XL);

					break;
				case 88:
					SetDeviceType(DeviceType.GarminGpsMap215Or225);

					break;
				case 95:
					SetDeviceType(DeviceType.GarminGps126Or128);

					break;
				case 87:
					SetDeviceType(DeviceType.GarminGps12Or12XL);

					break;
				case 96:
					SetDeviceType(DeviceType.GarminGps12Or12XL);

					break;
				case 97:
					SetDeviceType(DeviceType.GarminGpsIIPlus);

					break;
				case 98:
					SetDeviceType(DeviceType.GarminGps155XLOr300XL);

					break;
				case 105:
					SetDeviceType(DeviceType.GarminGps12XLJapanese);

					break;
				case 106:
					SetDeviceType(DeviceType.GarminGps12XLChinese);

					break;
				case 100:
					SetDeviceType(DeviceType.GarminGps126ChineseOr128Chinese);

					break;
				case 112:
					SetDeviceType(DeviceType.GarminGps92);

					break;
				case 118:
					SetDeviceType(DeviceType.GarminStreetPilotColorMap);

					break;
				case 169:
					SetDeviceType(DeviceType.GarmineTrexVista);

					break;
				case 154:
					SetDeviceType(DeviceType.GarmineTrexVenture);

					break;
				// An unlisted ID resets the type to Unknown; if it was already Unknown, no event
				// is raised.
				default:
					SetDeviceType(DeviceType.Unknown);

					break;
			}
		}
		#endregion

		#region "  Private Methods  "
		/// <summary>
		/// Wraps each byte array from the port in ArrayEventArgs and raises DataReceived with this
		/// Device as the sender.
		/// </summary>
		private void SerialPort_DataReceived(object source, byte[] data)
		{
			if (DataReceived != null)
			{
				DataReceived(this, new ArrayEventArgs(data));
			}
		}

		internal void SwitchBaudRate()
		{
			try
			{
			}
			catch (Exception ex)
			{
				try
				{
					if (ErrorOccurred != null)
					{
						ErrorOccurred(this, new ErrorEventArgs(new GpsException("Unable to automatically change the baud rate in order to detect device protocol.", ex)));
					}
				}
				catch (Exception userEx)
				{
					if (ErrorOccurred != null)
					{
						ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", userEx)));
					}
				}
			}

		}

		/// <summary>
		/// Clears bEnabled only after Close returns; if Close throws, the exception propagates and
		/// the flag keeps its previous value.
		/// </summary>
		internal void Stop()
		{
			try
			{
				this.SerialPort.Close();
				this.bEnabled = false;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the port's Open result and sets bEnabled only on success; a GpsException from
		/// Open is rethrown, and other exception types pass through without being caught here.
		/// </summary>
		internal bool Start()
		{
			try
			{
				if (this.SerialPort.Open())
				{
					this.bEnabled = true;
					return true;
				}

				return false;
			}
			catch (GpsException ex)
			{
				throw ex;
			}
		}
		#endregion

		#region "  Obsolete Properties & Methods  "
		/// <summary>
		/// Both obsolete properties forward to the serial port rather than to the static
		/// DeviceSettingsDetector that the attributes recommend, so the values set here belong to
		/// this port.
		/// </summary>
		[Obsolete("Use the DeviceSettingsDetector.DetectionMode property instead.")]
		public DeviceDetectionMode DetectionMode
		{
			get
			{
				return SerialPort.DetectionMode;
			}
			set
			{
				SerialPort.DetectionMode = value;
			}
		}


		[Obsolete("Use the DeviceSettingsDetector.PerformanceMode property instead.")]
		public DetectionPerformanceMode PerformanceMode
		{
			get
			{
				return SerialPort.PerformanceMode;
			}
			set
			{
				SerialPort.PerformanceMode = value;
			}
		}
		#endregion


		#region "  Receive / Transmit Functions & Subroutines  "

		/// <summary>
		/// Runs on a thread-pool thread when the one-shot timer expires and ignores its state
		/// argument. Failures are reported through ErrorOccurred on that thread, so ErrorOccurred
		/// handlers cannot assume they run on the UI thread.
		/// </summary>
		private void OnTimeout(object state)
		{
			try
			{
				this.SwitchBaudRate();
			}
			catch (Exception userEx)
			{
				if (ErrorOccurred != null)
				{
					ErrorOccurred(this, new ErrorEventArgs(new GpsException("The device did not respond in a timely manner, even after attempts to re-connect.  Please verify the serial port and baud rate settings.", userEx)));
				}
			}
		}
		#endregion

		#region "  Destructor & Dispose  "

		/// <summary>
		/// Runs only if Dispose was never called, because Dispose suppresses finalization; it
		/// releases the timer and the port.
		/// </summary>
		~Device()
		{
			if (TimeoutTimer != null)
			{
				TimeoutTimer.Dispose();
			}
			if (SerialPort != null)
			{
				SerialPort.Dispose();
			}
		}

		/// <summary>
		/// Releases the timer and the port, then removes the six static detector subscriptions made
		/// in the constructor; without that removal the static events keep this instance reachable
		/// and keep relaying to it. Finalization is suppressed last, after all cleanup has run.
		/// </summary>
		public void Dispose()
		{
			if (TimeoutTimer != null)
			{
				TimeoutTimer.Dispose();
			}
			if (SerialPort != null)
			{
				SerialPort.Dispose();
			}
			DeviceSettingsDetector.DeviceDetected -= DeviceSettingsDetector_DeviceDetected;
			DeviceSettingsDetector.DeviceDetectionAttempted -= DeviceSettingsDetector_DeviceDetectionAttempted;
			DeviceSettingsDetector.DeviceDetectionCancelled -= DeviceSettingsDetector_DeviceDetectionCancelled;
			DeviceSettingsDetector.DeviceDetectionCompleted -= DeviceSettingsDetector_DeviceDetectionCompleted;
			DeviceSettingsDetector.DeviceDetectionAttemptFailed -= DeviceSettingsDetector_DeviceDetectionAttemptFailed;
			DeviceSettingsDetector.DeviceDetectionStarted -= DeviceSettingsDetector_DeviceDetectionStarted;
			System.GC.SuppressFinalize(this);

		}
		private void SerialPort_DetectionStarted(object sender, System.EventArgs e)
		{
			if (DeviceDetectionStarted != null)
			{
				DeviceDetectionStarted(sender, e);
			}
		}
		private void SerialPort_DetectionCompleted(object sender, System.EventArgs e)
		{
			if (DeviceDetectionCompleted != null)
			{
				DeviceDetectionCompleted(sender, e);
			}
		}
		/// <summary>
		/// The four SerialPort_* connection handlers pass the port's sender and arguments through
		/// unchanged.
		/// </summary>
		private void SerialPort_Connected(object sender, System.EventArgs e)
		{
			if (Connected != null)
			{
				Connected(sender, e);
			}
		}
		private void SerialPort_Connecting(object sender, DeviceSettingsEventArgs e)
		{
			if (Connecting != null)
			{
				Connecting(sender, e);
			}
		}
		/// <summary>
		/// Clears bEnabled before notifying, so a Disconnected handler that reads Enabled already
		/// sees false, even when the port drops without Stop being called.
		/// </summary>
		private void SerialPort_Disconnected(object sender, System.EventArgs e)
		{
			this.bEnabled = false;
			if (Disconnected != null)
			{
				Disconnected(sender, e);
			}
		}
		private void SerialPort_Disconnecting(object sender, DeviceSettingsEventArgs e)
		{
			if (Disconnecting != null)
			{
				Disconnecting(sender, e);
			}
		}


		#endregion

	}

	#endregion
}
