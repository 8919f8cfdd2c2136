/*
 * Runs serial GPS device detection as static state shared with DeviceDetectionThread. Detect calls
 * Refresh, which either reloads settings saved in the registry or clears them and probes a list of
 * ports one at a time, collecting hits in Items. Probes read IsCancelInProgress and
 * IsDeviceDiscovered to stop early, and call back into the On... methods and AddItem to raise
 * events and record results. Cancel sets the flag and empties Items; the next Detect clears the
 * flag before probing again.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using DateTime = System.DateTime;
using TimeSpan = System.TimeSpan;
using Microsoft.Win32;

namespace FenbeRex.Gps {
	public delegate void DeviceSettingsEventHandler(object sender, DeviceSettingsEventArgs e);

	public class DeviceSettingsDetector {

		#region Construction / Destruction

		private DeviceSettingsDetector() {
		}

		#endregion

		#region Local Variables

		/// <summary>
		/// Holds the probes of the current run so Refresh can wait on each; cleared when the run
		/// completes.
		/// </summary>
		private static ArrayList DetectionThreadList;

		private static ArrayList pItems = new ArrayList();
		private static DeviceDetectionMode pDetectionMode = DeviceDetectionMode.AlwaysRedetect;
		private static DeviceDetectionTechnique pDetectionTechnique = DeviceDetectionTechnique.ValidPortsOnly;

		private static DetectionPerformanceMode pPerformanceMode = DetectionPerformanceMode.DiscoverFirstDeviceOnly;

		/// <summary>
		/// Default per-attempt timeout; Detect(int) overwrites it for each new run.
		/// </summary>
		private static int pMillisecondsTimeoutPerAttempt = 6000;
		private static int pMillisecondsTimeout = 30000;

		private static bool pIsDetectionInProgress = false;
		private static bool pIsDeviceDiscovered = false;

		private static RegistryKey pDeviceSettingsKey = null;

		#endregion

		#region Properties

		public static int MillisecondsTimeoutPerAttempt {
			get { return pMillisecondsTimeoutPerAttempt; }
			set {
				if (pMillisecondsTimeoutPerAttempt.Equals(value))
					return;
				pMillisecondsTimeoutPerAttempt = value;
			}
		}

		public static int MillisecondsTimeout {
			get { return pMillisecondsTimeout; }
			set {
				if (pMillisecondsTimeout.Equals(value))
					return;
				pMillisecondsTimeout = value;
			}
		}

		public static bool IsDeviceDiscovered {
			get { return pIsDeviceDiscovered; }
		}

		public static bool IsDetectionInProgress {
			get { return pIsDetectionInProgress; }
		}

		/// <summary>
		/// Set by Cancel or DeviceDetectionThread.Stop, cleared only by Detect(int) when a new run
		/// starts.
		/// </summary>
		internal static bool IsCancelInProgress = false;

		/// <summary>
		/// Opened writable on first use and cached; created if the subkey does not exist yet.
		/// </summary>
		internal static RegistryKey DeviceSettingsKey {
			get {
				if (pDeviceSettingsKey == null) {
					pDeviceSettingsKey = Registry.LocalMachine.OpenSubKey("Software\\FenbeRex Software\\GPS.NET\\Detected Devices", true);
					if (pDeviceSettingsKey == null)
						pDeviceSettingsKey = Registry.LocalMachine.CreateSubKey("Software\\FenbeRex Software\\GPS.NET\\Detected Devices");
				}

				return pDeviceSettingsKey;
			}
		}

		#endregion

		#region Events

		public static event DeviceSettingsEventHandler DeviceDetectionAttempted;
		public static event DeviceSettingsEventHandler DeviceDetectionAttemptFailed;
		public static event System.EventHandler DeviceDetectionCancelled;
        public static event ErrorEventHandler ErrorOccurred;

		public static event System.EventHandler DeviceDetectionStarted;
		public static event DeviceSettingsEventHandler DeviceDetected;
		public static event System.EventHandler DeviceDetectionCompleted;

		#endregion

		#region Properties

		public static ArrayList Items {
			get { return pItems; }
		}

		public static DeviceDetectionMode DetectionMode {
			get { return pDetectionMode; }
			set { pDetectionMode = value; }
		}

		public static DeviceDetectionTechnique DetectionTechnique {
			get { return pDetectionTechnique; }
			set { pDetectionTechnique = value; }
		}

		public static DetectionPerformanceMode PerformanceMode {
			get { return pPerformanceMode; }
			set { pPerformanceMode = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Items is replaced, not cleared, so a list a caller got earlier keeps its contents.
		/// </summary>
		public static void Cancel() {
			IsCancelInProgress = true;
			pItems = new ArrayList();
		}

		/// <summary>Block until the detection is completed.</summary>
		/// <param name="millisecondsTimeout">The maximum time to wait in milliseconds.</param>
		private static bool WaitForDetectionCompletion(int millisecondsTimeout) {
			// Polls every 10 ms; returns early in first-device-only mode once a device is found,
			// and reports whether one was.
			DateTime dateTimeout = DateTime.Now.AddMilliseconds(millisecondsTimeout);
			while (IsDetectionInProgress && dateTimeout.Subtract(DateTime.Now).TotalMilliseconds > 0 && (PerformanceMode == DetectionPerformanceMode.DiscoverAllDevices || (PerformanceMode == DetectionPerformanceMode.DiscoverFirstDeviceOnly && !IsDeviceDiscovered)))
				System.Threading.Thread.Sleep(10);

			return IsDeviceDiscovered;
		}

		public static ArrayList Detect() {
			try {
				return Detect(pMillisecondsTimeoutPerAttempt);
			}
			catch (UnauthorizedAccessException unaeEx) {
				throw unaeEx;
			}
			catch (GpsException gpsEx) {
				throw gpsEx;
			}
			catch (Exception ex) {
				throw ex;
			}
		}

		public static ArrayList Detect(int millisecondsTimeoutPerAtempt) {
			try {
				// A call during a run waits up to 5000 ms and returns the list as it is then,
				// which may be partial.
				if (IsDetectionInProgress)
					WaitForDetectionCompletion(5000);
				else {
					pMillisecondsTimeoutPerAttempt = millisecondsTimeoutPerAtempt;
					IsCancelInProgress = false;

					Refresh();
				}
				return pItems;
			}
			catch (InvalidOperationException) {
				return null;
			}
			catch (Exception ex) {
				throw ex;
			}
		}

		private static void Refresh() {
			// Session and saved-device modes skip probing when Items already holds results.
			if ((DetectionMode == DeviceDetectionMode.DetectOncePerSession || DetectionMode == DeviceDetectionMode.UsePreviouslyDetectedDevices) && pItems.Count > 0)
				return;
			if (DetectionMode == DeviceDetectionMode.NeverDetect)
				return;

			Receiver.CheckLicense();

			pItems = new ArrayList();
			pIsDeviceDiscovered = false;
			
			try {
				OnDeviceDetectionStarted();
			}
			catch (GpsException gpsEx) {
				// Only GpsExceptions from DeviceDetectionStarted handlers are caught; they are
				// wrapped and sent to ErrorOccurred so detection continues.
				if (ErrorOccurred != null) {
					ErrorOccurred(null, new ErrorEventArgs(new GpsException("An exception was raised within the event handler.  Please wrap event code within a try..catch block.", gpsEx)));
				}
			}

			// Each saved value is parsed and added, raising DeviceDetected per entry.
			if (DetectionMode == DeviceDetectionMode.UsePreviouslyDetectedDevices) {
				try {
					string[] ports = DeviceSettingsKey.GetValueNames();
					if (ports.Length > 0) {
						foreach (string port in ports) {
							DeviceSettings settings = DeviceSettings.Parse(DeviceSettingsKey.GetValue(port).ToString());
							AddItem(settings);
						}
					}
				}
				catch (Exception ex) {
					throw ex;
				}
			}

			// If saved devices were loaded, the run ends here without raising Completed or setting
			// IsDetectionInProgress.
			if (IsDeviceDiscovered)
				return;

			try {
				// Saved results are wiped before probing; each probe that finds a device writes
				// its entry back.
				foreach (string keyName in DeviceSettingsKey.GetValueNames()) {
					DeviceSettingsKey.DeleteValue(keyName);
				}

				pIsDetectionInProgress = true;

				DetectionThreadList = new ArrayList();

				ArrayList ports = new ArrayList();
				// COM1 is probed first, then ports named by active driver entries, then the rest
				// of COM1 to COM10; for example a Bluetooth driver on COM8 gives COM1, COM8, COM2
				// to COM7, COM9, COM10.
				ports.Add(ComPort.COM1);

				int result = GetRegistryDevice(@"\PCMCIA\Serial");
				if (result != -1)
					ports.Add((ComPort)result);

				result = GetRegistryDevice(@"\BuiltIn\Serial8");
				if (result != -1)
					ports.Add((ComPort)result);

				result = GetRegistryDevice(@"\BuiltIn\SerialUSB");
				if (result != -1)
					ports.Add((ComPort)result);

				result = GetRegistryDevice(@"\BuiltIn\BlueTooth");
				if (result != -1)
					ports.Add((ComPort)result);

				result = GetRegistryDevice(@"\BuiltIn\Serial5");
				if (result != -1)
					ports.Add((ComPort)result);

				result = GetRegistryDevice(@"\BuiltIn\IrDA");
				if (result != -1)
					ports.Add((ComPort)result);

				result = GetRegistryDevice(@"\BuiltIn\CIRUart");
				if (result != -1)
					ports.Add((ComPort)result);

				for (int i = 1;i <= 10;i++)
					if (ports.IndexOf((ComPort)i) == -1)
						ports.Add((ComPort)i);

				// Probes run one after another on this thread, each blocking for up to the
				// per-attempt timeout.
				foreach (ComPort port in ports) {
					DeviceDetectionThread ddt = new DeviceDetectionThread(port, MillisecondsTimeoutPerAttempt);
					DetectionThreadList.Add(ddt);
					ddt.Start();
				}

				// Each probe has already finished, so this loop pumps messages once per probe
				// before moving on.
				foreach (DeviceDetectionThread ddt in DetectionThreadList) {
					do {
						Application.DoEvents();
						System.Threading.Thread.Sleep(50);
					} while (ddt.IsAlive);
				}
				
				pIsDetectionInProgress = false;
				if (IsCancelInProgress)
					OnDeviceDetectionCancelled();
				else
					OnDeviceDetectionCompleted();
				DetectionThreadList.Clear();
			}
			catch (Exception ex) {
				// Clears the in-progress flag so a later Detect starts a new run instead of
				// waiting.
				pIsDetectionInProgress = false;
				throw ex;
			}
		}

		/// <summary>
		/// Scans each subkey of Drivers\Active for a Key value containing deviceKey and reads its
		/// Name, such as "COM8:" giving 8; the last match wins and -1 means none.
		/// </summary>
		private static int GetRegistryDevice(string deviceKey) {
			int result = -1;
			RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Drivers\Active");
			if (rk != null) {
				string[] names = rk.GetSubKeyNames();
				foreach (string subKeyName in names) {
					RegistryKey sub = rk.OpenSubKey(subKeyName);
					string key = (string)sub.GetValue("Key");
					if (key.IndexOf(deviceKey) != (-1)) {
						string val = (string)sub.GetValue("Name");
						result = Convert.ToInt32(val.Replace("COM", "").Replace(":", ""));
					}
					sub.Close();
				}
				rk.Close();
			}
			return result;
		}

		#endregion

		#region Internal Methods

		internal static void OnDeviceDetectionStarted() {
			if (DeviceDetectionStarted != null)
				DeviceDetectionStarted(null, EventArgs.Empty);
		}

		internal static void OnDeviceDetectionAttempted(DeviceSettings settings) {
			if (DeviceDetectionAttempted != null)
				DeviceDetectionAttempted(null, new DeviceSettingsEventArgs(settings));
		}

		internal static void OnDeviceDetectionAttemptFailed(DeviceSettings settings) {
			if (DeviceDetectionAttemptFailed != null)
				DeviceDetectionAttemptFailed(null, new DeviceSettingsEventArgs(settings));
		}

		internal static void OnDeviceDetected(DeviceSettings settings) {
			if (DeviceDetected != null)
				DeviceDetected(null, new DeviceSettingsEventArgs(settings));
		}

		internal static void OnErrorOccurred(GpsException ex) {
			if (ErrorOccurred != null)
				ErrorOccurred(null, new ErrorEventArgs(ex));
		}

		internal static void OnDeviceDetectionCompleted() {
			if (DeviceDetectionCompleted != null)
				DeviceDetectionCompleted(null, EventArgs.Empty);
		}

		internal static void OnDeviceDetectionCancelled() {
			if (DeviceDetectionCancelled != null)
				DeviceDetectionCancelled(null, EventArgs.Empty);
		}

		/// <summary>
		/// DeviceDetected is raised before the item is added; setting the flag stops the remaining
		/// waits and probes in first-device-only mode.
		/// </summary>
		internal static void AddItem(DeviceSettings settings) {
			OnDeviceDetected(settings);
			Items.Add(settings);
			pIsDeviceDiscovered = true;
		}

		#endregion

	}
}
