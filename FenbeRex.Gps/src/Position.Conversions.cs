/*
 * Converts a geographic position to Universal Transverse Mercator coordinates. Every overload
 * funnels into ToUtmPosition(Ellipsoid, CultureInfo), using the instance's own ellipsoid and the
 * current culture when none is given; the EllipsoidType overloads resolve the ellipsoid through
 * Geodesy.GetEllipsoid. The main method picks a zone number from the longitude, overrides it for
 * the Norway and Svalbard exceptions, then expands series about that zone's central meridian to
 * get easting and northing in meters, and appends the latitude's zone letter.
 */
using System;
using System.Globalization;

namespace FenbeRex.Gps
{
    public partial class Position
    {
        public static UtmPosition ToUtmPosition(Position value)
        {
            return value.ToUtmPosition();
        }

        public static UtmPosition ToUtmPosition(Position value, EllipsoidType ellipsoidType)
        {
            return value.ToUtmPosition(ellipsoidType);
        }

        public static UtmPosition ToUtmPosition(Position value, Ellipsoid ellipsoid)
        {
            return value.ToUtmPosition(ellipsoid, CultureInfo.CurrentCulture);
        }

        public UtmPosition ToUtmPosition()
        {
            return this.ToUtmPosition(this.Ellipsoid, CultureInfo.CurrentCulture);
        }

        public UtmPosition ToUtmPosition(EllipsoidType ellipsoidType)
        {
            return this.ToUtmPosition(Geodesy.GetEllipsoid(ellipsoidType), CultureInfo.CurrentCulture);
        }

        public UtmPosition ToUtmPosition(Ellipsoid ellipsoid)
        {
            return this.ToUtmPosition(ellipsoid, CultureInfo.CurrentCulture);
        }

        // http://earth-info.nga.mil/GandG/publications/tr8350.2/tr8350_2.html
        // http://www.gpsy.com/gpsinfo/geotoutm/
        public UtmPosition ToUtmPosition(Ellipsoid ellipsoid, CultureInfo culture)
        {
            double a = ellipsoid.EquatorialRadius.Value;
            double eccSquared = Math.Pow(ellipsoid.Eccentricity, 2d);
            // Standard UTM scale factor on the central meridian; it multiplies both easting and
            // northing below.
            double k0 = 0.9996;

            Longitude LongOrigin = new Longitude();
            double eccPrimeSquared = 0;
            double n = 0;
            double t = 0;
            double c = 0;
            double a1 = 0;
            double m = 0;
            double UTMEasting = 0;
            double UTMNorthing = 0;

            // Wraps longitude into -180 up to but not including 180. Taking Angle.IntPart as the
            // integer part, 190 gives 370/360 → 1, so 190 + 180 - 360 - 180 = -170.
            double LongTemp = Longitude.DecimalDegrees + 180 - Angle.IntPart((Longitude.DecimalDegrees + 180) / 360,culture) * 360 - 180; // -180.00 .. 179.9;
            double LatRad = Latitude.ToRadians().Value;
            double LongRad = Longitude.ToRadians().Value;
            double LongOriginRad;
            // Zones are 6 degrees wide starting at -180. For a longitude of -75, (-75 + 180) / 6 =
            // 17.5, integer part 17, plus one gives zone 18.
            int ZoneNumber = 0;

            //-180 -------WEST------- + 180 ---- EAST ---- -180
            ZoneNumber = Angle.IntPart((LongTemp + 180) / 6,culture) + 1;

            // Special zone for Norway
            if (Latitude.DecimalDegrees >= 56.0 & Latitude.DecimalDegrees < 64.0 & LongTemp >= 3.0 & LongTemp < 12.0)
            {
                // Latitudes 56 to 64 with longitudes 3 to 12 are forced into zone 32, widening it
                // over zone 31.
                ZoneNumber = 32;
            }

            // Special zones for Svalbard
            if (Latitude.DecimalDegrees >= 72.0 && Latitude.DecimalDegrees < 84.0)
            {
                // Between 72 and 84 degrees, even zones 32, 34 and 36 are never produced;
                // longitudes 0 to 42 map to the widened odd zones, and anything outside keeps the
                // computed zone.
                if (LongTemp >= 0.0 && LongTemp < 9.0)
                {
                    ZoneNumber = 31;
                }
                else if (LongTemp >= 9.0 && LongTemp < 21.0)
                {
                    ZoneNumber = 33;
                }
                else if (LongTemp >= 21.0 && LongTemp < 33.0)
                {
                    ZoneNumber = 35;
                }
                else if (LongTemp >= 33.0 && LongTemp < 42.0)
                {
                    ZoneNumber = 37;
                }
            }

            // +3 puts origin in middle of zone
            LongOrigin.DecimalDegrees = (ZoneNumber - 1) * 6 - 180 + 3;
            // The central meridian for zone 18 is 17 * 6 - 180 + 3 = -75, so a1 below is zero on
            // that meridian.
            LongOriginRad = LongOrigin.ToRadians().Value;

            eccPrimeSquared = (eccSquared) / (1 - eccSquared);

            n = a / Math.Sqrt(1 - eccSquared * Math.Sin(LatRad) * Math.Sin(LatRad));
            t = Math.Tan(LatRad) * Math.Tan(LatRad);
            c = eccPrimeSquared * Math.Cos(LatRad) * Math.Cos(LatRad);
            a1 = Math.Cos(LatRad) * (LongRad - LongOriginRad);
            // Meridional arc length from the equator to this latitude, a series in powers of
            // eccentricity squared.
            m = a * ((1 - eccSquared / 4 - 3 * eccSquared * eccSquared / 64 - 5 * eccSquared * eccSquared * eccSquared / 256) * LatRad - (3 * eccSquared / 8 + 3 * eccSquared * eccSquared / 32 + 45 * eccSquared * eccSquared * eccSquared / 1024) * Math.Sin(2 * LatRad) + (15 * eccSquared * eccSquared / 256 + 45 * eccSquared * eccSquared * eccSquared / 1024) * Math.Sin(4 * LatRad) - (35 * eccSquared * eccSquared * eccSquared / 3072) * Math.Sin(6 * LatRad));

            // The 500000 m false easting keeps points west of the central meridian positive.
            UTMEasting = k0 * n * (a1 + (1 - t + c) * a1 * a1 * a1 / 6 + (5 - 18 * t + t * t + 72 * c - 58 * eccPrimeSquared) * a1 * a1 * a1 * a1 * a1 / 120) + 500000;
            UTMNorthing = k0 * (m + n * Math.Tan(LatRad) * (a1 * a1 / 2 + (5 - t + 9 * c + 4 * c * c) * a1 * a1 * a1 * a1 / 24 + (61 - 58 * t + t * t + 600 * c - 330 * eccPrimeSquared) * a1 * a1 * a1 * a1 * a1 * a1 / 720));

            if (Latitude.DecimalDegrees < 0.0)  //10000000 meters offset for souther hemisphere
            {
                // Keeps southern northings positive, since m is negative below the equator.
                UTMNorthing += 10000000;
            }

            Distance northing = new Distance(UTMNorthing, DistanceUnit.Meters);
            Distance easting = new Distance(UTMEasting, DistanceUnit.Meters);
            UtmZone utmZone = (this.Latitude.UtmZoneLetter);
            // The zone text is the number followed by the latitude's zone letter. The culture
            // argument is only used by the IntPart calls.
            string zone = ZoneNumber.ToString() + utmZone.ToString();

            return new UtmPosition(zone, easting, northing);
        }
    }
}
