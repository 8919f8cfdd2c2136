// Stand-in for a GPS device (a device, not rebuilt here): a plain simulated GPS receiver on a pseudo-terminal.
// It prints the terminal's path on its first line and then speaks NMEA 0183, the Garmin simple text protocol
// or the Garmin binary protocol, everything computed from its simulated course. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;

namespace GpsDevice
{
	/// <summary>
	/// Reads the command line, opens the pseudo-terminal and drives the simulated receiver once a second.
	/// </summary>
	internal static class Program
	{
		private const string Usage =
			"usage: mono GpsDevice.exe [--nmea | --garmin-text | --garmin-binary] [--lat DEG] [--lon DEG]\n" +
			"         [--speed KNOTS] [--course DEG] [--alt M] [--climb M/S] [--geoid M] [--magvar DEG]\n" +
			"         [--dgps STATION] [--dest LAT,LON[,NAME]] [--waypoints FILE] [--seconds N]";

		private static int Main(string[] args)
		{
			CultureInfo invariant = CultureInfo.InvariantCulture;
			string mode = "--nmea";
			double latitude = 52.5163, longitude = 13.3777, speed = 10, course = 45, altitude = 50, climb = 0, geoid = 0;
			double variation = double.NaN;
			int station = -1;
			int seconds = -1;
			string destination = null;
			string waypointFile = null;
			double destinationLatitude = 0, destinationLongitude = 0;
			string destinationName = null;
			List<DeviceWaypoint> waypoints = new List<DeviceWaypoint>();
			try
			{
				for (int i = 0; i < args.Length; i++)
				{
					switch (args[i])
					{
						case "--nmea":
						case "--garmin-text":
						case "--garmin-binary":
							mode = args[i];
							break;
						case "--lat": latitude = double.Parse(args[++i], invariant); break;
						case "--lon": longitude = double.Parse(args[++i], invariant); break;
						case "--speed": speed = double.Parse(args[++i], invariant); break;
						case "--course": course = double.Parse(args[++i], invariant); break;
						case "--alt": altitude = double.Parse(args[++i], invariant); break;
						case "--climb": climb = double.Parse(args[++i], invariant); break;
						case "--geoid": geoid = double.Parse(args[++i], invariant); break;
						case "--magvar": variation = double.Parse(args[++i], invariant); break;
						case "--dgps": station = int.Parse(args[++i], invariant); break;
						case "--dest": destination = args[++i]; break;
						case "--waypoints": waypointFile = args[++i]; break;
						case "--seconds": seconds = int.Parse(args[++i], invariant); break;
						default:
							Console.Error.WriteLine(Usage);
							return args[i] == "--help" ? 0 : 2;
					}
				}
				if (destination != null)
				{
					string[] parts = destination.Split(',');
					destinationLatitude = double.Parse(parts[0], invariant);
					destinationLongitude = double.Parse(parts[1], invariant);
					destinationName = parts.Length > 2 ? parts[2] : "DEST";
				}
				if (waypointFile != null)
				{
					waypoints = DeviceWaypoint.Load(waypointFile);
				}
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine(ex.Message);
				Console.Error.WriteLine(Usage);
				return 2;
			}

			DateTime now = DateTime.UtcNow;
			DateTime tick = new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
			SimulatedReceiver receiver = new SimulatedReceiver(latitude, longitude, speed, SimulatedReceiver.Normalize(course), altitude, climb, tick);
			receiver.GeoidSeparation = geoid;
			receiver.MagneticVariation = variation;
			receiver.StationId = station;
			if (destination != null)
			{
				receiver.SetDestination(destinationLatitude, destinationLongitude, destinationName);
			}

			PseudoTerminal terminal = new PseudoTerminal();
			Console.Out.WriteLine(terminal.SlavePath);
			Console.Out.Flush();
			Log(mode.Substring(2) + " device on " + terminal.SlavePath);

			GarminBinaryDevice device = null;
			if (mode == "--garmin-binary")
			{
				device = new GarminBinaryDevice(terminal, receiver, waypoints);
			}

			// what the library writes is read all along (and dropped unless the device understands it)
			Thread reader = new Thread(() =>
			{
				byte[] buffer = new byte[4096];
				while (true)
				{
					int count = terminal.Read(buffer);
					if (device != null)
					{
						device.Receive(buffer, count);
					}
					else if (count > 0)
					{
						Log("received " + count + " byte(s), ignored");
					}
				}
			});
			reader.IsBackground = true;
			reader.Start();

			DateTime end = seconds >= 0 ? tick.AddSeconds(seconds) : DateTime.MaxValue;
			int[] written = new int[2];
			while (true)
			{
				tick = tick.AddSeconds(1);
				TimeSpan wait = tick - DateTime.UtcNow;
				if (wait > TimeSpan.Zero)
				{
					Thread.Sleep(wait);
				}
				if (tick >= end)
				{
					return 0;
				}
				lock (receiver)
				{
					receiver.Advance(tick);
				}
				terminal.DropUnread(written[0] + written[1]);
				if (device != null)
				{
					written[tick.Second % 2] = device.Tick();
					continue;
				}
				string text = mode == "--garmin-text" ? GarminTextSentence.Build(receiver) : NmeaSentences.Build(receiver);
				byte[] data = Encoding.ASCII.GetBytes(text);
				terminal.Write(data);
				written[tick.Second % 2] = data.Length;
			}
		}

		/// <summary>A line on standard error about what the device does.</summary>
		public static void Log(string message)
		{
			Console.Error.WriteLine(DateTime.UtcNow.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + message);
		}
	}
}
