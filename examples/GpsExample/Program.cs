/*
 * Sets up one receiver from the command line, hooks a console printer to each of its events,
 * starts it, and then blocks until the window closes, Enter is pressed or the process is killed. A
 * Garmin device that identifies itself and supports waypoints gets its waypoints fetched, and each
 * downloaded one is printed. The exit code is 1 when the port text cannot be read or Start throws
 * a GpsException, and 0 after a normal stop.
 */
using System;
using System.Windows.Forms;
using FenbeRex.Gps;
using FenbeRex.Gps.Controls;

namespace GpsExample
{
	/// <summary>
	/// Starts a receiver on the port given on the command line (e.g. COM3 or COM3,4800,8,N,1), or detects
	/// the port when none is given, and prints each update the receiver raises until Enter is pressed (or, with
	/// no console input, until it is killed); a Garmin device's identity and waypoints are listed too.
	/// With --viewer it also shows the satellites in a window until it is closed.
	/// </summary>
	internal class Program
	{
		private static int Main(string[] args)
		{
			// The switch may stand anywhere: removing it leaves the port text first, so "--viewer
			// COM3" and "COM3 --viewer" both give COM3.
			bool viewer = Array.IndexOf(args, "--viewer") >= 0;
			args = Array.FindAll(args, arg => arg != "--viewer");
			DeviceSettings settings = args.Length > 0 ? DeviceSettings.Parse(args[0]) : null;
			// Settings are null either when no port text is given, which means detect the port, or
			// when Parse could not read the text; only the second case is an error.
			if (args.Length > 0 && settings == null)
			{
				Console.WriteLine("The port text \"" + args[0] + "\" cannot be read: give COMn[,baud,data bits,parity,stop bits], e.g. COM3,4800,8,N,1.");
				return 1;
			}
			Receiver receiver = new Receiver();
			// Without port text the receiver keeps its own Device.Settings.
			if (settings != null)
				receiver.Device.Settings = settings;

			receiver.PositionReceived += (s, e) => Console.WriteLine("Position:      " + e.Position);
			receiver.UtmPositionReceived += (s, e) => Console.WriteLine("UTM position:  " + e.UtmPosition);
			receiver.SpeedChanged += (s, e) => Console.WriteLine("Speed:         " + e.Speed);
			receiver.BearingChanged += (s, e) => Console.WriteLine("Bearing:       " + e.Azimuth);
			receiver.AltitudeChanged += (s, e) => Console.WriteLine("Altitude:      " + e.Distance);
			receiver.FixObtained += (s, e) => Console.WriteLine("Fix obtained");
			receiver.FixLost += (s, e) => Console.WriteLine("Fix lost");
			receiver.FixQualityChanged += (s, e) => Console.WriteLine("Fix quality:   " + e.FixQuality);
			receiver.FixMethodChanged += (s, e) => Console.WriteLine("Fix method:    " + e.FixMethod);
			// These two handlers read the current counts from receiver.Satellites, not from the
			// event arguments.
			receiver.Satellites.TrackedCountChanged += (s, e) => Console.WriteLine("Satellites:    " + receiver.Satellites.TrackedCount + " tracked");
			receiver.Satellites.FixedCountChanged += (s, e) => Console.WriteLine("Satellites:    " + receiver.Satellites.FixedCount + " in the fix");
			receiver.SatelliteSignalToNoiseRatioChanged += (s, e) => Console.WriteLine("Satellite " + e.Satellite.PseudoRandomCode + ":  signal " + e.Satellite.SignalToNoiseRatio + " (" + e.Satellite.SignalToNoiseRatio.Rating + ")");
			receiver.HorizontalDilutionOfPrecisionChanged += (s, e) => Console.WriteLine("HDOP:          " + e.DilutionOfPrecision);
			receiver.VerticalDilutionOfPrecisionChanged += (s, e) => Console.WriteLine("VDOP:          " + e.DilutionOfPrecision);
			receiver.MeanDilutionOfPrecisionChanged += (s, e) => Console.WriteLine("PDOP:          " + e.DilutionOfPrecision);
			receiver.DifferentialGps.DifferentialFixObtained += (s, e) => Console.WriteLine("Differential:  active");
			receiver.DifferentialGps.StationIDChanged += (s, e) => Console.WriteLine("Differential:  station " + e.DifferentialGps.StationId);
			receiver.DifferentialGps.DifferentialFixLost += (s, e) => Console.WriteLine("Differential:  inactive");
			receiver.DestinationWaypointChanged += (s, e) => Console.WriteLine("Destination:   " + e.Waypoint.Name + ", " + e.Waypoint.CurrentDistance + " away");
			receiver.CrossTrackErrorChanged += (s, e) => Console.WriteLine("Cross-track:   " + e.CrossTrackError.Distance);
			receiver.DestinationWaypointArrivalAlarm += (s, e) => Console.WriteLine("Arrived at " + e.Waypoint.Name);
			receiver.ErrorOccurred += (s, e) => Console.WriteLine("Error:         " + e.Exception.Message);
			receiver.ParsingErrorOccurred += (s, e) => Console.WriteLine("Parsing error: " + e.ParsingException.Message);
			receiver.Device.DeviceIdentified += (s, e) =>
			{
				// An identification event can report a device that is not identified; only an
				// identified device is printed and asked for waypoints.
				if (!e.Device.IsIdentified)
					return;
				Console.WriteLine("Device:        " + e.Device.Manufacturer + " " + e.Device.Name + " (" + e.Device.Type + "), software " + e.Device.SoftwareVersion);
				// The waypoints that arrive are printed by the WaypointDownloaded handler below.
				if (e.Device.SupportsWaypoints)
					receiver.Waypoints.Refresh(true);
			};
			receiver.WaypointDownloaded += (s, e) => Console.WriteLine("Waypoint:      " + e.Waypoint.Name + " at " + e.Waypoint + ", " + e.Waypoint.Description);

			// The form exists only with --viewer; the SatelliteViewer fills its client area and
			// shows this receiver's satellites.
			Form window = viewer ? new Form { Text = "Satellites", ClientSize = new System.Drawing.Size(300, 300) } : null;
			if (viewer)
				window.Controls.Add(new SatelliteViewer { Dock = DockStyle.Fill, Receiver = receiver });

			try
			{
				// Only a GpsException is caught here; that path prints the message, disposes the
				// receiver and returns 1, while any other exception leaves Main.
				receiver.Start();
			}
			catch (GpsException ex)
			{
				Console.WriteLine(ex.Message);
				receiver.Dispose();
				return 1;
			}
			// The cast prints the baud rate as a number.
			Console.WriteLine("Receiving from " + receiver.Device.CurrentComPort + " at " + (int)receiver.Device.CurrentBaudRate + " baud.  " + (viewer ? "Close the window" : "Press Enter") + " to stop.");
			if (viewer)
				Application.Run(window);
			else if (Console.ReadLine() == null)
				System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);	// no console: run until killed
			// Stops the receiver on both normal stop paths, after the window closes or after
			// Enter.
			receiver.Dispose();
			return 0;
		}
	}
}
