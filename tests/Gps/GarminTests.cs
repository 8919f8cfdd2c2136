/*
 * Runs a Receiver against the GpsDevice.exe process in its binary and text modes, through a
 * ReceiverTests instance held as a harness that starts the process, maps the port and polls with a
 * deadline. Waypoints reach the device through a temporary file of "ident,lat,lon,comment" lines,
 * and a download is awaited through the WaypointDownloadEnds event. ReadBack bypasses the serial
 * line. It sets the device's waypoint format, builds the packet a Waypoint would send and feeds
 * that packet to the receiver's binary interpreter by reflection, so each record format is checked
 * in both directions. The "Receiver" collection keeps these tests from running in parallel with
 * ReceiverTests, since both use COM3 and shared registry and environment state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FenbeRex.Gps;
using Xunit;

namespace Tests.Gps
{
	/// <summary>
	/// A Receiver against the stand-in device in its Garmin binary and Garmin text modes, started with the
	/// helpers of <see cref="ReceiverTests" /> (the device on COM3, the trial dialog continued as a user would).
	/// </summary>
	[Collection("Receiver")]
	public class GarminTests : IDisposable
	{
		/// <summary>
		/// Disposing the harness disposes its receiver, kills the device process and closes its own
		/// line if one is open.
		/// </summary>
		ReceiverTests mHarness = new ReceiverTests();
		/// <summary>
		/// Set only by StartGarmin, so it stays null in tests that start the device directly and
		/// Dispose then deletes nothing.
		/// </summary>
		string mWaypointFile;

		public void Dispose()
		{
			mHarness.Dispose();
			if (mWaypointFile != null)
				File.Delete(mWaypointFile);
		}

		// A Garmin binary device holding these waypoints ("ident,lat,lon,comment" lines), identified by the receiver.
		Receiver StartGarmin(string options, params string[] waypoints)
		{
			// GetTempFileName creates an empty file, which the next line fills; the path is quoted
			// in the options because it may contain spaces.
			mWaypointFile = Path.GetTempFileName();
			File.WriteAllLines(mWaypointFile, waypoints);
			mHarness.StartDevice("--garmin-binary --waypoints \"" + mWaypointFile + "\" " + options);
			Receiver receiver = mHarness.StartReceiver("COM3");
			// Waiting for identification lets tests read the device's name and capabilities at
			// once; WaitFor fails the test after 15 seconds.
			ReceiverTests.WaitFor(() => receiver.Device.IsIdentified);
			return receiver;
		}

		// Downloads the device's waypoints into receiver.Waypoints.
		static void Download(Receiver receiver)
		{
			bool ended = false;
			// The handler is removed after the wait, so a second Download in the same test does
			// not leave an earlier flag attached.
			EventHandler onEnd = (s, e) => ended = true;
			receiver.WaypointDownloadEnds += onEnd;
			receiver.Waypoints.Refresh(true);
			ReceiverTests.WaitFor(() => ended);
			receiver.WaypointDownloadEnds -= onEnd;
		}

		[Fact]
		public void IdentifiesTheDeviceAndItsCapabilities()
		{
			Receiver receiver = StartGarmin("");

			Assert.Equal("eTrex Vista", receiver.Device.Name);
			Assert.Equal(DeviceType.GarmineTrexVista, receiver.Device.Type);
			Assert.Equal("2.41", receiver.Device.SoftwareVersion);
			Assert.Equal(Manufacturer.Garmin, receiver.Device.Manufacturer);
			Assert.True(receiver.Device.SupportsWaypoints && receiver.Device.SupportsPositionVelocityTime && receiver.Device.SupportsPowerOff);
			// The device reports waypoints, position-velocity-time and power-off, but not routes,
			// tracks or an almanac.
			Assert.False(receiver.Device.SupportsRoutes || receiver.Device.SupportsTracks || receiver.Device.SupportsAlmanac);
			Assert.True(receiver.Device.SupportsWaypointColor && receiver.Device.SupportsWaypointAltitude, "D108 waypoints");
		}

		[Fact]
		public void DownloadsTheWaypointsOfTheDevice()
		{
			// MARK's record holds a stuffed DLE (in its latitude) and later a byte equal to ETX (in its longitude).
			Receiver receiver = StartGarmin("", "HOME,52.516300,13.377700,Brandenburg Gate", "DOCK,-33.856800,151.215300,Sydney", "MARK,48.005320,2.005070,Field");
			// Counts the downloads that begin and every waypoint event across both downloads.
			int begins = 0;
			List<Waypoint> downloaded = new List<Waypoint>();
			receiver.WaypointDownloadBegins += (s, e) => begins++;
			receiver.WaypointDownloaded += (s, e) => downloaded.Add(e.Waypoint);

			Download(receiver);
			// Two downloads raise 6 waypoint events, 3 each, yet Waypoints still holds the 3 names
			// once, so a download replaces the list instead of appending to it.
			Download(receiver);

			Assert.Equal(2, begins);
			Assert.Equal(6, downloaded.Count);
			Assert.Equal(new[] { "HOME", "DOCK", "MARK" }, receiver.Waypoints.Cast<Waypoint>().Select(w => w.Name));
			// A precision of 5 means the values agree to within 0.000005 degrees.
			Assert.Equal(2.00507, receiver.Waypoints[2].Longitude.DecimalDegrees, 5);
			Waypoint dock = receiver.Waypoints[1];
			Assert.Equal(-33.8568, dock.Latitude.DecimalDegrees, 5);
			Assert.Equal(151.2153, dock.Longitude.DecimalDegrees, 5);
			Assert.Equal("Sydney", dock.Description);
			// The seeded lines carry no altitude, so DOCK reads 0 m, and a downloaded waypoint
			// does not count as dirty.
			Assert.Equal(0, dock.Altitude.ToMeters().Value);
			Assert.False(dock.IsDirty);
		}

		[Fact]
		public void UploadsAWaypoint()
		{
			Receiver receiver = StartGarmin("", "HOME,52.516300,13.377700,Brandenburg Gate");
			Waypoint waypoint = new Waypoint(new Position(new Latitude(48.8584), new Longitude(2.2945)), "TOWER", "Eiffel");

			// Save sends the waypoint to the device; the download afterwards reads the device's
			// list back, which now holds HOME and the two uploads, 3 in all.
			waypoint.Save(receiver.Device);
			new Waypoint(new Position(new Latitude(50.64183), new Longitude(3.0573)), "LILLE", "a DLE and an ETX byte in its latitude").Save(receiver.Device);
			Download(receiver);

			Waypoint tower = receiver.Waypoints.Cast<Waypoint>().Single(w => w.Name == "TOWER");
			Assert.Equal(48.8584, tower.Latitude.DecimalDegrees, 5);
			Assert.Equal(2.2945, tower.Longitude.DecimalDegrees, 5);
			Assert.Equal("Eiffel", tower.Description);
			Assert.Equal(50.64183, receiver.Waypoints.Cast<Waypoint>().Single(w => w.Name == "LILLE").Latitude.DecimalDegrees, 5);
			Assert.Equal(3, receiver.Waypoints.Count);
		}

		// The record the waypoint is written as for a device of this waypoint format (a WaypointType name), read by the receiver as if the device sent it.
		static Waypoint ReadBack(Receiver receiver, string type, Waypoint written)
		{
			// Both SetWaypointType and GetGarminPacket are non-public instance methods, so they
			// are reached by reflection.
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
			// The format name, such as "Garmin108", is parsed into the library's WaypointType enum
			// and forced onto the device before the packet is built.
			typeof(Device).GetMethod("SetWaypointType", flags).Invoke(receiver.Device, new object[] { Enum.Parse(typeof(Device).Assembly.GetType("FenbeRex.Gps.WaypointType"), type) });
			// The waypoint is tied to the device before it is encoded.
			written.Device = receiver.Device;
			byte[] packet = (byte[])typeof(Waypoint).GetMethod("GetGarminPacket", flags).Invoke(written, new object[] { receiver.Device });
			object interpreter = typeof(Receiver).GetField("pGarminBinaryInterpreter", flags).GetValue(receiver);
			// The packet is parsed while holding the object in pBufferLock, so this parse is
			// serialized with any other code that locks the same object.
			lock (typeof(Receiver).GetField("pBufferLock", flags).GetValue(receiver))
				interpreter.GetType().GetInterface("IGpsDataInterpreter").GetMethod("Parse").Invoke(interpreter, new object[] { packet, false });
			// SingleOrDefault yields null when no waypoint has the name and throws when two do, so
			// every call here uses a distinct name.
			Waypoint read = receiver.Waypoints.Cast<Waypoint>().SingleOrDefault(w => w.Name == written.Name);
			Assert.True(read != null, type + ": " + written.Name + " not read back");
			// Every caller passes the same position, so this latitude check applies to each
			// format.
			Assert.Equal(48.8584, read.Latitude.DecimalDegrees, 5);
			return read;
		}

		[Fact]
		public void ReadsBackTheWaypointRecordsItWrites()
		{
			Receiver receiver = StartGarmin("");
			Position tower = new Position(new Latitude(48.8584), new Longitude(2.2945));

			Assert.Equal("Eiffel", ReadBack(receiver, "Garmin100", new Waypoint(tower, "TOWER1", "Eiffel")).Description);
			Assert.Equal(WaypointSymbol.House, ReadBack(receiver, "Garmin107", new Waypoint(tower, "TOWER2", "Eiffel", WaypointSymbol.House)).Symbol);
			// Only the name and position are checked for this format.
			ReadBack(receiver, "Garmin106", new Waypoint(tower, "TOWER3"));
			Waypoint map = ReadBack(receiver, "Garmin108", new Waypoint(tower, "TOWER4", "Eiffel", WaypointSymbol.Dot, WaypointColor.Red) { Class = WaypointClass.MapPoint });
			Assert.Equal(WaypointColor.Red, map.Color);
			Assert.Equal(WaypointClass.MapPoint, map.Class);
			Assert.Equal("Eiffel", map.Description);
			Waypoint shown = ReadBack(receiver, "Garmin109", new Waypoint(tower, "TOWER5", "Eiffel") { DisplayMode = WaypointDisplayMode.SymbolOnly });
			Assert.Equal(WaypointDisplayMode.SymbolOnly, shown.DisplayMode);
			// This format's record keeps the display mode, but the color reads back as Default.
			Assert.Equal(WaypointColor.Default, shown.Color);
			Assert.Equal("Eiffel", shown.Description);
			// After the records above, the device's symbol names include "Dot".
			Assert.Contains("Dot", receiver.Device.GetSymbols());
			Waypoint high = ReadBack(receiver, "Garmin150", new Waypoint(tower, "TOWER6", "Eiffel") { Altitude = new Distance(330, DistanceUnit.Meters), City = "Paris" });
			Assert.Equal(330, high.Altitude.ToMeters().Value);
			// The city is compared after Trim, so padding around the read name does not fail the
			// test.
			Assert.Equal("Paris", high.City.Trim());
		}

		[Fact]
		public void StreamsPositionVelocityTimeData()
		{
			List<Position> positions = new List<Position>();
			FixMethod method = FixMethod.NoFix;
			// Started without StartGarmin, so there is no waypoint file and no wait for
			// identification.
			mHarness.StartDevice("--garmin-binary --lat 52.5 --lon 13.4 --speed 60 --course 90");
			Receiver receiver = mHarness.StartReceiver("COM3");
			receiver.FixMethodChanged += (s, e) => method = e.FixMethod;
			// Positions are kept only once the fix method has been reported as 3D.
			receiver.PositionReceived += (s, e) => { if (method == FixMethod.Fix3D) lock (positions) positions.Add(e.Position); };

			ReceiverTests.WaitFor(() => positions.Count >= 3);

			Assert.Equal(52.5, positions[0].Latitude.DecimalDegrees, 2);
			Assert.Equal(13.4, positions[0].Longitude.DecimalDegrees, 2);
			// With course 90 the device moves east, so the third kept position lies at a larger
			// longitude than the first.
			Assert.True(positions[2].Longitude.DecimalDegrees > positions[0].Longitude.DecimalDegrees, "the course is east");
		}

		[Fact]
		public void RequestsThePositionAndTheDateAndTimeOnce()
		{
			Position position = null;
			DateTime time = DateTime.MinValue;
			bool isStreaming = false;
			mHarness.StartDevice("--garmin-binary --lat -33.8568 --lon 151.2153");
			Receiver receiver = mHarness.StartReceiver("COM3");
			receiver.FixMethodChanged += (s, e) => isStreaming = true;
			receiver.PositionReceived += (s, e) => { if (!isStreaming && position == null) position = e.Position; };
			receiver.UtcDateTimeChanged += (s, e) => time = e.DateTime;

			ReceiverTests.WaitFor(() => position != null && time != DateTime.MinValue);

			Assert.Equal(-33.8568, position.Latitude.DecimalDegrees, 2);
			Assert.Equal(151.2153, position.Longitude.DecimalDegrees, 2);
			// The reported UTC time must lie within 30 seconds of this machine's clock.
			Assert.True(Math.Abs((DateTime.UtcNow - time).TotalSeconds) < 30);
		}

		[Fact]
		public void PowersTheDeviceOff()
		{
			Receiver receiver = StartGarmin("");
			bool poweredOff = false;
			receiver.Device.PoweredOff += (s, e) => poweredOff = true;

			receiver.Device.PowerOff();

			Assert.True(poweredOff);
			Assert.False(receiver.Enabled);
			// Powering off also ends the device process, which must exit with code 0 within 5
			// seconds.
			Assert.True(mHarness.mDevice.WaitForExit(5000));
			Assert.Equal(0, mHarness.mDevice.ExitCode);
		}

		[Fact]
		public void ReportsTheSentencesOfTheTextProtocolAndLosesNone()
		{
			// Text mode gives a course east, an altitude of 120 m and a climb of 1.5 m/s.
			mHarness.StartDevice("--garmin-text --lat 52.5 --lon 13.4 --speed 20 --course 90 --alt 120 --climb 1.5");
			Receiver receiver = mHarness.StartReceiver("COM3");
			List<DateTime> times = new List<DateTime>();
			Position position = null;
			Distance altitude = new Distance();
			Speed speed = new Speed(), verticalSpeed = new Speed();
			Azimuth bearing = null;
			int errors = 0;
			receiver.UtcDateTimeChanged += (s, e) => { lock (times) times.Add(e.DateTime); };
			receiver.PositionReceived += (s, e) => position = e.Position;
			receiver.AltitudeChanged += (s, e) => altitude = e.Distance;
			receiver.SpeedChanged += (s, e) => speed = e.Speed;
			receiver.BearingChanged += (s, e) => bearing = e.Azimuth;
			receiver.VerticalSpeedChanged += (s, e) => verticalSpeed = e.Speed;
			receiver.ParsingErrorOccurred += (s, e) => errors++;

			ReceiverTests.WaitFor(() => times.Count >= 4 && bearing != null);

			Assert.Equal(52.5, position.Latitude.DecimalDegrees, 2);
			Assert.Equal(13.4, position.Longitude.DecimalDegrees, 1);
			// The altitude rises by 1.5 m each second, so anything between 120 and 150 m is
			// accepted.
			Assert.InRange(altitude.ToMeters().Value, 120, 150);
			// 20 knots is 20 × 1852 / 3600 ≈ 10.29 m/s, checked to one decimal.
			Assert.Equal(20 * 1852 / 3600.0, speed.ToMetersPerSecond().Value, 1);
			Assert.Equal(90, bearing.DecimalDegrees, 0);
			Assert.Equal(1.5, verticalSpeed.ToMetersPerSecond().Value, 2);
			Assert.Equal(Protocol.GarminText, receiver.Device.Protocol);
			// The third and fourth reported times are one second apart, so no sentence between
			// them was lost.
			Assert.Equal(TimeSpan.FromSeconds(1), times[3] - times[2]);
			Assert.Equal(0, errors);
		}
	}
}
