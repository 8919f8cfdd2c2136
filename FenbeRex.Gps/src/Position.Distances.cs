using System;

namespace FenbeRex.Gps
{
    /// <summary>
    /// Implementation of Geodesy methods specific to the Position class.
    /// </summary>
    /// <version>1.2</version>
    /// <remarks>Reference Material
    /// <para>http://www.movable-type.co.uk/scripts/latlong.html</para>
    /// <para>http://www.ngs.noaa.gov/faq.shtml#WhyVincenty</para>
    /// <para>http://www.cooptravel.com/map_distance_algorithm.htm</para>
    /// <para>http://mathforum.org/library/drmath/view/54680.html</para>
    /// </remarks>
    public partial class Position
    {
        /// <summary>
        /// Determines the speed required to travel from the current position to a given destination during a specified amount of time.
        /// </summary>
        /// <param name="destination">Position object representing the destination.</param>
        /// <param name="time">System.TimeSpan that represents the amount of time to travel.</param>
        /// <returns>Speed in meters per second required to travel from the current position to the final destination during the specified time.</returns>
        /// <version>1.1</version>
        public Speed SpeedTo(Position destination, TimeSpan time)
        {
            // SPEED = DISTANCE IN METERS / TIME IN SECONDS
            try
            {
                double metersPerSecond;
                Distance distance = this.DistanceTo(destination);
                distance = distance.ToMeters();

                // A zero TimeSpan does not throw here: double division yields infinity, or NaN for
                // zero distance. Exceptions from DistanceTo are wrapped in GpsException.
                metersPerSecond = distance.Value / time.TotalSeconds; // Represents meters per second

                return new Speed(metersPerSecond, SpeedUnit.MetersPerSecond);
            }
            catch (Exception e)
            {
                throw new GpsException("Error while calculating time to given destination.", e);
            }
        }

