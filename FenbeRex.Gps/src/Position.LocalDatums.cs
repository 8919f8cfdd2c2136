using System;

namespace FenbeRex.Gps
{
    /// <summary>
    /// Implementation of translation methods specific to the Position class.
    /// </summary>
    /// <version>1.2</version>
    public partial class Position
    {

        ///<summary>
        ///This method translates a given instance to a given Molodensky transform.
        ///</summary>
        ///<param name="sourceTransformType">Molodensky transform source type</param>
        ///<param name="targetTransformType">Molodensky transform target type</param>
        ///<version>1.3</version>
        ///<remarks>
        /// http://earth-info.nga.mil/GandG/coordsys/geodmodels/datums_and_grids.html
        /// http://geotiff.maptools.org/local_datum_info.html
        ///</remarks>
        public Position TranslateTo(MolodenskyTransformType sourceTransformType, MolodenskyTransformType targetTransformType)
        {
            // Both enum values are resolved to their constants through Geodesy before delegating
            // to the overload that does the work.
            return TranslateTo(Geodesy.GetMolodenskyTransform(sourceTransformType), Geodesy.GetMolodenskyTransform(targetTransformType));
        }
        
        ///<summary>
        ///This method translates a given instance to a given Molodensky transform.
        ///</summary>
        ///<param name="value">Position instance to be translated</param>
        ///<param name="sourceTransformType">Molodensky transform source type</param>
        ///<param name="targetTransformType">Molodensky transform target type</param>
        ///<version>1.3</version>
        ///<remarks>
        /// http://earth-info.nga.mil/GandG/coordsys/geodmodels/datums_and_grids.html
        /// http://geotiff.maptools.org/local_datum_info.html
        ///</remarks>
        public static Position TranslateTo(Position value, MolodenskyTransformType sourceTransformType, MolodenskyTransformType targetTransformType)
        {
            return value.TranslateTo(sourceTransformType, targetTransformType);
        }

        ///<summary>
        ///This method translates a given instance to a given Molodensky transform.
        ///</summary>
        ///<param name="value">Position instance to be translated</param>
        ///<param name="sourceTransform">Molodensky transform source constants</param>
        ///<param name="targetTransform">Molodensky transform target constants</param>
        ///<version>1.3</version>
        ///<remarks>
        /// http://earth-info.nga.mil/GandG/coordsys/geodmodels/datums_and_grids.html
        /// http://geotiff.maptools.org/local_datum_info.html
        ///</remarks>
        public static Position TranslateTo(Position value, MolodenskyTransform sourceTransform, MolodenskyTransform targetTransform)
        {
            return value.TranslateTo(sourceTransform, targetTransform);
        }


        ///<summary>
        ///This method translates a given instance to a given Molodensky transform.
        ///</summary>
        ///<param name="sourceTransform">Molodensky transform source constants</param>
        ///<param name="targetTransform">Molodensky transform target constants</param>
        ///<version>1.3</version>
        ///<remarks>
        /// http://earth-info.nga.mil/GandG/coordsys/geodmodels/datums_and_grids.html
        /// http://geotiff.maptools.org/local_datum_info.html
        ///</remarks>
        public Position TranslateTo(MolodenskyTransform sourceTransform, MolodenskyTransform targetTransform)
        {
            /*
             * http://earth-info.nga.mil/GandG/coordsys/geodmodels/datums_and_grids.html
             * http://geotiff.maptools.org/local_datum_info.html
             */
            try
            {
                // Height is fixed at zero, so (Rm + H) and (Ra + H) below reduce to the bare radii
                // and heights never affect the result.
                double H = 0.0;

                double aDiff = targetTransform.Datum.Ellipsoid.SemiMajorAxis.Value - sourceTransform.Datum.Ellipsoid.SemiMajorAxis.Value;
                double fDiff = targetTransform.Datum.Ellipsoid.Flattening - sourceTransform.Datum.Ellipsoid.Flattening;
                // Squared eccentricity of the source ellipsoid, e² = 2f − f². For f =
                // 1/298.257223563 this is about 0.00669438.
                double e2 = 2 * sourceTransform.Datum.Ellipsoid.Flattening - sourceTransform.Datum.Ellipsoid.Flattening * sourceTransform.Datum.Ellipsoid.Flattening;
                
                // Only the difference between the two transforms' offsets matters. Transforms with
                // equal offsets give a zero shift.
                double DX = -(targetTransform.DX - sourceTransform.DX);
                double DY = -(targetTransform.DY - sourceTransform.DY);
                double DZ = -(targetTransform.DZ - sourceTransform.DZ);

                double SinPhi = Math.Sin(this.Latitude.ToRadians().Value);
                double CosPhi = Math.Cos(this.Latitude.ToRadians().Value);
                double SinLambda = Math.Sin(this.Longitude.ToRadians().Value);
                double CosLambda = Math.Cos(this.Longitude.ToRadians().Value);

                double SinPhiSinPhi = SinPhi * SinPhi;
                // 1/(1 − f) equals a/b. Dividing by it in the latitude formula multiplies by b/a.
                double Recff = 1.0 / (1.0 - sourceTransform.Datum.Ellipsoid.Flattening);

                // Ra is the prime vertical radius of curvature and Rm the meridian radius, both on
                // the source ellipsoid at this latitude.
                double Ra = sourceTransform.Datum.Ellipsoid.SemiMajorAxis.Value / Math.Sqrt(1.0 - e2 * SinPhiSinPhi);
                double Rm = sourceTransform.Datum.Ellipsoid.SemiMajorAxis.Value * (1.0 - e2) / Math.Pow((1.0 - e2 * SinPhiSinPhi), (3.0 / 2.0));

                double dLat = 0.0;
                double dLon = 0.0;

                dLat = (-DX * SinPhi * CosLambda - DY * SinPhi * SinLambda + DZ * CosPhi + aDiff * (Ra * e2 * SinPhi * CosPhi / sourceTransform.Datum.Ellipsoid.SemiMajorAxis.Value) + fDiff * (Rm * Recff + Ra / Recff) * SinPhi * CosPhi) / (Rm + H);
                // Near the poles CosPhi approaches zero and dLon grows without bound. Double
                // division does not throw, so the catch below never sees this.
                dLon = (-DX * SinLambda + DY * CosLambda) / ((Ra + H) * CosPhi);

                // The formulas give radian offsets, which are added to the source coordinates to
                // get the translated position.
                dLat += this.Latitude.ToRadians().Value;
                dLon += this.Longitude.ToRadians().Value;

                double dLatDegrees = Radian.ToAngle(dLat).DecimalDegrees;
                double dLonDegrees = Radian.ToAngle(dLon).DecimalDegrees;

                return new Position((Latitude)dLatDegrees, (Longitude)dLonDegrees);
            }
            catch(Exception e)
            {
                // The original exception is kept as the inner exception.
                throw new GpsException("Error while converting position to another local datum.", e);
            }
        }
    }
}
