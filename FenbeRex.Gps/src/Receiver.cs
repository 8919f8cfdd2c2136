using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Connects to a GPS device and reports what it sends.  The last values received are kept in the static Current properties.
	/// </summary>
	public class Receiver : IDisposable
	{
		#region Current Values

		// The last values received from any receiver; before the first fix, a position at 0°N 0°E and no movement.
		private static Position pCurrentPosition = new Position();
		/// <summary>
		/// Static and shared by every Receiver instance. It is derived from the default 0°N 0°E
		/// position at type initialisation.
		/// </summary>
		private static UtmPosition pCurrentUtmPosition = pCurrentPosition.ToUtmPosition();
		private static Speed pCurrentSpeed = new Speed(0.0, SpeedUnit.MetersPerSecond);
		private static Azimuth pCurrentBearing = new Azimuth(0.0);
		private static Azimuth pCurrentMagneticBearing = new Azimuth(0.0);

		/// <summary>Gets the last position received.</summary>
		public static Position CurrentPosition
		{
			get
			{
				return pCurrentPosition;
			}
		}

		/// <summary>Gets the last position received, in UTM coordinates.</summary>
		public static UtmPosition CurrentUtmPosition
		{
			get
			{
				return pCurrentUtmPosition;
			}
		}

		/// <summary>Gets the last speed received.</summary>
		public static Speed CurrentSpeed
		{
			get
			{
				return pCurrentSpeed;
			}
		}

		/// <summary>Gets the last bearing (course over ground, from true north) received.</summary>
		public static Azimuth CurrentBearing
		{
			get
			{
				return pCurrentBearing;
			}
		}

		/// <summary>Gets the last magnetic bearing (course from magnetic north) received.</summary>
		public static Azimuth CurrentMagneticBearing
		{
			get
			{
				return pCurrentMagneticBearing;
			}
		}

		#endregion

		#region Events

		/// <summary>Occurs when the serial port of the device has been opened.</summary>
		public event EventHandler Connected;
		/// <summary>Occurs when the serial port of the device has been closed.</summary>
		public event EventHandler Disconnected;
		/// <summary>Occurs when a position has been received.</summary>
		public event PositionEventHandler PositionReceived;
		/// <summary>Occurs when a position has been received, in UTM coordinates.</summary>
		public event UtmPositionEventHandler UtmPositionReceived;
		/// <summary>Occurs when the ground speed has been received.</summary>
		public event SpeedEventHandler SpeedChanged;
		/// <summary>Occurs when the bearing (course over ground, from true north) has been received.</summary>
		public event AzimuthEventHandler BearingChanged;
		/// <summary>Occurs when the altitude above sea level has been received.</summary>
		public event DistanceEventHandler AltitudeChanged;
		/// <summary>Occurs when the device has obtained a fix.</summary>
		public event EventHandler FixObtained;
		/// <summary>Occurs when the device has lost its fix.</summary>
		public event EventHandler FixLost;
		/// <summary>Occurs when the quality of the fix has changed.</summary>
		public event FixQualityEventHandler FixQualityChanged;
		/// <summary>Occurs when the fix method (none, 2D, 3D) has changed.</summary>
		public event FixMethodEventHandler FixMethodChanged;
		/// <summary>Occurs when the horizontal dilution of precision has been received.</summary>
		public event DilutionOfPrecisionEventHandler HorizontalDilutionOfPrecisionChanged;
		/// <summary>Occurs when the vertical dilution of precision has been received.</summary>
		public event DilutionOfPrecisionEventHandler VerticalDilutionOfPrecisionChanged;
		/// <summary>Occurs when the mean (position) dilution of precision has been received.</summary>
		public event DilutionOfPrecisionEventHandler MeanDilutionOfPrecisionChanged;
		/// <summary>Occurs when the waypoint the device navigates to has been received.</summary>
		public event WaypointEventHandler DestinationWaypointChanged;
		/// <summary>Occurs when the device signals arrival at the waypoint it navigates to.</summary>
		public event WaypointEventHandler DestinationWaypointArrivalAlarm;
		/// <summary>Occurs when the cross-track error towards the destination has been received.</summary>
		public event CrossTrackErrorEventHandler CrossTrackErrorChanged;
		/// <summary>Occurs when the azimuth of a satellite has changed.</summary>
		public event SatelliteEventHandler SatelliteAzimuthChanged;
		/// <summary>Occurs when the elevation of a satellite has changed.</summary>
		public event SatelliteEventHandler SatelliteElevationChanged;
		/// <summary>Occurs when a satellite is no longer used in the fix.</summary>
		public event SatelliteEventHandler SatelliteFixLost;
		/// <summary>Occurs when a satellite is used in the fix.</summary>
		public event SatelliteEventHandler SatelliteFixObtained;
		/// <summary>Occurs when the pseudo-random code (number) of a satellite has changed.</summary>
		public event SatelliteEventHandler SatellitePseudoRandomCodeChanged;
		/// <summary>Occurs when the signal-to-noise ratio of a satellite has changed.</summary>
		public event SatelliteEventHandler SatelliteSignalToNoiseRatioChanged;
		/// <summary>Occurs when an error occurred while the data of the device was interpreted.</summary>
		public event ErrorEventHandler ErrorOccurred;
		/// <summary>Occurs when data of the device was corrupt or could not be interpreted.</summary>
		public event ParsingErrorEventHandler ParsingErrorOccurred;
		/// <summary>Occurs when the date and time (UTC) have been received.</summary>
		public event DateTimeEventHandler UtcDateTimeChanged;
		/// <summary>Occurs when the vertical speed (climb positive) has been received.</summary>
		public event SpeedEventHandler VerticalSpeedChanged;
		/// <summary>Occurs when the first waypoint of a download from the device arrives.</summary>
		public event EventHandler WaypointDownloadBegins;
		/// <summary>Occurs when a waypoint has been downloaded into <see cref="Waypoints" />.</summary>
		public event WaypointEventHandler WaypointDownloaded;
		/// <summary>Occurs when the device has sent all its waypoints.</summary>
		public event EventHandler WaypointDownloadEnds;

		#endregion

		#region Local Variables

		// The trial: the date of first use is kept under the library's registry key.
		private const string LicenseKeyName = "Software\\FenbeRex Software\\GPS.NET";
		/// <summary>
		/// Holds the first-use date as yyyy-MM-dd under the key above.
		/// </summary>
		private const string TrialStartedValueName = "Trial Started";
		private const int TrialDays = 30;
		/// <summary>
		/// Per process: once set, later Start calls skip the dialog while the trial has days left.
		/// </summary>
		private static bool pIsTrialAccepted = false;

		// Data nobody recognises is kept up to this length only.
		private const int MaximumBufferLength = 4096;

		private Device pDevice;
		private SatelliteCollection pSatellites;
		private WaypointCollection pWaypoints;
		private DifferentialGps pDifferentialGps;
		private NmeaInterpreter pNmeaInterpreter;
		private GarminTextInterpreter pGarminTextInterpreter;
		private GarminBinaryInterpreter pGarminBinaryInterpreter;
		private IGpsDataInterpreter[] pInterpreters;
		private Longitude pMagneticVariation = new Longitude(0.0);
		/// <summary>
		/// Holds received bytes not yet consumed. It is only read or replaced under pBufferLock.
		/// </summary>
		private byte[] pBuffer = new byte[0];
		private object pBufferLock = new object();
		/// <summary>
		/// Cleared by the first sentence from any interpreter, and set again by Reset.
		/// </summary>
		private bool pIsWaitingForData = true;
		private bool pIsDisposed = false;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// Creates a receiver for the device set in <see cref="Device" />.Settings (detected when they say Automatic).
		/// </summary>
		public Receiver()
		{
			pDevice = new Device(this);
			pSatellites = new SatelliteCollection();
			pWaypoints = new WaypointCollection(this);
			pDifferentialGps = new DifferentialGps();
			pNmeaInterpreter = new NmeaInterpreter(this);
			pGarminTextInterpreter = new GarminTextInterpreter(this);
			pGarminBinaryInterpreter = new GarminBinaryInterpreter(this);
			// The order decides ties in GetRecognizedMarker. Equal positions keep the earlier
			// interpreter, because the comparison there is strict.
			pInterpreters = new IGpsDataInterpreter[] { pNmeaInterpreter, pGarminTextInterpreter, pGarminBinaryInterpreter };

			pDevice.DataReceived += Device_DataReceived;
			pDevice.Connected += Device_Connected;
			pDevice.Disconnected += Device_Disconnected;

			pSatellites.AzimuthChanged += Satellites_AzimuthChanged;
			pSatellites.ElevationChanged += Satellites_ElevationChanged;
			pSatellites.FixLost += Satellites_FixLost;
			pSatellites.FixObtained += Satellites_FixObtained;
			pSatellites.PseudoRandomCodeChanged += Satellites_PseudoRandomCodeChanged;
			pSatellites.SignalToNoiseRatioChanged += Satellites_SignalToNoiseRatioChanged;

			// Only the NMEA interpreter is wired to UTM positions, magnetic variation, dilution,
			// destination and cross-track events.
			pNmeaInterpreter.PositionReceived += Interpreter_PositionReceived;
			pNmeaInterpreter.UtmPositionReceived += Interpreter_UtmPositionReceived;
			pNmeaInterpreter.SpeedChanged += Interpreter_SpeedChanged;
			pNmeaInterpreter.BearingChanged += Interpreter_BearingChanged;
			pNmeaInterpreter.MagneticVariationChanged += Interpreter_MagneticVariationChanged;
			pNmeaInterpreter.AltitudeChanged += Interpreter_AltitudeChanged;
			pNmeaInterpreter.FixObtained += Interpreter_FixObtained;
			pNmeaInterpreter.FixLost += Interpreter_FixLost;
			pNmeaInterpreter.FixQualityChanged += Interpreter_FixQualityChanged;
			pNmeaInterpreter.FixMethodChanged += Interpreter_FixMethodChanged;
			pNmeaInterpreter.HorizontalDilutionOfPrecisionChanged += Interpreter_HorizontalDilutionOfPrecisionChanged;
			pNmeaInterpreter.VerticalDilutionOfPrecisionChanged += Interpreter_VerticalDilutionOfPrecisionChanged;
			pNmeaInterpreter.MeanDilutionOfPrecisionChanged += Interpreter_MeanDilutionOfPrecisionChanged;
			pNmeaInterpreter.DestinationWaypointChanged += Interpreter_DestinationWaypointChanged;
			pNmeaInterpreter.DestinationWaypointArrivalAlarm += Interpreter_DestinationWaypointArrivalAlarm;
			pNmeaInterpreter.CrossTrackErrorChanged += Interpreter_CrossTrackErrorChanged;
			pNmeaInterpreter.SentenceReceived += Interpreter_SentenceReceived;
			pNmeaInterpreter.ErrorOccurred += Interpreter_ErrorOccurred;
			pNmeaInterpreter.ParsingErrorOccurred += Interpreter_ParsingErrorOccurred;
			pNmeaInterpreter.UtcDateTimeChanged += Interpreter_UtcDateTimeChanged;

			pGarminTextInterpreter.PositionReceived += Interpreter_PositionReceived;
			pGarminTextInterpreter.SpeedChanged += Interpreter_SpeedChanged;
			pGarminTextInterpreter.BearingChanged += Interpreter_BearingChanged;
			pGarminTextInterpreter.AltitudeChanged += Interpreter_AltitudeChanged;
			pGarminTextInterpreter.SentenceReceived += Interpreter_SentenceReceived;
			pGarminTextInterpreter.ParsingErrorOccurred += Interpreter_ParsingErrorOccurred;
			pGarminTextInterpreter.UtcDateTimeChanged += Interpreter_UtcDateTimeChanged;
			pGarminTextInterpreter.VerticalSpeedChanged += Interpreter_VerticalSpeedChanged;

			pGarminBinaryInterpreter.PositionReceived += Interpreter_PositionReceived;
			pGarminBinaryInterpreter.FixObtained += Interpreter_FixObtained;
			pGarminBinaryInterpreter.FixQualityChanged += Interpreter_FixQualityChanged;
			pGarminBinaryInterpreter.FixMethodChanged += Interpreter_FixMethodChanged;
			pGarminBinaryInterpreter.SentenceReceived += Interpreter_SentenceReceived;
			pGarminBinaryInterpreter.ErrorOccurred += Interpreter_ErrorOccurred;
			pGarminBinaryInterpreter.ParsingErrorOccurred += Interpreter_ParsingErrorOccurred;
			pGarminBinaryInterpreter.UtcDateTimeChanged += Interpreter_UtcDateTimeChanged;
			pGarminBinaryInterpreter.WaypointDownloadBegins += Interpreter_WaypointDownloadBegins;
			pGarminBinaryInterpreter.WaypointDownloaded += Interpreter_WaypointDownloaded;
			pGarminBinaryInterpreter.WaypointDownloadEnds += Interpreter_WaypointDownloadEnds;
		}

		/// <summary>
		/// Stops the receiver and releases its serial port.  May be called more than once.
		/// </summary>
		public void Dispose()
		{
			// The flag makes a second Dispose a no-op.
			if (pIsDisposed)
				return;
			pIsDisposed = true;
			// Stops the interpreters and closes the port before disposing the binary interpreter
			// and the device.
			Stop();
			pGarminBinaryInterpreter.Dispose();
			pDevice.Dispose();
		}

		#endregion

		#region Trial

		/// <summary>
		/// Shows the trial dialog once in a process, recording the first use of the library.  The library
		/// goes on only when the user continues a trial that has not expired.
		/// </summary>
		/// <exception cref="GpsException">The trial was cancelled or has expired.</exception>
		internal static void CheckLicense()
		{
			// CreateSubKey under LocalMachine needs write access to that hive and throws without
			// it. The start date is written only when absent, so the first use is kept.
			RegistryKey key = Registry.LocalMachine.CreateSubKey(LicenseKeyName);
			if (key.GetValue(TrialStartedValueName) == null)
				key.SetValue(TrialStartedValueName, DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
			key.Close();

			// An expired trial shows the dialog again even after it was accepted.
			if (pIsTrialAccepted && TrialDaysElapsed <= TrialDays)
				return;

			DialogResult result;
			using (TrialForm form = new TrialForm())
				result = form.ShowDialog();
			// Expiry is checked after the dialog closes, so an expired trial still shows the
			// dialog before throwing.
			if (TrialDaysElapsed > TrialDays)
				throw new GpsException("The free trial of GPS.NET has expired.");
			if (result != DialogResult.OK)
				throw new GpsException("The free trial of GPS.NET was cancelled.");
			pIsTrialAccepted = true;
		}

		/// <summary>Gets the number of whole days since the library was first used.</summary>
		public static int TrialDaysElapsed
		{
			get
			{
				// With no key or value yet, this reports 0 days.
				RegistryKey key = Registry.LocalMachine.OpenSubKey(LicenseKeyName);
				if (key == null)
					return 0;
				object value = key.GetValue(TrialStartedValueName);
				key.Close();
				if (value == null)
					return 0;
				// The invariant yyyy-MM-dd format matches what CheckLicense writes, in any
				// culture. An unparseable stored value throws FormatException.
				DateTime started = DateTime.ParseExact(value.ToString(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
				// Whole days, e.g. 10 for a start ten days ago. It goes negative if the stored
				// date is later than today.
				return DateTime.Today.Subtract(started).Days;
			}
		}

		/// <summary>Gets the number of days left in the free trial.</summary>
		public static int TrialDaysRemaining
		{
			get
			{
				// Negative once more than TrialDays days have elapsed.
				return TrialDays - TrialDaysElapsed;
			}
		}

		#endregion

		#region Properties

		/// <summary>Gets the GPS device and its serial port settings.</summary>
		public Device Device
		{
			get
			{
				return pDevice;
			}
		}

		/// <summary>Gets the satellites in view.</summary>
		public SatelliteCollection Satellites
		{
			get
			{
				return pSatellites;
			}
		}

		/// <summary>Gets the waypoints downloaded from the device.</summary>
		public WaypointCollection Waypoints
		{
			get
			{
				return pWaypoints;
			}
		}

		/// <summary>Gets the status of differential GPS corrections.</summary>
		public DifferentialGps DifferentialGps
		{
			get
			{
				return pDifferentialGps;
			}
		}

		/// <summary>Gets the last magnetic variation received (east positive).</summary>
		public Longitude MagneticVariation
		{
			get
			{
				return pMagneticVariation;
			}
		}

		internal GarminBinaryInterpreter GarminBinaryInterpreter
		{
			get
			{
				return pGarminBinaryInterpreter;
			}
		}

		/// <summary>Gets whether the receiver is started.</summary>
		public bool Enabled
		{
			get
			{
				return pDevice.Enabled;
			}
		}

		/// <summary>Gets whether the receiver still waits for the first data it recognises.</summary>
		public bool IsWaitingForData
		{
			get
			{
				return pIsWaitingForData;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens the serial port of the device and starts interpreting what it sends.
		/// </summary>
		/// <exception cref="GpsException">The trial was refused, or the port could not be opened.</exception>
		public void Start()
		{
			// Runs before the enabled check, so every Start can raise the dialog or throw.
			CheckLicense();
			if (pDevice.Enabled)
				return;
			// The port is opened before the interpreters are started.
			pDevice.Enabled = true;
			foreach (IGpsDataInterpreter interpreter in pInterpreters)
				interpreter.Start();
		}

		/// <summary>
		/// Stops interpreting and closes the serial port.
		/// </summary>
		public void Stop()
		{
			// The interpreters are stopped before the port is closed, the reverse of Start.
			foreach (IGpsDataInterpreter interpreter in pInterpreters)
				interpreter.Stop();
			pDevice.Enabled = false;
		}

		/// <summary>
		/// Forgets the data received so far, so that the receiver waits for data again.
		/// </summary>
		public void Reset()
		{
			lock (pBufferLock)
			{
				// Under the lock, so it cannot interleave with Device_DataReceived replacing the
				// buffer.
				pBuffer = new byte[0];
				pIsWaitingForData = true;
			}
		}

		#endregion

		#region Data Received

		// Appends what the device sent to the buffer and hands the buffer to the interpreter which recognises it, keeping the unconsumed rest.
		private void Device_DataReceived(object sender, ArrayEventArgs e)
		{
			// The first data received turns the device timeout off.
			pDevice.IsTimeoutEnabled = false;
			lock (pBufferLock)
			{
				// The unconsumed rest from earlier calls comes first, then the new bytes, so a
				// sentence split across reads is rejoined.
				byte[] buffer = new byte[pBuffer.Length + e.Data.Length];
				Array.Copy(pBuffer, buffer, pBuffer.Length);
				Array.Copy(e.Data, 0, buffer, pBuffer.Length, e.Data.Length);

				ProtocolMarker marker = GetRecognizedMarker(buffer);
				while (marker != null)
				{
					int consumed;
					try
					{
						// Returns the bytes consumed from the start of the buffer. 0 or less means
						// more data is needed, and the buffer is kept whole.
						consumed = marker.Interpreter.Parse(buffer, false);
					}
					catch (ParsingException ex)
					{
						// Handlers run synchronously while pBufferLock is held.
						Interpreter_ParsingErrorOccurred(marker.Interpreter, new ParsingErrorEventArgs(ex));
						// The whole buffer is dropped so the same bad bytes are not parsed again
						// on every call.
						consumed = buffer.Length;
					}
					catch (GpsException ex)
					{
						Interpreter_ErrorOccurred(marker.Interpreter, new ErrorEventArgs(ex));
						consumed = buffer.Length;
					}
					if (consumed <= 0)
						break;
					buffer = GetRest(buffer, consumed);
					marker = GetRecognizedMarker(buffer);
				}
				// Caps what is kept. For example, 5000 bytes left keep the last 4096 and drop the
				// first 904.
				if (buffer.Length > MaximumBufferLength)
					buffer = GetRest(buffer, buffer.Length - MaximumBufferLength);
				pBuffer = buffer;
			}
		}

		// The marker of the interpreter of the device's protocol if it recognises the data, else the earliest one found.
		private ProtocolMarker GetRecognizedMarker(byte[] buffer)
		{
			ProtocolMarker result = null;
			// An empty buffer asks no interpreter and yields null, which ends the loop.
			if (buffer.Length == 0)
				return result;
			foreach (IGpsDataInterpreter interpreter in pInterpreters)
			{
				ProtocolMarker marker = interpreter.GetRecognizedPosition(buffer);
				// -1 means this interpreter found nothing of its protocol.
				if (marker.Position == -1)
					continue;
				// A match with the device's protocol wins at once, even if another interpreter
				// found data earlier in the buffer.
				if (marker.Protocol == pDevice.Protocol)
					return marker;
				if (result == null || marker.Position < result.Position)
					result = marker;
			}
			return result;
		}

		private static byte[] GetRest(byte[] buffer, int start)
		{
			// A start equal to the length gives an empty array; a larger start makes the array
			// size negative and throws.
			byte[] rest = new byte[buffer.Length - start];
			Array.Copy(buffer, start, rest, 0, rest.Length);
			return rest;
		}

		#endregion

		#region Event Handlers

		private void Device_Connected(object sender, EventArgs e)
		{
			if (Connected != null)
				Connected(this, e);
		}

		private void Device_Disconnected(object sender, EventArgs e)
		{
			if (Disconnected != null)
				Disconnected(this, e);
		}

		private void Interpreter_PositionReceived(object sender, PositionEventArgs e)
		{
			// The shared static values are updated before handlers run, so handlers reading
			// CurrentPosition see the new fix.
			pCurrentPosition = e.Position;
			pCurrentUtmPosition = e.Position.ToUtmPosition();
			if (PositionReceived != null)
				PositionReceived(this, e);
			// UTM subscribers also get every position, converted here, besides positions sent
			// directly in UTM.
			if (UtmPositionReceived != null)
				UtmPositionReceived(this, new UtmPositionEventArgs(pCurrentUtmPosition));
		}

		private void Interpreter_UtmPositionReceived(object sender, UtmPositionEventArgs e)
		{
			pCurrentUtmPosition = e.UtmPosition;
			if (UtmPositionReceived != null)
				UtmPositionReceived(this, e);
		}

		private void Interpreter_SpeedChanged(object sender, SpeedEventArgs e)
		{
			pCurrentSpeed = e.Speed;
			if (SpeedChanged != null)
				SpeedChanged(this, e);
		}

		private void Interpreter_BearingChanged(object sender, AzimuthEventArgs e)
		{
			pCurrentBearing = e.Azimuth;
			// True minus variation (east positive), wrapped into 0..360. For example, 10° with
			// 15°E gives (10 - 15 + 360) % 360 = 355°. Before any variation arrives, it uses 0.
			pCurrentMagneticBearing = new Azimuth((e.Azimuth.DecimalDegrees - pMagneticVariation.DecimalDegrees + 360.0) % 360.0);
			if (BearingChanged != null)
				BearingChanged(this, e);
		}

		private void Interpreter_MagneticVariationChanged(object sender, LongitudeEventArgs e)
		{
			// Only stored; the magnetic bearing is recomputed at the next bearing, not now.
			pMagneticVariation = e.Longitude;
		}

		private void Interpreter_AltitudeChanged(object sender, DistanceEventArgs e)
		{
			if (AltitudeChanged != null)
				AltitudeChanged(this, e);
		}

		private void Interpreter_UtcDateTimeChanged(object sender, DateTimeEventArgs e)
		{
			if (UtcDateTimeChanged != null)
				UtcDateTimeChanged(this, e);
		}

		private void Interpreter_VerticalSpeedChanged(object sender, SpeedEventArgs e)
		{
			if (VerticalSpeedChanged != null)
				VerticalSpeedChanged(this, e);
		}

		private void Interpreter_WaypointDownloadBegins(object sender, EventArgs e)
		{
			if (WaypointDownloadBegins != null)
				WaypointDownloadBegins(this, e);
		}

		private void Interpreter_WaypointDownloaded(object sender, WaypointEventArgs e)
		{
			if (WaypointDownloaded != null)
				WaypointDownloaded(this, e);
		}

		private void Interpreter_WaypointDownloadEnds(object sender, EventArgs e)
		{
			if (WaypointDownloadEnds != null)
				WaypointDownloadEnds(this, e);
		}

		private void Interpreter_FixObtained(object sender, EventArgs e)
		{
			if (FixObtained != null)
				FixObtained(this, e);
		}

		private void Interpreter_FixLost(object sender, EventArgs e)
		{
			if (FixLost != null)
				FixLost(this, e);
		}

		private void Interpreter_FixQualityChanged(object sender, FixQualityEventArgs e)
		{
			if (FixQualityChanged != null)
				FixQualityChanged(this, e);
		}

		private void Interpreter_FixMethodChanged(object sender, FixMethodEventArgs e)
		{
			if (FixMethodChanged != null)
				FixMethodChanged(this, e);
		}

		private void Interpreter_HorizontalDilutionOfPrecisionChanged(object sender, DilutionOfPrecisionEventArgs e)
		{
			if (HorizontalDilutionOfPrecisionChanged != null)
				HorizontalDilutionOfPrecisionChanged(this, e);
		}

		private void Interpreter_VerticalDilutionOfPrecisionChanged(object sender, DilutionOfPrecisionEventArgs e)
		{
			if (VerticalDilutionOfPrecisionChanged != null)
				VerticalDilutionOfPrecisionChanged(this, e);
		}

		private void Interpreter_MeanDilutionOfPrecisionChanged(object sender, DilutionOfPrecisionEventArgs e)
		{
			if (MeanDilutionOfPrecisionChanged != null)
				MeanDilutionOfPrecisionChanged(this, e);
		}

		private void Interpreter_DestinationWaypointChanged(object sender, WaypointEventArgs e)
		{
			if (DestinationWaypointChanged != null)
				DestinationWaypointChanged(this, e);
		}

		private void Interpreter_DestinationWaypointArrivalAlarm(object sender, WaypointEventArgs e)
		{
			if (DestinationWaypointArrivalAlarm != null)
				DestinationWaypointArrivalAlarm(this, e);
		}

		private void Interpreter_CrossTrackErrorChanged(object sender, CrossTrackErrorEventArgs e)
		{
			if (CrossTrackErrorChanged != null)
				CrossTrackErrorChanged(this, e);
		}

		private void Interpreter_SentenceReceived(object sender, SentenceEventArgs e)
		{
			// Any sentence from any interpreter ends the waiting state.
			pIsWaitingForData = false;
		}

		private void Interpreter_ErrorOccurred(object sender, ErrorEventArgs e)
		{
			if (ErrorOccurred != null)
				ErrorOccurred(this, e);
		}

		private void Interpreter_ParsingErrorOccurred(object sender, ParsingErrorEventArgs e)
		{
			if (ParsingErrorOccurred != null)
				ParsingErrorOccurred(this, e);
		}

		private void Satellites_AzimuthChanged(object sender, SatelliteEventArgs e)
		{
			if (SatelliteAzimuthChanged != null)
				SatelliteAzimuthChanged(this, e);
		}

		private void Satellites_ElevationChanged(object sender, SatelliteEventArgs e)
		{
			if (SatelliteElevationChanged != null)
				SatelliteElevationChanged(this, e);
		}

		private void Satellites_FixLost(object sender, SatelliteEventArgs e)
		{
			if (SatelliteFixLost != null)
				SatelliteFixLost(this, e);
		}

		private void Satellites_FixObtained(object sender, SatelliteEventArgs e)
		{
			if (SatelliteFixObtained != null)
				SatelliteFixObtained(this, e);
		}

		private void Satellites_PseudoRandomCodeChanged(object sender, SatelliteEventArgs e)
		{
			if (SatellitePseudoRandomCodeChanged != null)
				SatellitePseudoRandomCodeChanged(this, e);
		}

		private void Satellites_SignalToNoiseRatioChanged(object sender, SatelliteEventArgs e)
		{
			if (SatelliteSignalToNoiseRatioChanged != null)
				SatelliteSignalToNoiseRatioChanged(this, e);
		}

		#endregion
	}
}