        /// <summary>
        /// Determines the speed required to travel from a starting position to a given destination during a specified amount of time.
        /// </summary>
        /// <param name="start">Position object representing the starting position.</param>
        /// <param name="destination">Position object representing the destination.</param>
        /// <param name="time">System.TimeSpan that represents the amount of time to travel.</param>
        /// <returns>Speed in meters per second required to travel from the starting position to the final destination during the specified time.</returns>
        /// <version>1.1</version>
        public static Speed SpeedTo(Position start, Position destination, TimeSpan time)
        {
            try
            {
                // A null start throws NullReferenceException, which is not a GpsException and so
                // passes through this catch.
                return start.SpeedTo(destination, time);
            }
            catch (GpsException e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Determines the time required to travel to a given destination at your current speed.
        /// </summary>
        /// <param name="destination">Position object representing the destination.</param>
        /// <returns>Timespan (hh:mm:ss) required to travel to destination at your current speed.</returns>
        /// <version>1.1</version>
        public TimeSpan TimeTo(Position destination)
        {
            // The speed is Receiver.CurrentSpeed as read at the moment of the call.
            return this.TimeTo(destination, Receiver.CurrentSpeed);
        }

        /// <summary>
        /// Determines the time required to travel to a given destination at a specified speed.
        /// </summary>
        /// <param name="destination">Position object representing the destination.</param>
        /// <param name="speed">A speed object representing the rate of travel.</param>
        /// <returns>Timespan (hh:mm:ss) required to travel to destination at the specified speed.</returns>
        /// <version>1.1</version>
        public TimeSpan TimeTo(Position destination, Speed speed)
        {
            // TIME = DISTANCE IN METERS / SPEED IN METERS
            try
            {
                double meters;
                double metersPerSecond;
                Distance distance = this.DistanceTo(destination);
                distance = distance.ToMeters();

                meters = distance.Value;
                metersPerSecond = speed.ToMetersPerSecond().Value;

                // A tick is 100 ns, so seconds times 10000000 gives ticks. checked makes a
                // too-long result, an infinity from zero speed, or a NaN throw OverflowException,
                // which becomes a GpsException.
                return new TimeSpan(checked((Int64)(meters / metersPerSecond * 10000000))); // such that 1 millisecond = 10000, and 1 second = 10000000
            }
            catch (Exception e)
            {
                throw new GpsException("Error while calculating time to given destination.", e);
            }
        }

        ///<summary>
        ///This static method determines the time required to travel from a given starting point to a given destination at a specified speed.
        ///</summary>
        ///<param name="start">Position object representing current position.</param>
        ///<param name="destination">Position object representing the final destination.</param>
        ///<param name="speed">Speed object representing the rate of travel.</param>
        ///<returns>
        ///A TimeSpan Object (d.hh:mm:ss) of the amount of time required to travel from
        ///the current position to the destination at the given speed.
        ///</returns>
        ///<remarks>
        /// http://mathforum.org/library/drmath/view/54680.html
        ///</remarks>
        public static TimeSpan TimeTo(Position start, Position destination, Speed speed)
        {
            try
            {
                return start.TimeTo(destination, speed);
            }
            catch (GpsException e)
            {
                throw e;
            }
        }

        ///<summary>
        ///This method determines the distance between the current position and a
        ///position represented by the destination parameter.
        ///</summary>
        ///<returns>
        ///The distance between the current position and the destination as a Distance Object.
        ///</returns>
        ///<param name="destination">
        ///A Position Object representing the destination.
        ///</param>
        public Distance DistanceTo(Position destination)
        {
            try
            {
                /*
                 * http://www.movable-type.co.uk/scripts/latlong.html
                 * Ellipsoidal Version
                 */

                //Convert latitude and longitude to spherical coordinates in radians.
                double latitudeRadians = this.Latitude.ToRadians().Value;
                double destLatitudeRadians = destination.Latitude.ToRadians().Value;

                double longitudeRadians = this.Longitude.ToRadians().Value;
                double destLongitudeRadians = destination.Longitude.ToRadians().Value;



                // Absolute deltas suffice because the haversine terms below depend only on their
                // halves squared.
                double latitudeDeltaRadians = Math.Abs(destLatitudeRadians - latitudeRadians);
                double longitudeDeltaRadians = Math.Abs(destLongitudeRadians - longitudeRadians);

                double midLatitudeRadians = (latitudeRadians + destLatitudeRadians) / 2;

                // Radii are in kilometers, so the result is too. They give an eccentricity of
                // about 0.081.
                double earthsRadius = 6378.0; //km
                double ellipticalRadius = 6357.0; //km
                double eccentricity = Math.Sqrt(1 - (ellipticalRadius * ellipticalRadius) / (earthsRadius * earthsRadius));

                //Radius of curvature in prime vertical:
                double N1 = earthsRadius * (1 - (eccentricity * eccentricity)) / Math.Pow(1 - (eccentricity * eccentricity) * (Math.Sin(midLatitudeRadians) * (Math.Sin(midLatitudeRadians))), 1.5);
                // N1 is the meridian radius of curvature and N2 the prime-vertical one, both taken
                // at the mid-latitude.
                double N2 = earthsRadius / (Math.Sqrt(1 - (eccentricity * eccentricity) * (Math.Sin(midLatitudeRadians) * Math.Sin(midLatitudeRadians))));
                // N weights the two radii by the share of latitude versus longitude change. When
                // both deltas are zero, 0/0 makes N NaN.
                double N = N1 * (latitudeDeltaRadians / (latitudeDeltaRadians + longitudeDeltaRadians)) + N2 * (longitudeDeltaRadians / (latitudeDeltaRadians + longitudeDeltaRadians));

                //MAGICAL Δσ
                double Phi1 = Math.Sin(latitudeDeltaRadians / 2.0);
                double Lambda1 = Math.Sin(longitudeDeltaRadians / 2.0);
                double a = Math.Pow(Phi1, 2.0) + Math.Cos(latitudeRadians) * Math.Cos(destLatitudeRadians) * Math.Pow(Lambda1, 2.0);
                // Math.Min clamps a rounding excess above 1, which would make Asin return NaN.
                double deltaSigma = 2.0 * Math.Asin(Math.Min(1.0, Math.Sqrt(a)));
                double distance = N * deltaSigma;

                // NOTE: It is possible for this.Longitude and Destination.Longitude to be the same.
                //       So, distance would be zero in this case and we switch indeterminate (NaN)
                //       to Zero (0)
                if (double.IsNaN(distance)) { distance = 0.0; }
                // The result is in kilometers, and callers that need meters convert with ToMeters.
                return new Distance(distance, DistanceUnit.Kilometers); // http://gpsinformation.net/main/greatcircle.htm

            }
            catch (Exception e)
            {
                throw new GpsException("Error while calculating distance.", e);
            }
        }

        ///<summary>
        ///This method determines the distance between a starting point and a given destination.
        ///</summary>
        ///<param name="start">Position object representing starting point.</param>
        ///<param name="destination">Position object representing the final destination.</param>
        public static Distance DistanceTo(Position start, Position destination)
        {
            try
            {
                return start.DistanceTo(destination);
            }
            catch (GpsException e)
            {
                throw e;
            }
        }

        public Distance DistanceTo(Position destination, Speed speed, TimeSpan time)
        {
            double metersTravelled = speed.ToMetersPerSecond().Value * time.TotalSeconds;
            double metersToDestination;
            Distance absDistance = this.DistanceTo(destination).ToMeters();
            metersToDestination = absDistance.Value;
            // This is the distance left after travelling speed times time toward the destination.
            // It is negative once travel exceeds the distance, e.g. 1000 m away at 10 m/s for 150
            // s gives -500 m.
            return new Distance((metersToDestination - metersTravelled), DistanceUnit.Meters);
        }

        public static Distance DistanceTo(Position start, Position destination, Speed speed, TimeSpan time)
        {
            // Unlike the other static overloads, exceptions here are not wrapped, and a null start
            // throws NullReferenceException.
            return start.DistanceTo(destination, speed, time);
        }
    }
}
