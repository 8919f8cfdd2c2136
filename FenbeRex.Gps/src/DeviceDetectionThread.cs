/*
 * Probes one serial port at 4800 baud to see whether a GPS receiver answers, and reports the
 * outcome through DeviceSettingsDetector's static events, flags and item list. Start calls
 * GetDeviceType, which resets the shared Receiver, points it at the port and starts it. It then
 * polls until data arrives, the per-attempt timeout passes, another probe finds a device, or
 * cancellation is requested. A port that delivers data becomes a detected item and is saved to the
 * registry. Each step reads the static IsCancelInProgress flag, so one cancel ends probing in
 * every instance.
 */
using System;
using FenbeRex.Gps;

namespace FenbeRex.Gps {
	internal class TimerState {
		public System.Threading.Timer Timer;

		public TimerState() {
		}

		public TimerState(System.Threading.Timer timer) {
			Timer = timer;
		}
	}

	/// <summary>
	/// Start runs on the caller's thread and blocks until its one probe ends; IsAlive is true only
	/// during that call.
	/// </summary>
	internal class DeviceDetectionThread {

		#region Local Variables

		private ComPort pComPort;
		private int pMillisecondsTimeoutPerAttempt;

		private bool pIsAlive = false;

		private Receiver Gps = new Receiver();

		#endregion

		#region Construction / Destruction

		public DeviceDetectionThread(ComPort comPort, int millisecondsTimeout) {
			pComPort = comPort;
			pMillisecondsTimeoutPerAttempt = millisecondsTimeout;
		}

		~DeviceDetectionThread() {
			if (Gps != null)
				Gps.Dispose();
		}

		public void Stop() {
			// Setting the static flag cancels every instance and the detector, not just this one;
			// each wait loop sees it on its next pass.
			DeviceSettingsDetector.IsCancelInProgress = true;

			Gps.Stop();
			Gps.Dispose();
		}

		#endregion

		#region Properties

		public bool IsAlive {
			get { return pIsAlive; }
		}

		public ComPort ComPort {
			get { return pComPort; }
		}

		public int MillisecondsTimeoutPerAttempt {
			get { return pMillisecondsTimeoutPerAttempt; }
		}

		#endregion

		#region Methods

		public void Start() {
			try {
				if (DeviceSettingsDetector.IsCancelInProgress)
					return;
				
				pIsAlive = true;
				// Only 4800 baud is tried; a SerialDevice result (port opened, no data) falls
				// through, and every path ends in the finally block.
				switch (GetDeviceType(ComPort, BaudRate.Baud4800)) {
					case SerialDeviceType.GpsDevice:
						return;
					case SerialDeviceType.NotDetected:
						return;
				}

			}
			catch (GpsException gpsException) {
				// A port that cannot be opened is treated as no device and not reported; other
				// GpsExceptions, including those GetDeviceType rethrows, go to ErrorOccurred.
				if (gpsException.Message == "The serial port could not be opened.")
					return;
				DeviceSettingsDetector.OnErrorOccurred(gpsException);
			}
			catch (Exception ex) {
				DeviceSettingsDetector.OnErrorOccurred(new GpsException("Serial port connection failed due to an unusual error.  See InnerException property.", ex));
			}
			finally {
				// Runs on every path, including early returns, so IsAlive is already false when
				// Start returns to the detector's wait loop.
				Gps.Dispose();
				pIsAlive = false;
			}
		}

