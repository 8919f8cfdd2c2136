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
    /// <para>http://mathforum.org/library/drmath/view/54680.html</para>
    /// </remarks>
    public partial class Position
    {

        /// <summary>
        /// Determines the initial bearing from the current position to a specified destination.
        /// </summary>
        /// <param name="destination">Position object representing the destination.</param>
        /// <version>1.5.2</version>
        /// <returns>An Azimuth object representing the initial bearing to the destination from the current position.</returns>
        public Azimuth InitialBearingTo(Position destination)
        {
            double y;
            double x;
            Azimuth angle;// In degrees

            try
            {
                // http://www.movable-type.co.uk/scripts/latlong.html
                y = Math.Sin(this.Longitude.ToRadians().Value - destination.Longitude.ToRadians().Value) * Math.Cos(destination.Latitude.ToRadians().Value);
                x = Math.Cos(this.Latitude.ToRadians().Value) * Math.Sin(destination.Latitude.ToRadians().Value) - Math.Sin(this.Latitude.ToRadians().Value) * Math.Cos(destination.Latitude.ToRadians().Value) * Math.Cos(this.Longitude.ToRadians().Value - destination.Longitude.ToRadians().Value);

                // y was built from start-minus-destination longitude, so it is negated to get the
                // bearing measured clockwise from north. Atan2 gives (-180°, 180°]; adding 360 and
                // taking % 360 maps it to [0, 360). For example, -90° becomes 270° and 45° stays
                // 45°.
                angle = new Azimuth(((Math.Atan2(-y, x) * 180.0 / Math.PI) + 360.0) % 360.0);
            }
            catch (Exception)
            {
                // Any failure, including a null destination, surfaces as GpsException without the
                // original exception attached.
                throw new GpsException("Error while calculating initial bearing.");
            }

            return angle;
        }

        /// <summary>
        /// Determines the initial bearing from a starting position to a specified destination.
        /// </summary>
        /// <version>1.5.2</version>
        /// <param name="start">Position object representing the current position.</param>
        /// <param name="destination">Position object representing the destination.</param>
        /// <returns>An Azimuth object representing the initial bearing to the destination from the start.</returns>
        public static Azimuth InitialBearingTo(Position start, Position destination)
        {
            return start.InitialBearingTo(destination);
        }
    }
}
