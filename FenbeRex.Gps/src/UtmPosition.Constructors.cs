using System;
using System.Globalization;

namespace FenbeRex.Gps
{
	/// <summary>
	/// The basic constructors of the UtmPosition class, which the others call.
	/// </summary>
	public partial class UtmPosition
	{
		#region Constructors

		/// <summary>
		/// Instantiates a new <see cref="UtmPosition"/> object.
		/// </summary>
		/// <param name="zone">The zone identifier, number and letter (e.g. "32V" or "V32").</param>
		/// <param name="easting">The easting value.</param>
		/// <param name="northing">The northing value.</param>
		public UtmPosition(string zone, Distance easting, Distance northing)
		{
			// Going through the properties parses and checks the zone text and stores both
			// distances in meters. The ellipsoid type stays at its default value.
			this.Zone = zone;
			this.Easting = easting;
			this.Northing = northing;
		}

		/// <summary>
		/// Instantiates a new <see cref="UtmPosition"/> object.
		/// </summary>
		/// <param name="zone">The zone identifier, number and letter (e.g. "32V" or "V32").</param>
		/// <param name="easting">The easting value in meters.</param>
		/// <param name="northing">The northing value in meters.</param>
		public UtmPosition(string zone, double easting, double northing)
			: this(zone, new Distance(easting, DistanceUnit.Meters), new Distance(northing, DistanceUnit.Meters))
		{
		}

		/// <summary>
		/// Instantiates a new <see cref="UtmPosition"/> object from its string form (e.g. "32V 297351 6700586").
		/// </summary>
		/// <param name="value">The UTM position as text, in the current culture.</param>
		public UtmPosition(string value)
		{
			// Parsed with the current culture, so the decimal separator must match it. An invalid
			// string throws GpsException.
			UtmPosition position = UtmPosition.Parse(value, CultureInfo.CurrentCulture);
			this.Zone = position.Zone;
			this.Easting = position.Easting;
			this.Northing = position.Northing;
		}

		/// <summary>
		/// Instantiates a new <see cref="UtmPosition"/> object with a zone letter only.
		/// </summary>
		/// <param name="zoneLetter">The zone letter (latitude band).</param>
		/// <param name="easting">The easting value in meters.</param>
		/// <param name="northing">The northing value in meters.</param>
		public UtmPosition(UtmZone zoneLetter, double easting, double northing)
		{
			// ZoneNumber is not set here and stays 0.
			this.ZoneLetter = zoneLetter;
			this.Easting = new Distance(easting, DistanceUnit.Meters);
			this.Northing = new Distance(northing, DistanceUnit.Meters);
		}

		#endregion
	}
}
