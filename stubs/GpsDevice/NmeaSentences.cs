// Part of the stand-in for a GPS device: the NMEA 0183 sentences it sends once a second (talker GP).
using System;
using System.Globalization;
using System.Text;

namespace GpsDevice
{
	/// <summary>
	/// Writes GGA, RMC, GSV, GSA, VTG and (with a destination) RMB from the simulated receiver.
	/// </summary>
	internal static class NmeaSentences
	{
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		/// <summary>One second's sentences, each "$...*HH" and CR LF.</summary>
		public static string Build(SimulatedReceiver receiver)
		{
			StringBuilder text = new StringBuilder();
			string time = receiver.Time.ToString("HHmmss.ff", Invariant);
			bool isFixed = receiver.IsFixed;
			string position = isFixed ? FormatPosition(receiver.Latitude, receiver.Longitude) : ",,,";
			bool isDifferential = receiver.FixQuality == 2;
			string mode = !isFixed ? "N" : (isDifferential ? "D" : "A");

			// GGA: time, position, quality, satellites used, HDOP, altitude, geoid separation, DGPS age and station
			text.Append(Sentence(string.Format(Invariant, "GPGGA,{0},{1},{2},{3:00},{4},{5},M,{6:0.0},M,{7},{8}",
				time, position, receiver.FixQuality, receiver.UsedCount, Dilution(receiver, receiver.HorizontalDilution),
				isFixed ? receiver.Altitude.ToString("0.0", Invariant) : "", receiver.GeoidSeparation,
				isDifferential ? receiver.DifferentialAge.ToString("0.0", Invariant) : "",
				isDifferential ? receiver.StationId.ToString("0000", Invariant) : "")));

			// RMC: time, status, position, speed, course, date, magnetic variation, mode
			double variation = receiver.MagneticVariation;
			string variationText = double.IsNaN(variation) ? "," : string.Format(Invariant, "{0:0.0},{1}", Math.Abs(variation), variation < 0 ? "W" : "E");
			text.Append(Sentence(string.Format(Invariant, "GPRMC,{0},{1},{2},{3:0.0},{4:0.0},{5},{6},{7}",
				time, isFixed ? "A" : "V", position, receiver.Speed, receiver.Course,
				receiver.Time.ToString("ddMMyy", Invariant), variationText, mode)));

			// GSV: every satellite in view, four a sentence
			int inView = 0;
			foreach (SimulatedSatellite satellite in receiver.Satellites)
			{
				if (satellite.IsInView)
				{
					inView++;
				}
			}
			int total = (inView + 3) / 4;
			int number = 0;
			StringBuilder blocks = new StringBuilder();
			int inBlock = 0;
			foreach (SimulatedSatellite satellite in receiver.Satellites)
			{
				if (!satellite.IsInView)
				{
					continue;
				}
				blocks.AppendFormat(Invariant, ",{0:00},{1:00},{2:000},{3}", satellite.Prn, Math.Round(satellite.Elevation), Math.Round(satellite.Azimuth) % 360,
					satellite.IsTracked ? satellite.SignalToNoiseRatio.ToString("00", Invariant) : "");
				inBlock++;
				if (inBlock == 4)
				{
					number++;
					text.Append(Sentence(string.Format(Invariant, "GPGSV,{0},{1},{2:00}{3}", total, number, inView, blocks)));
					blocks.Length = 0;
					inBlock = 0;
				}
			}
			if (inBlock > 0)
			{
				number++;
				text.Append(Sentence(string.Format(Invariant, "GPGSV,{0},{1},{2:00}{3}", total, number, inView, blocks)));
			}

			// GSA: automatic mode, 3D fix, twelve PRN fields, PDOP, HDOP, VDOP
			StringBuilder used = new StringBuilder();
			int fields = 0;
			foreach (SimulatedSatellite satellite in receiver.Satellites)
			{
				if (satellite.IsUsed && isFixed)
				{
					used.AppendFormat(Invariant, "{0:00},", satellite.Prn);
					fields++;
				}
			}
			used.Append(',', 12 - fields);
			text.Append(Sentence(string.Format(Invariant, "GPGSA,A,{0},{1}{2},{3},{4}",
				isFixed ? 3 : 1, used, Dilution(receiver, receiver.PositionDilution), Dilution(receiver, receiver.HorizontalDilution), Dilution(receiver, receiver.VerticalDilution))));

			// VTG: true and magnetic course, speed in knots and km/h
			string magnetic = double.IsNaN(variation) ? "" : SimulatedReceiver.Normalize(receiver.Course - variation).ToString("0.0", Invariant);
			text.Append(Sentence(string.Format(Invariant, "GPVTG,{0:0.0},T,{1},M,{2:0.0},N,{3:0.0},K,{4}",
				receiver.Course, magnetic, receiver.Speed, receiver.Speed * SimulatedReceiver.MetersPerNauticalMile / 1000.0, mode)));

			// RMB: cross-track error and direction to steer, origin, destination, range, bearing, closing velocity, arrival
			if (receiver.HasDestination && isFixed)
			{
				double crossTrack = receiver.CrossTrackError;
				text.Append(Sentence(string.Format(Invariant, "GPRMB,A,{0:0.00},{1},START,{2},{3},{4:0.0},{5:0.0},{6:0.0},{7},{8}",
					Math.Min(Math.Abs(crossTrack), 9.99), crossTrack > 0 ? "L" : "R", receiver.DestinationName,
					FormatPosition(receiver.DestinationLatitude, receiver.DestinationLongitude), receiver.DestinationRange,
					receiver.DestinationBearing, receiver.ClosingVelocity, receiver.IsArrived ? "A" : "V", mode)));
			}
			return text.ToString();
		}

		/// <summary>"$" body "*" checksum (XOR of the body, two upper-case hex digits) CR LF.</summary>
		public static string Sentence(string body)
		{
			int checksum = 0;
			foreach (char c in body)
			{
				checksum ^= c;
			}
			return "$" + body + "*" + checksum.ToString("X2", Invariant) + "\r\n";
		}

		/// <summary>"ddmm.mmmm,N,dddmm.mmmm,E".</summary>
		private static string FormatPosition(double latitude, double longitude)
		{
			return FormatAngle(latitude, 2) + (latitude < 0 ? ",S," : ",N,") + FormatAngle(longitude, 3) + (longitude < 0 ? ",W" : ",E");
		}

		private static string FormatAngle(double degrees, int degreeDigits)
		{
			double minutes = Math.Round(Math.Abs(degrees) * 60.0, 4);
			int whole = (int)Math.Floor(minutes / 60.0);
			return whole.ToString(new string('0', degreeDigits), Invariant) + (minutes - whole * 60.0).ToString("00.0000", Invariant);
		}

		private static string Dilution(SimulatedReceiver receiver, double value)
		{
			return receiver.IsFixed ? value.ToString("0.0", Invariant) : "";
		}
	}
}