		private SerialDeviceType GetDeviceType(ComPort port, BaudRate baudRate) {
			if (DeviceSettingsDetector.IsCancelInProgress)
				return SerialDeviceType.NotDetected;

			// In first-device-only mode, once any probe has added an item, later ports are never
			// opened.
			if (DeviceSettingsDetector.PerformanceMode == DetectionPerformanceMode.DiscoverFirstDeviceOnly && DeviceSettingsDetector.IsDeviceDiscovered)
				return SerialDeviceType.NotDetected;

			try {
				Gps.Reset();
				Gps.Device.Settings.ComPort = port;
				Gps.Device.Settings.BaudRate = baudRate;
				DeviceSettingsDetector.OnDeviceDetectionAttempted(Gps.Device.Settings);
				
				if (DeviceSettingsDetector.IsCancelInProgress) {
					DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
					return SerialDeviceType.NotDetected;
				}

				Gps.Start();
				if (DeviceSettingsDetector.IsCancelInProgress) {
					Gps.Stop();
					DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
					return SerialDeviceType.NotDetected;
				}

				// The limit comes from the detector's static per-attempt timeout, not this
				// instance's field; at the default 6000 ms with 50 ms sleeps the loop polls about
				// 120 times, pumping messages each pass.
				DateTime dateTimeout = DateTime.Now.AddMilliseconds(DeviceSettingsDetector.MillisecondsTimeoutPerAttempt);
				while (!DeviceSettingsDetector.IsCancelInProgress && !DeviceSettingsDetector.IsDeviceDiscovered && Gps.IsWaitingForData && dateTimeout.Subtract(DateTime.Now).TotalMilliseconds > 0) {
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(50);
				}

				if (DeviceSettingsDetector.IsCancelInProgress) {
					Gps.Stop();
					DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
					return SerialDeviceType.NotDetected;
				}

				// The receiver no longer waiting means data arrived: the settings are added to
				// Items and stored with the port name as value name, as text that
				// DeviceSettings.Parse reads back.
				if (!Gps.IsWaitingForData) {
					DeviceSettingsDetector.AddItem(Gps.Device.Settings);
					DeviceSettingsDetector.DeviceSettingsKey.SetValue(port.ToString(), Gps.Device.Settings.ToString());

					Gps.Stop();
					return SerialDeviceType.GpsDevice;
				}
				else {
					//No GPS device here.  Check subsequent port
					Gps.Stop();
					// Also reached when the loop ended because another probe found a device first.
					DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
					return SerialDeviceType.SerialDevice;
				}

			}
			catch (GpsException gpsException) {
				// Branches match exact message text, so rewording these exceptions where they are
				// thrown changes which branch runs.
				if (gpsException.Message == "The serial port could not be opened.") {
					DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
					Gps.Stop();
					return SerialDeviceType.NotDetected;
				}
				if (gpsException.Message == "Access is denied.") {
					DeviceSettingsDetector.OnErrorOccurred(gpsException);
					DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
					Gps.Stop();
					return SerialDeviceType.NotDetected;
				}
				throw gpsException;
			}
			catch (NotSupportedException) {
				DeviceSettingsDetector.OnDeviceDetectionAttemptFailed(Gps.Device.Settings);
				return SerialDeviceType.NotDetected;
			}
		}

		/// <summary>
		/// Polls every 100 ms and returns true only if the receiver got data before timeout,
		/// cancellation or, in first-device-only mode, another discovery.
		/// </summary>
		private bool BeginWaitForData(int millisecondsTimeout) {
			DateTime dateTimeout = DateTime.Now.AddMilliseconds(millisecondsTimeout);
			while (!DeviceSettingsDetector.IsCancelInProgress && Gps.IsWaitingForData && dateTimeout.Subtract(DateTime.Now).TotalMilliseconds > 0 && (DeviceSettingsDetector.PerformanceMode == DetectionPerformanceMode.DiscoverAllDevices || (DeviceSettingsDetector.PerformanceMode == DetectionPerformanceMode.DiscoverFirstDeviceOnly && !DeviceSettingsDetector.IsDeviceDiscovered))) {
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(100);
			}

			return !Gps.IsWaitingForData;
		}

		/// <summary>
		/// Runs BeginWaitForData through the delegate while this thread pumps messages; EndInvoke
		/// then blocks until that loop ends and returns its result.
		/// </summary>
		private bool WaitForData(int millisecondsTimeout) {
			try {
				WaitDelegate method = new WaitDelegate(BeginWaitForData);
				IAsyncResult result = method.BeginInvoke(millisecondsTimeout, null, null);
				while (!result.IsCompleted && !DeviceSettingsDetector.IsCancelInProgress && (DeviceSettingsDetector.PerformanceMode == DetectionPerformanceMode.DiscoverAllDevices || (DeviceSettingsDetector.PerformanceMode == DetectionPerformanceMode.DiscoverFirstDeviceOnly && !DeviceSettingsDetector.IsDeviceDiscovered))) {
					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(100);
				}
				return method.EndInvoke(result);
			}
			catch (Exception ex) {
				throw ex;
			}
		}

		#endregion

		#region Nested Types

		internal delegate bool WaitDelegate(int millisecondsTimeout);

		#endregion

	}

}
