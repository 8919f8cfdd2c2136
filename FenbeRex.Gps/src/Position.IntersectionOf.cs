using System;

namespace FenbeRex.Gps
{
    public partial class Position
    {

        /// <summary>
        /// This method determines the intersection between two bearings.
        /// </summary>
        /// <param name="firstBearing">Towards the end position.</param>
        /// <param name="secondPosition">Some place along the parallel.</param>
        /// <param name="secondBearing">Towards the end of the parallel.</param>
        /// <returns>Position object of the intersection between the two bearings.</returns>
        /// <version>1.5.2</version>
        public Position IntersectionOf(Angle firstBearing, Position secondPosition, Angle secondBearing)
        {
            // Tolerance for the ill-conditioned check below; the code compares against its square
            // root, about 3.16e-8.
            double eps = 1E-15;

            double radlat1 = this.Latitude.ToRadians().Value;
            double radlon1 = this.Longitude.ToRadians().Value;

            double radlat2 = secondPosition.Latitude.ToRadians().Value;
            double radlon2 = secondPosition.Longitude.ToRadians().Value;

            double brng13 = firstBearing.ToRadians().Value;
            double brng23 = secondBearing.ToRadians().Value;
            double dlon = radlon2 - radlon1;

            double dlat = radlat1 - radlat2;

            // Haversine angular distance between this position and secondPosition, in radians of
            // arc. Equal positions give 0, and the bearing formulas below then divide by zero.
            double dist12 = 2 * Math.Asin(Math.Sqrt(Math.Sin(dlat / 2) * Math.Sin(dlat / 2) + Math.Cos(radlat1) * Math.Cos(radlat2) * Math.Sin(dlon / 2) * Math.Sin(dlon / 2)));

            double brngA = 0;
            // Acos only covers 0..π, so the sign of the longitude difference picks the side. A
            // negative sine means secondPosition lies east and the bearing is acos itself;
            // otherwise it is 2π minus acos.
            if (Math.Sin(radlon1 - radlon2) < 0)
            {
                brngA = Math.Acos((Math.Sin(radlat2) - Math.Sin(radlat1) * Math.Cos(dist12)) / (Math.Sin(dist12) * Math.Cos(radlat1)));
            }
            else
            {
                brngA = 2 * Math.PI - Math.Acos((Math.Sin(radlat2) - Math.Sin(radlat1) * Math.Cos(dist12)) / (Math.Sin(dist12) * Math.Cos(radlat1)));
            }

            double brngB = 0;
            if (Math.Sin(radlon2 - radlon1) < 0)
            {
                brngB = Math.Acos((Math.Sin(radlat1) - Math.Sin(radlat2) * Math.Cos(dist12)) / (Math.Sin(dist12) * Math.Cos(radlat2)));
            }
            else
            {
                brngB = 2 * Math.PI - Math.Acos((Math.Sin(radlat1) - Math.Sin(radlat2) * Math.Cos(dist12)) / (Math.Sin(dist12) * Math.Cos(radlat2)));
            }

            // Wraps the difference into -π..π. For example, brng13 = 0.1 and brngA = 6.2 give
            // (-6.1 + 3π) % 2π - π ≈ 0.183.
            double alpha1 = (brng13 - brngA + 3 * Math.PI) % (2 * Math.PI) - Math.PI; // angle 2-1-3
            double alpha2 = (brngB - brng23 + 3 * Math.PI) % (2 * Math.PI) - Math.PI; // angle 1-2-3


            // IF Intersection is ill
            if ((Math.Sin(alpha1) * Math.Sin(alpha2)) <= Math.Sqrt(eps))
            {
                return null;
            }

            // The interior angles are used unsigned from here on; the sign was only needed for the
            // divergence test.
            alpha1 = Math.Abs(alpha1);
            alpha2 = Math.Abs(alpha2);


            double alpha3 = Math.Acos(Math.Sin(alpha1) * Math.Sin(alpha2) * Math.Cos(dist12) - Math.Cos(alpha1) * Math.Cos(alpha2));
            double dist13 = Math.Asin(Math.Sin(alpha2) * Math.Sin(dist12) / Math.Sin(alpha3));
            double radlat3 = Math.Asin(Math.Sin(radlat1) * Math.Cos(dist13) + Math.Cos(radlat1) * Math.Sin(dist13) * Math.Cos(brng13));
            double dlon13 = Math.Asin(Math.Sin(brng13) * Math.Sin(dist13) / Math.Cos(radlat3));
            double radlon3 = radlon1 + dlon13;

            // For example, 3.3 rad becomes (3.3 + 3π) % 2π - π ≈ -2.983 rad.
            radlon3 = (radlon3 + 3 * Math.PI) % (2 * Math.PI) - Math.PI;  // normalise to -180..+180°

            Latitude lat = new Latitude(radlat3 * 180.0 / Math.PI); // Convert intersection from Radians into Latitudes
            Longitude lon = new Longitude(radlon3 * 180.0 / Math.PI); // Convert intersection from Radians into Longitudes

            return new Position(lat, lon);
        }

        ///<summary>
        ///This static method returns the intersection of two coordinate bearings.
        ///</summary>
        ///<param name="firstPosition">First Position.</param>
        ///<param name="firstBearing">First Bearing.</param>
        ///<param name="secondPosition">Second Position.</param>
        ///<param name="secondBearing">Second Bearing.</param>
        ///<returns>New Position containing the coordinates of the intersection.</returns>
        ///<version>1.5.2</version>
        public static Position IntersectionOf(Position firstPosition, Angle firstBearing, Position secondPosition, Angle secondBearing)
        {
            // Any exception from the instance method reaches the caller; a null firstPosition
            // fails on this call.
            try
            {
                return firstPosition.IntersectionOf(firstBearing, secondPosition, secondBearing);
            }
            catch (GpsException e)
            {
                throw e;
            }
        }
    }
}
