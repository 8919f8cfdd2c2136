/*
 * Starts GpsDevice.exe as a child process whose first line of standard output is the path of its
 * pseudo-terminal. That path goes into the FENBEREX_GPS_COM3 variable, so a Receiver opened on
 * COM3 reads from the device. Receiver.Start may show the trial dialog, and AnswerTrial arms a
 * Windows Forms timer that clicks the named menu item once the dialog is open. WaitFor polls each
 * condition with a 15-second deadline. The tests in the region below open their own
 * pseudo-terminal as COM4 and write exact NMEA sentences to it. Dispose releases the receiver,
 * then the device process, then that line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FenbeRex.Gps;
using Microsoft.Win32;
using Xunit;

namespace Tests.Gps
{
	/// <summary>
	/// A Receiver against the stand-in GPS device (stubs/GpsDevice) mapped to COM3; the trial dialog is
	/// answered as a user would, by clicking its menu.  Tests touching the registry restore it.
	/// </summary>
	[Collection("Receiver")]
	public class ReceiverTests : IDisposable
	{
		const string LicenseKey = @"Software\FenbeRex Software\GPS.NET";
		const string DetectedKey = LicenseKey + @"\Detected Devices";
		internal Process mDevice;
		Receiver mReceiver;
		/// <summary>
		/// -1 means no line of this test's own is open; the tests that close the line themselves
		/// reset it so Dispose does not close it again.
		/// </summary>
		int mLine = -1;

		public void Dispose()
		{
			if (mReceiver != null)
				mReceiver.Dispose();
			if (mDevice != null && !mDevice.HasExited)
				mDevice.Kill();
			if (mLine != -1)
				close(mLine);
		}

		// Starts the stand-in device with these options and maps COM3 to its pseudo-terminal.
		internal void StartDevice(string options)
		{
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GpsDevice.exe");
			ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + options);
			// Redirecting the output requires UseShellExecute to be false.
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			mDevice = Process.Start(info);
			// Standard error is drained asynchronously with an empty handler, so a full pipe
			// cannot block the child process.
			mDevice.ErrorDataReceived += (s, e) => { };
			mDevice.BeginErrorReadLine();
			// ReadLine blocks until the device prints its terminal path, so the port exists before
			// a receiver opens it.
			Environment.SetEnvironmentVariable("FENBEREX_GPS_COM3", mDevice.StandardOutput.ReadLine());
		}

		// A receiver started on the port, the trial dialog continued if it shows.
		internal Receiver StartReceiver(string port)
		{
			mReceiver = new Receiver();
			// The settings read as COM port, 4800 baud, 8 data bits, no parity and 1 stop bit.
			mReceiver.Device.Settings = DeviceSettings.Parse(port + ",4800,8,N,1");
			// The timer is armed before Start and disposed after it, so it only answers a dialog
			// that Start shows.
			using (AnswerTrial("Continue"))
				mReceiver.Start();
			return mReceiver;
		}

		// Clicks the named menu of the trial dialog once it is open, as a user would.
		static IDisposable AnswerTrial(string menu)
		{
			// A Windows Forms timer ticks only while a message loop runs, as it does while a
			// dialog is shown, and each tick returns until the dialog with that title is open.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += (s, e) =>
			{
				Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "GPS.NET Free Trial");
				if (form == null)
					return;
				timer.Stop();
				// First throws if the dialog has no menu item with that text.
				form.Menu.MenuItems.Cast<MenuItem>().First(item => item.Text == menu).PerformClick();
			};
			timer.Start();
			return timer;
		}

		internal static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(15);
			// Polls every 100 ms until the deadline; the final assert checks the condition once
			// more, so a timeout fails the test.
			while (!condition() && DateTime.Now < end)
				Thread.Sleep(100);
			Assert.True(condition());
		}

		// Runs the action with the trial started the given number of days ago and the dialog armed again; restores the key.
		static void WithTrialStarted(int daysAgo, Action action)
		{
			// The current value is read before anything changes, so the finally block can put it
			// back, or delete it if it was absent.
			object saved = Registry.LocalMachine.CreateSubKey(LicenseKey).GetValue("Trial Started");
			// Clearing the static acceptance flag makes the next Start show the trial dialog
			// again.
			typeof(Receiver).GetField("pIsTrialAccepted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
			try
			{
				// A negative daysAgo deletes the value, as on first use; 31, for example, stores
				// the date 31 days before today as yyyy-MM-dd.
				SetTrialStarted(daysAgo < 0 ? null : DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
				action();
			}
			finally
			{
				SetTrialStarted(saved);
			}
		}

		static void SetTrialStarted(object value)
		{
			RegistryKey key = Registry.LocalMachine.CreateSubKey(LicenseKey);
			if (value == null)
				key.DeleteValue("Trial Started", false);
			else
				key.SetValue("Trial Started", value);
			key.Close();
		}

		[Fact]
		public void ReportsLivePositionSpeedBearingAltitudeUtmFixAndDilutionOfPrecision()
		{
			StartDevice("--lat 52.5 --lon 13.4 --speed 20 --course 90 --alt 120");
			Receiver receiver = StartReceiver("COM3");
			List<Position> positions = new List<Position>();
			Speed speed = new Speed();
			Azimuth bearing = null;
			Distance altitude = new Distance();
			UtmPosition utm = null;
			FixQuality quality = FixQuality.NoFix;
			double hdop = 0;
			receiver.PositionReceived += (s, e) => { lock (positions) positions.Add(e.Position); };
			receiver.SpeedChanged += (s, e) => speed = e.Speed;
			receiver.BearingChanged += (s, e) => bearing = e.Azimuth;
			receiver.AltitudeChanged += (s, e) => altitude = e.Distance;
			receiver.UtmPositionReceived += (s, e) => utm = e.UtmPosition;
			receiver.FixQualityChanged += (s, e) => quality = e.FixQuality;
			receiver.HorizontalDilutionOfPrecisionChanged += (s, e) => hdop = e.DilutionOfPrecision.Value;

			WaitFor(() => positions.Count >= 6 && utm != null && hdop > 0 && bearing != null);

			Position first = positions[0], last = positions[positions.Count - 1];
			Assert.Equal(52.5, first.Latitude.DecimalDegrees, 2);
			Assert.Equal(13.4, first.Longitude.DecimalDegrees, 2);
			Assert.True(last.Longitude.DecimalDegrees > first.Longitude.DecimalDegrees, "the course is east");
			// 20 knots ≈ 10.29 m/s.
			Assert.Equal(20 * 1852 / 3600.0, speed.ToMetersPerSecond().Value, 1);
			Assert.Equal(90, bearing.DecimalDegrees, 0);
			Assert.Equal(120, altitude.ToMeters().Value, 0);
			// 13.4°E lies in zone floor(193.4 / 6) + 1 = 33, and 52.5°N in band U, which runs from
			// 48° to 56°.
			Assert.Equal("33U", utm.Zone);
			// The static current position, converted, must agree with the static current UTM
			// position to 3 decimals.
			Assert.Equal(Receiver.CurrentPosition.ToUtmPosition().Easting.Value, Receiver.CurrentUtmPosition.Easting.Value, 3);
			Assert.Equal(FixQuality.GpsFix, quality);
		}

		[Fact]
		public void ReportsTheSatellitesInViewWithTheirSignal()
		{
			StartDevice("");
			Receiver receiver = StartReceiver("COM3");
			int signalChanges = 0;
			receiver.SatelliteSignalToNoiseRatioChanged += (s, e) => signalChanges++;

			WaitFor(() => receiver.Satellites.TrackedCount > 3 && receiver.Satellites.FixedCount > 3);
			Assert.True(signalChanges > 0);
			Assert.Contains(receiver.Satellites.Cast<Satellite>(), satellite => satellite.PseudoRandomCode > 0 && satellite.SignalToNoiseRatio.Value > 0 && satellite.IsFixObtained);
		}

		[Fact]
		public void ReportsTheDifferentialGpsStatus()
		{
			StartDevice("--dgps 120");
			Receiver receiver = StartReceiver("COM3");

			WaitFor(() => receiver.DifferentialGps.IsActive && receiver.DifferentialGps.StationId == 120);
		}

		[Fact]
		public void ReportsRouteDataFromRmb()
		{
			// The destination lies 0.005° east, about 0.005 × 111,320 × cos 52.5° ≈ 340 m; at 60
			// knots, about 31 m/s, it is reached in roughly 11 seconds, within the wait.
			StartDevice("--lat 52.5 --lon 13.4 --speed 60 --course 90 --dest 52.5,13.405,HOME");
			Receiver receiver = StartReceiver("COM3");
			Waypoint destination = null, arrived = null;
			CrossTrackError error = null;
			receiver.DestinationWaypointChanged += (s, e) => destination = e.Waypoint;
			receiver.CrossTrackErrorChanged += (s, e) => error = e.CrossTrackError;
			receiver.DestinationWaypointArrivalAlarm += (s, e) => arrived = e.Waypoint;

			WaitFor(() => destination != null && error != null);
			Assert.Equal("HOME", destination.Name);
			Assert.Equal(13.405, destination.Longitude.DecimalDegrees, 3);
			// The device heads straight at the destination, so the cross-track error stays under
			// 20 m.
			Assert.True(error.Distance.ToMeters().Value < 20);
			WaitFor(() => arrived != null);
			Assert.Equal("HOME", arrived.Name);
		}

		[Fact]
		public void DetectionFindsTheDevicePortAndRemembersIt()
		{
			StartDevice("");
			RegistryKey key = Registry.LocalMachine.CreateSubKey(DetectedKey);
			// The detected-devices values are copied before the test and rewritten in the finally
			// block.
			Dictionary<string, object> saved = key.GetValueNames().ToDictionary(name => name, name => key.GetValue(name));
			try
			{
				// a driver the scan can't read a port from fails that detection, but not the next one
				Registry.LocalMachine.CreateSubKey(@"Drivers\Active\GpsTest").SetValue("Key", @"Drivers\BuiltIn\BlueTooth");
				Registry.LocalMachine.CreateSubKey(@"Drivers\Active\GpsTest").SetValue("Name", "BTD0:");
				using (AnswerTrial("Continue"))
					Assert.ThrowsAny<Exception>(() => DeviceSettingsDetector.Detect());
				// With the unreadable driver removed, the second detection must succeed.
				Registry.LocalMachine.DeleteSubKeyTree("Drivers");

				using (AnswerTrial("Continue"))
					DeviceSettingsDetector.Detect();

				DeviceSettings found = DeviceSettingsDetector.Items.Cast<DeviceSettings>().Single();
				Assert.Equal(ComPort.COM3, found.ComPort);
				Assert.Equal(BaudRate.Baud4800, found.BaudRate);
				// Detection remembers the port under its name, with the full settings string as
				// the value.
				Assert.Equal("COM3,4800,8,N,1", Registry.LocalMachine.OpenSubKey(DetectedKey).GetValue("COM3"));
			}
			finally
			{
				// Passing false means a missing Drivers key throws nothing.
				Registry.LocalMachine.DeleteSubKeyTree("Drivers", false);
				key = Registry.LocalMachine.CreateSubKey(DetectedKey);
				foreach (string name in key.GetValueNames())
					key.DeleteValue(name);
				foreach (KeyValuePair<string, object> value in saved)
					key.SetValue(value.Key, value.Value);
			}
		}

		[Fact]
		public void AReceiverStoppedRightAfterItStartsEndsItsReaderQuietly()
		{
			StartDevice("");
			Exception crash = null;
			// An exception left unhandled on any thread is reported through this handler, which
			// catches a failure in a reader thread that a plain assert would miss.
			UnhandledExceptionEventHandler handler = (s, e) => crash = (Exception)e.ExceptionObject;
			AppDomain.CurrentDomain.UnhandledException += handler;
			try
			{
				// Twenty quick start-and-dispose cycles, then half a second for any reader that is
				// still ending to fail.
				for (int i = 0; i < 20; i++)
					StartReceiver("COM3").Dispose();
				Thread.Sleep(500);
			}
			finally
			{
				AppDomain.CurrentDomain.UnhandledException -= handler;
			}
			Assert.Null(crash);
		}

		[Fact]
		public void TheTrialDialogOnFirstUseGoesOnWithContinueAndRefusesWithCancel()
		{
			StartDevice("");
			// -1 deletes the trial start date, as on first use.
			WithTrialStarted(-1, () =>
			{
				mReceiver = new Receiver();
				mReceiver.Device.Settings = DeviceSettings.Parse("COM3");
				using (AnswerTrial("Cancel"))
					Assert.Throws<GpsException>(() => mReceiver.Start());
				Assert.False(mReceiver.Enabled);
				Assert.Equal(0, Receiver.TrialDaysElapsed);
				Assert.Equal(30, Receiver.TrialDaysRemaining);

				using (AnswerTrial("Continue"))
					mReceiver.Start();
				Assert.True(mReceiver.Enabled);
				WaitFor(() => !mReceiver.IsWaitingForData);
			});
		}

		[Fact]
		public void AnExpiredTrialIsRefusedEvenWithContinue()
		{
			StartDevice("");
			// 31 days lies past the 30 days of the trial, so Start throws a message containing
			// "expired" even when the dialog is answered with Continue.
			WithTrialStarted(31, () =>
			{
				mReceiver = new Receiver();
				mReceiver.Device.Settings = DeviceSettings.Parse("COM3");
				using (AnswerTrial("Continue"))
					Assert.Contains("expired", Assert.Throws<GpsException>(() => mReceiver.Start()).Message);
				Assert.False(mReceiver.Enabled);
			});
		}

		#region A line of the test's own (a pseudo-terminal on COM4) to send exact bytes through

		[DllImport("libc")] static extern int posix_openpt(int flags);
		[DllImport("libc")] static extern int grantpt(int fd);
		[DllImport("libc")] static extern int unlockpt(int fd);
		[DllImport("libc")] static extern IntPtr ptsname(int fd);
		[DllImport("libc")] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
		[DllImport("libc")] static extern int close(int fd);

		Receiver StartReceiverOnOwnLine()
		{
			// Opens the master side of a new pseudo-terminal; grantpt and unlockpt must come
			// before ptsname yields a usable slave path.
			mLine = posix_openpt(2 | 0x100);
			grantpt(mLine);
			unlockpt(mLine);
			// The slave path becomes COM4, so what Send writes to the master is what the receiver
			// reads.
			Environment.SetEnvironmentVariable("FENBEREX_GPS_COM4", Marshal.PtrToStringAnsi(ptsname(mLine)));
			return StartReceiver("COM4");
		}

		void Send(string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			// The count of bytes written is not checked.
			write(mLine, bytes, (IntPtr)bytes.Length);
		}

		static string Sentence(string body)
		{
			// The checksum is the XOR of every character between "$" and "*", written as two hex
			// digits: for "AB", 0x41 ^ 0x42 = 0x03 gives "*03".
			return "$" + body + "*" + body.Aggregate(0, (sum, c) => sum ^ c).ToString("X2") + "\r\n";
		}

		#endregion

		[Fact]
		public void ASentenceWithAWrongChecksumIsRejected()
		{
			Receiver receiver = StartReceiverOnOwnLine();
			List<Position> positions = new List<Position>();
			int errors = 0;
			receiver.PositionReceived += (s, e) => positions.Add(e.Position);
			receiver.ParsingErrorOccurred += (s, e) => errors++;

			// The checksum is computed over the body before the latitude digits are replaced, so
			// it no longer matches; the second sentence is valid.
			Send(Sentence("GPGLL,1000.000,N,02000.000,E,120000").Replace("1000.000", "1100.000"));
			Send(Sentence("GPGLL,3000.000,N,04000.000,E,120001"));

			WaitFor(() => positions.Count == 1);
			// 3000.000 is 30°00.000', so the one accepted position is the second sentence's, and
			// the first counts as one parsing error.
			Assert.Equal(30, positions[0].Latitude.DecimalDegrees, 6);
			Assert.Equal(1, errors);
		}

		[Fact]
		public void ASentenceSplitAcrossReadsIsKeptUntilItIsWhole()
		{
			Receiver receiver = StartReceiverOnOwnLine();
			List<Position> positions = new List<Position>();
			receiver.PositionReceived += (s, e) => positions.Add(e.Position);
			string sentence = Sentence("GPGLL,3000.000,N,04000.000,E,120001");

			// Two stray characters and only the first 20 characters of the sentence; after half a
			// second nothing must have been reported.
			Send("xx" + sentence.Substring(0, 20));
			Thread.Sleep(500);
			Assert.Empty(positions);
			Send(sentence.Substring(20));

			WaitFor(() => positions.Count == 1);
			// The rest completes the sentence, whose longitude 04000.000 is 40°.
			Assert.Equal(40, positions[0].Longitude.DecimalDegrees, 6);
		}

		[Fact]
		public void AHeadingTakesAnEasterlyVariationAsPlusAndAWesterlyAsMinus()
		{
			Receiver receiver = StartReceiverOnOwnLine();
			List<double> bearings = new List<double>();
			receiver.BearingChanged += (s, e) => bearings.Add(e.Azimuth.DecimalDegrees);

			Send(Sentence("HCHDG,100.0,,,10.0,E"));
			Send(Sentence("HCHDG,100.0,,,10.0,W"));

			WaitFor(() => bearings.Count == 2);
			// A heading of 100 with 10° east variation gives 110, and with 10° west gives 90.
			Assert.Equal(new[] { 110.0, 90.0 }, bearings);
		}

		[Fact]
		public void TheFractionOfTheSecondIsReadAsTenthsAndHundredths()
		{
			Receiver receiver = StartReceiverOnOwnLine();
			List<int> milliseconds = new List<int>();
			receiver.UtcDateTimeChanged += (s, e) => milliseconds.Add(e.DateTime.Millisecond);

			Send(Sentence("GPGLL,3000.000,N,04000.000,E,120001.5"));
			Send(Sentence("GPGLL,3000.000,N,04000.000,E,120002.25"));

			WaitFor(() => milliseconds.Count == 2);
			// The fraction after the seconds, .5 and .25, becomes 500 and 250 milliseconds.
			Assert.Equal(new[] { 500, 250 }, milliseconds);
		}

		[Fact]
		public void AnUnpluggedDeviceDisconnectsThePort()
		{
			Receiver receiver = StartReceiverOnOwnLine();
			bool disconnected = false;
			receiver.Disconnected += (s, e) => disconnected = true;

			// Closing the master side ends the line as an unplugged device would, and mLine is
			// reset so Dispose does not close it again.
			close(mLine);
			mLine = -1;

			WaitFor(() => disconnected);
			Assert.False(receiver.Enabled);
		}
	}
}
