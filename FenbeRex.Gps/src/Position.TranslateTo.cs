using System;

namespace FenbeRex.Gps
{
    public partial class Position
    {

        /// <summary>
        /// This method translates the coordinate based of bearing and distance specified.
        /// </summary>
        /// <param name="bearing">An Angle object representing the bearing.</param>
        /// <param name="distance">A Distance object representing the distance.</param>
        ///<version>1.3</version>
        public void Translate(Angle bearing, Distance distance)
        {
            // Latitude is assigned before Longitude, so PositionChanged fires twice. The first
            // handler sees the new latitude with the old longitude. On an immutable position the
            // Latitude setter throws GpsException unless the latitude is unchanged.
            Position position = this.TranslateTo(bearing, distance);
            this.Latitude = position.Latitude;
            this.Longitude = position.Longitude;
        }

        /// <summary>
        /// This method translates the coordinate based of bearing and distance specified.
        /// </summary>
        /// <param name="bearing">Azimuth representing the bearing.</param>
        /// <param name="distanceValue">Value of Distance object representing the distance.</param>
        /// <param name="distanceUnit">DistanceUnit of Distance object representing the distance.</param>
        /// <version>1.3</version>
        public void Translate(double bearing, double distanceValue, DistanceUnit distanceUnit)
        {
            // Wraps the raw values in an Azimuth and a Distance without checking them.
            Translate(new Azimuth(bearing), new Distance(distanceValue, distanceUnit));
        }

        ///<summary>
        ///This method translates the coordinate based of bearing and distance specified and returns
        ///a new Position. For calculations to be accurate, the DistanceUnit must be in Meters, and
        ///the Angle should be an Azimuth.
        ///</summary>
        ///<param name="bearing">An Angle object representing the bearing.</param>
        ///<param name="distance">A Distance object representing the distance.</param>
        ///<returns>A new position object containing the coordinates of the translated position.</returns>
        ///<version>1.5.2</version>
        public Position TranslateTo(Angle bearing, Distance distance)
        {
            /* ref:  http://www.movable-type.co.uk/scripts/latlong.html
            Starting from given point, using initial bearing, the end point is
            given by:

                  lat2 = asin( sin lat1 cos d + cos lat1 sin d cos R)
                  lon2 = lon1 + atan2(sin(R)sin(d)cos(lat1),cos(d)-sin(lat1)sin(lat2))

            where R is the earth’s radius (mean radius = 6,371km);
                  lat is the latitude, lon is the longitude, in degrees;
                  d is the distance along the great circle;
                  brg is the (initial) bearing, measured in radians clockwise from north.

            NOTE that if calculating for end of legs along a great circle route, the bearing
            will vary along the route because of the convergence of the meridians. 
            This routine will calculate the bearing at the start of the new leg 
            (ie the reverse bearing of the arrival at the end of the previous leg).
             */
            double d, brg, lat1, lon1, lat2, lon2, _lat, _lon;
            Position newPosition;

            try
            {
                // The distance is in meters, so dividing by the radius gives radians only if the
                // radius is held in meters. For example, 111,195 m / 6,371,000 m ≈ 0.01745 rad,
                // about 1°.
                d = distance.ToMeters().Value / Distance.EarthsAverageRadius.Value; // d is just distance/R in radians
                brg = bearing.ToRadians().Value;
                lat1 = this.Latitude.ToRadians().Value;
                lon1 = this.Longitude.ToRadians().Value;

                lat2 = Math.Asin(Math.Sin(lat1) * Math.Cos(d) + Math.Cos(lat1) * Math.Sin(d) * Math.Cos(brg));
                // This is the longitude change, not the longitude; lon1 is added in the next step.
                lon2 = Math.Atan2(
                        Math.Sin(brg) * Math.Sin(d) * Math.Cos(lat1),
                        Math.Cos(d) - Math.Sin(lat1) * Math.Sin(lat2));

                // For example, lon1 + Δ = 3.3 rad wraps to 3.3 - 2π ≈ -2.983 rad.
                lon2 = (lon1 + lon2 + 3 * Math.PI) % (2 * Math.PI) - Math.PI;  // normalise to -180...+180°


                _lat = new Radian(lat2).ToAngle().DecimalDegrees;
                _lon = new Radian(lon2).ToAngle().DecimalDegrees;

                newPosition = new Position((Latitude)_lat, (Longitude)_lon);
            }
            catch (Exception e)
            {
                // Every failure is wrapped in GpsException, including a null bearing or distance.
                throw new GpsException("Error while calculating position based on bearing and distance.", e);
            }

            return newPosition;
        }

        ///<summary>
        ///This static method translates the coordinate based of bearing and distance specified and returns
        ///a new Position. For calculations to be accurate, the DistanceUnit must be in Meters, and
        ///the Angle should be an Azimuth.
        ///</summary>
        ///<param name="start">A Position object representing the initial position.</param>
        ///<param name="bearing">An Azimuth object representing the bearing.</param>
        ///<param name="distance">A Distance object representing the distance.</param>
        ///<returns>A new position object containing the coordinates of the translated position.</returns>
        ///<version>1.5.2</version>

        public static Position TranslateTo(Position start, Angle bearing, Distance distance)
        {
            try
            {
                // A null start throws NullReferenceException here, unwrapped, because it never
                // reaches the GpsException wrapper.
                return start.TranslateTo(bearing, distance);
            }
            catch (GpsException e)
            {
                throw e;
            }
        }
    }
}
