// Part of the stand-in for a GPS device: the Garmin simple text protocol sentence it sends once a second.
using System;
using System.Globalization;

namespace GpsDevice
{
	/// <summary>
	/// "@YYMMDDhhmmss" N/S "DDMMmmm" E/W "DDDMMmmm" status "EEE" sign "AAAAA" E/W "VVVV" N/S "VVVV" U/D "VVVV" CR LF:
	/// UTC, position (thousandths of minutes), fix status, horizontal error (m), altitude (m), east/west and
	/// north/south velocity (0.1 m/s) and vertical velocity (0.01 m/s); a field without a fix is all "_".
	/// </summary>
	internal static class GarminTextSentence
	{
		private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		public static string Build(SimulatedReceiver receiver)
		{
			string text = "@" + receiver.Time.ToString("yyMMddHHmmss", Invariant);
			if (!receiver.IsFixed)
			{
				return text + new string('_', 42) + "\r\n";
			}
			text += (receiver.Latitude < 0 ? "S" : "N") + FormatAngle(receiver.Latitude, "00")
				+ (receiver.Longitude < 0 ? "W" : "E") + FormatAngle(receiver.Longitude, "000");
			// Only the 3D fix letters are sent here. A Garmin receiver also sends lower-case d or
			// g for a 2D fix.
			text += receiver.FixQuality == 2 ? "D" : "G";
			text += Math.Min(999, (int)Math.Round(receiver.HorizontalError)).ToString("000", Invariant);
			text += (receiver.Altitude < 0 ? "-" : "+") + Math.Min(99999, (int)Math.Round(Math.Abs(receiver.Altitude))).ToString("00000", Invariant);
			text += (receiver.EastVelocity < 0 ? "W" : "E") + Scaled(receiver.EastVelocity, 10);
			text += (receiver.NorthVelocity < 0 ? "S" : "N") + Scaled(receiver.NorthVelocity, 10);
			text += (receiver.Climb < 0 ? "D" : "U") + Scaled(receiver.Climb, 100);
			return text + "\r\n";
		}

		/// <summary>Degrees and minutes in thousandths: "DDMMmmm" or "DDDMMmmm".</summary>
		private static string FormatAngle(double degrees, string degreeFormat)
		{
			long thousandths = (long)Math.Round(Math.Abs(degrees) * 60000.0);
			return (thousandths / 60000).ToString(degreeFormat, Invariant) + (thousandths % 60000).ToString("00000", Invariant);
		}

		private static string Scaled(double value, double factor)
		{
			return Math.Min(9999, (int)Math.Round(Math.Abs(value) * factor)).ToString("0000", Invariant);
		}
	}
}
