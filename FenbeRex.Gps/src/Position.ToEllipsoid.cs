using System;

namespace FenbeRex.Gps
{
    public partial class Position
    {

        /// <summary>
        /// This method converts a Position to a new ellipsoid.
        /// </summary>
        /// <param name="ellipsoid">Ellipsoid to convert the current position to.</param>
        /// <returns>Returns a Position representing the current position converted to the passed-in Ellipsoid.</returns>
        /// <version>1.5.2</version>
        public Position ToEllipsoid(Ellipsoid ellipsoid)
        {
            // Only the ellipsoid's Type is used. Its constants are looked up again through
            // Geodesy, so the passed instance's own values play no part.
            return this.ToEllipsoid(ellipsoid.Type);
        }

        /// <summary>
        /// This method converts a Position to a new ellipsoid.
        /// </summary>
        /// <param name="ellipsoidType">EllipsoidType to convert the current position to.</param>
        /// <returns>Returns a Position representing the current position converted to the passed-in EllipsoidType.</returns>
        /// <version>1.5.2</version>
        public Position ToEllipsoid(EllipsoidType ellipsoidType)
        {
             // The position is first turned into a UtmPosition and then read back against the
             // target ellipsoid. Its accuracy and range are therefore those of that round trip.
             return this.ToUtmPosition().ToPosition(Geodesy.GetEllipsoid(ellipsoidType));
        }

        /// <summary>
        /// This static method converts a Position to a new ellipsoid.
        /// </summary>
        /// <param name="ellipsoid">Ellipsoid to convert the position to.</param>
        /// <returns>Returns a new Position object containing the coordinates of the given position converted to the passed-in Ellipsoid.</returns>
        /// <version>1.5.2</version>
        public static Position ToEllipsoid(Position value, Ellipsoid ellipsoid)
        {
            return ToEllipsoid(value, ellipsoid.Type);
        }

        /// <summary>
        /// This static method converts a Position to a new ellipsoid.
        /// </summary>
        /// <param name="ellipsoidType">EllipsoidType to convert the position to.</param>
        /// <returns>Returns a new Position object containing the coordinates of the given position converted to the passed-in EllipsoidType.</returns>
        /// <version>1.5.2</version>
        public static Position ToEllipsoid(Position value, EllipsoidType ellipsoidType)
        {
            return value.ToEllipsoid(ellipsoidType);
        }

    }
}
