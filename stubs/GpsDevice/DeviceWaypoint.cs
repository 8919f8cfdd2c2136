// Part of the stand-in for a GPS device: a waypoint held in the Garmin device's memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GpsDevice
{
	/// <summary>
	/// A waypoint as the device keeps it, read from a file ("ident,lat,lon,comment" a line) or uploaded,
	/// and its Garmin D108 record.
	/// </summary>
	internal class DeviceWaypoint
	{
		/// <summary>Garmin's value for a float that holds nothing.</summary>
		private const float NoValue = 1.0e25f;
		/// <summary>The default user waypoint symbol (a dot).</summary>
		private const ushort SymbolDot = 18;

		private string mIdent;
		private double mLatitude;
		private double mLongitude;
		private string mComment;
		private float mAltitude = NoValue;

		public DeviceWaypoint(string ident, double latitude, double longitude, string comment)
		{
			mIdent = ident;
			mLatitude = latitude;
			mLongitude = longitude;
			mComment = comment;
		}

		public string Ident { get { return mIdent; } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0},{1:0.000000},{2:0.000000},{3}", mIdent, mLatitude, mLongitude, mComment);
		}

		/// <summary>Reads "ident,lat,lon,comment" lines; blank lines and lines starting with "#" are skipped.</summary>
		public static List<DeviceWaypoint> Load(string path)
		{
			List<DeviceWaypoint> waypoints = new List<DeviceWaypoint>();
			foreach (string line in File.ReadAllLines(path))
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				{
					continue;
				}
				string[] fields = line.Split(new char[] { ',' }, 4);
				waypoints.Add(new DeviceWaypoint(fields[0].Trim(), double.Parse(fields[1], CultureInfo.InvariantCulture),
					double.Parse(fields[2], CultureInfo.InvariantCulture), fields.Length > 3 ? fields[3].Trim() : ""));
			}
			return waypoints;
		}

		#region Garmin D108
		/// <summary>
		/// class, colour, display, attributes, symbol, subclass[18], position (semicircles), altitude, depth,
		/// proximity distance, state[2], country[2], then ident, comment, facility, city, address and cross road
		/// as NUL-terminated strings.
		/// </summary>
		public byte[] ToD108()
		{
			List<byte> data = new List<byte>();
			data.Add(0x00);                                   // user waypoint
			data.Add(0xFF);                                   // default colour
			data.Add(0x00);                                   // show symbol and name
			data.Add(0x60);                                   // attributes
			data.AddRange(BitConverter.GetBytes(SymbolDot));
			data.AddRange(new byte[] { 0, 0, 0, 0, 0, 0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF });
			data.AddRange(BitConverter.GetBytes(ToSemicircles(mLatitude)));
			data.AddRange(BitConverter.GetBytes(ToSemicircles(mLongitude)));
			data.AddRange(BitConverter.GetBytes(mAltitude));
			data.AddRange(BitConverter.GetBytes(NoValue));    // depth
			data.AddRange(BitConverter.GetBytes(NoValue));    // proximity distance
			data.AddRange(Encoding.ASCII.GetBytes("    "));   // state, country
			foreach (string text in new string[] { mIdent, mComment, "", "", "", "" })
			{
				data.AddRange(Encoding.ASCII.GetBytes(text));
				data.Add(0x00);
			}
			return data.ToArray();
		}

		/// <summary>Reads a D108 record (the packet's data); throws when it is cut short.</summary>
		public static DeviceWaypoint FromD108(byte[] data)
		{
			int index = 48;
			string ident = ReadString(data, ref index);
			string comment = ReadString(data, ref index);
			DeviceWaypoint waypoint = new DeviceWaypoint(ident, FromSemicircles(BitConverter.ToInt32(data, 24)), FromSemicircles(BitConverter.ToInt32(data, 28)), comment);
			waypoint.mAltitude = BitConverter.ToSingle(data, 32);
			return waypoint;
		}

		private static string ReadString(byte[] data, ref int index)
		{
			int end = Array.IndexOf(data, (byte)0, index);
			if (end < 0)
			{
				throw new FormatException("A D108 string has no terminating NUL.");
			}
			string text = Encoding.ASCII.GetString(data, index, end - index);
			index = end + 1;
			return text;
		}

		private static int ToSemicircles(double degrees)
		{
			return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, Math.Round(degrees * 2147483648.0 / 180.0)));
		}

		private static double FromSemicircles(int semicircles)
		{
			return semicircles * 180.0 / 2147483648.0;
		}
		#endregion
	}
}
