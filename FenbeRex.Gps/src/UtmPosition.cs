using System;
using System.Text;
using System.Globalization;

namespace FenbeRex.Gps
{
    /// <summary>
    /// Defines position information in the Universal Transverse Mercator coordinate format.
    /// </summary>
    public partial class UtmPosition
        : System.IFormattable
    {
        #region Private Members

        /// <summary>
        /// Easting and northing are always held in meters, because the setters convert.
        /// </summary>
        private Distance pNorthing;
        private Distance pEasting;
        private int pZoneNumber;
        private UtmZone pZoneLetter;
        /// <summary>
        /// Always rebuilt by the setters as number then letter, e.g. "32V".
        /// </summary>
        private string pZone;
        /// <summary>
        /// Only the type is kept. The Ellipsoid property looks the ellipsoid up on every read.
        /// </summary>
        private EllipsoidType pEllipsoidType;

        #endregion

        #region Public Events and Delegates

        /// <summary>Event raised for when the value of the <see cref="UtmPosition.Northing"/> property has changed.</summary>
        public event UtmPositionEventHandler NorthingChanged;

        /// <summary>Event raised for when the value of the <see cref="UtmPosition.Easting"/> property has changed.</summary>
        public event UtmPositionEventHandler EastingChanged;

        /// <summary>Event raised for when the value of the <see cref="UtmPosition.Zone"/> property has changed.</summary>
        public event UtmPositionEventHandler ZoneChanged;

        #endregion

        #region Operators

        /// <summary>Parses a value into a new instance of the UtmPosition type.</summary>
        public static explicit operator UtmPosition(string value)
        {
            // Uses the current culture. An invalid string throws GpsException, not
            // InvalidCastException.
            return Parse(value, CultureInfo.CurrentCulture);
        }

        /// <summary>Converts a UtmPosition value into the string (“g”) format which uses the current culture.</summary>
        public static implicit operator string(UtmPosition value)
        {
            // A null UtmPosition throws NullReferenceException here.
            return value.ToString("g", CultureInfo.CurrentCulture);
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a new <see cref="UtmPosition"/> object.
        /// </summary>
        /// <param name="zone">The zone identifier.</param>
        /// <param name="easting">The easting value.</param>
        /// <param name="northing">The northing value.</param>
        /// <param name="ellipsoidType">The ellipsoid that this UTM reference will use.</param>
        public UtmPosition(string zone, Distance easting, Distance northing, EllipsoidType ellipsoidType)
            : this(zone, easting, northing)
        {
            // Set after the three-argument constructor, which leaves the ellipsoid type at its
            // default.
            pEllipsoidType = ellipsoidType;
        }
        /// <summary>
        /// Instantiates a new <see cref="UtmPosition"/> object.
        /// </summary>
        /// <param name="zone">The zone identifier.</param>
        /// <param name="easting">The easting value.</param>
        /// <param name="northing">The northing value.</param>
        /// <param name="ellipsoid">The ellipsoid that this UTM reference will use.</param>
        public UtmPosition(string zone, Distance easting, Distance northing, Ellipsoid ellipsoid)
            : this(zone, easting, northing)
        {
            pEllipsoidType = ellipsoid.Type;
        }

        #endregion

        #region Overloaded Properties

        /// <summary>
        /// Gets a <see cref="UtmPosition"/> dynamic object containing the current position.
        /// </summary>
        public static UtmPosition CurrentPosition
        {
            get
            {
                return Receiver.CurrentUtmPosition;
            }
        }

        /// <summary>
        /// Gets or sets the ellipsoid model being used as a reference for this coordinate information.
        /// </summary>
        public Ellipsoid Ellipsoid
        {
            get
            {
                return Geodesy.GetEllipsoid(pEllipsoidType);
            }
            set
            {
                // Only the type is stored. The getter looks the ellipsoid up again by that type.
                pEllipsoidType = value.Type;
            }
        }

        #endregion

        #region Public Methods

        #region Clone

        /// <summary>
        /// Copies the current <see cref="UtmPosition"/> value into a new object.
        /// </summary>
        /// <returns>Returns a copy of the current <see cref="UtmPosition"/> object value.</returns>
        public UtmPosition Clone()
        {
            // The clone gets no event handlers. Its zone text is parsed again by the Zone setter.
            return new UtmPosition(this.Zone, this.Easting, this.Northing, this.Ellipsoid.Type);
        }

        #endregion

        #region SpeedTo

        /// <summary>
        /// Calculates the speed between the current <see cref="UtmPosition"/> value and a target.
        /// </summary>
        /// <param name="destination">The target <see cref="UtmPosition"/> that the velocity is being calculated to.</param>
        /// <param name="time">The amount of <see cref="TimeSpan"/> it took to travel between the two <see cref="UtmPosition"/> values.</param>
        /// <returns>Returns the <see cref="Speed"/> between the current <see cref="UtmPosition"/> and target.</returns>
        public Speed SpeedTo(UtmPosition destination, TimeSpan time)
        {
            // Both positions are converted to latitude/longitude, each with its own ellipsoid, so
            // they may lie in different zones.
            return Position.SpeedTo(ToPosition(), destination.ToPosition(), time);
        }
        /// <summary>
        /// Calculates the speed between the current <see cref="UtmPosition"/> value and a target.
        /// </summary>
        /// <param name="start">The starting <see cref="UtmPosition"/> that the velocity is being calculated from.</param>
        /// <param name="destination">The target <see cref="UtmPosition"/> that the velocity is being calculated to.</param>
        /// <param name="time">The amount of <see cref="TimeSpan"/> it took to travel between the two <see cref="UtmPosition"/> values.</param>
        /// <returns>Returns the <see cref="Speed"/> between the current <see cref="UtmPosition"/> and target.</returns>
        public static Speed SpeedTo(UtmPosition start, UtmPosition destination, TimeSpan time)
        {
            return start.SpeedTo(destination, time);
        }

        #endregion

        #region TimeTo

        /// <summary>
        /// Calculates the amount of time it would take for the current <see cref="UtmPosition"/> to reach a target.
        /// </summary>
        /// <param name="destination">The target <see cref="UtmPosition"/> that the time is being calculated to.</param>
        /// <param name="speed">The velocity of travel that's used for calculating the amount of time.</param>
        /// <returns>Returns the amount of <see cref="TimeSpan"/> that it would take to travel between both <see cref="UtmPosition"/> values at the speed specified.</returns>
        public TimeSpan TimeTo(UtmPosition destination, Speed speed)
        {
            return Position.TimeTo(ToPosition(), destination.ToPosition(), speed);
        }
        /// <summary>
        /// Calculates the amount of time it would take for the current <see cref="UtmPosition"/> to reach a target.
        /// </summary>
        /// <param name="start">The starting <see cref="UtmPosition"/> that the time is being calculated from.</param>
        /// <param name="destination">The target <see cref="UtmPosition"/> that the time is being calculated to.</param>
        /// <param name="speed">The velocity of travel that's used for calculating the amount of time.</param>
        /// <returns>Returns the amount of <see cref="TimeSpan"/> that it would take to travel between both <see cref="UtmPosition"/> values at the speed specified.</returns>
        public static TimeSpan TimeTo(UtmPosition start, UtmPosition destination, Speed speed)
        {
            return start.TimeTo(destination, speed);
        }

        #endregion

        #region DistanceTo

        /// <summary>
        /// Calculates the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> values.
        /// </summary>
        /// <param name="destination">The target that will be used for calculating the total <see cref="Distance"/>.</param>
        /// <returns>Returns a value that defines the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> values.</returns>
        public Distance DistanceTo(UtmPosition destination)
        {
            return Position.DistanceTo(ToPosition(), destination.ToPosition());
        }
        /// <summary>
        /// Calculates the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> values.
        /// </summary>
        /// <param name="value">The <see cref="UtmPosition"/> that contains the starting point.</param>
        /// <param name="destination">The target that will be used for calculating the total <see cref="Distance"/>.</param>
        /// <returns>Returns a value that defines the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> values.</returns>
        public static Distance DistanceTo(UtmPosition value, UtmPosition destination)
        {
            return value.DistanceTo(destination);
        }
        /// <summary>
        /// Calculates the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> values.
        /// </summary>
        /// <param name="destination">The target that will be used for calculating the total <see cref="Distance"/>.</param>
        /// <param name="speed">The velocity of travel that's used for calculating the amount of time.</param>
        /// <param name="time">The amount of <see cref="TimeSpan"/> it took to travel between the two <see cref="UtmPosition"/> values.</param>
        /// <returns>Returns a value that defines the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> and the target.</returns>
        public Distance DistanceTo(UtmPosition destination, Speed speed, TimeSpan time)
        {
            return Position.DistanceTo(ToPosition(), destination.ToPosition(), speed, time);
        }
        /// <summary>
        /// Calculates the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> values.
        /// </summary>
        /// <param name="start">The <see cref="UtmPosition"/> that contains the starting point.</param>
        /// <param name="destination">The target that will be used for calculating the total <see cref="Distance"/>.</param>
        /// <param name="speed">The velocity of travel that's used for calculating the amount of time.</param>
        /// <param name="time">The amount of <see cref="TimeSpan"/> it took to travel between the two <see cref="Position"/> values.</param>
        /// <returns>Returns a value that defines the total amount of <see cref="Distance"/> between the specified <see cref="UtmPosition"/> and the target.</returns>
        public static Distance DistanceTo(UtmPosition start, UtmPosition destination, Speed speed, TimeSpan time)
        {
            return start.DistanceTo(destination, speed, time);
        }

        #endregion

        #region TranslateTo

        /// <summary>
        /// Moves the position by the specified bearing and distance.
        /// </summary>
        /// <param name="start">The starting <see cref="UtmPosition"/> that contains the position to be converted.</param>
        /// <param name="bearing">The direction (or bearing) that the position will be translated towards.</param>
        /// <param name="distance">The amount, or translated distance, that will be added to the position.</param>
        /// <returns>Returns the resulting <see cref="UtmPosition"/> coordinates after the spatial translation.</returns>
        public static UtmPosition TranslateTo(UtmPosition start, Angle bearing, Distance distance)
        {
            return start.TranslateTo(bearing, distance);
        }
        /// <summary>
        /// Moves the position by the specified bearing and distance.
        /// </summary>
        /// <param name="bearing">The direction (or bearing) that the position will be translated towards.</param>
        /// <param name="distance">The amount, or translated distance, that will be added to the position.</param>
        /// <returns>Returns the resulting <see cref="UtmPosition"/> coordinates after the spatial translation.</returns>
        public UtmPosition TranslateTo(Angle bearing, Distance distance)
        {
            // Returns a new object and leaves this one unchanged; Translate moves this one
            // instead.
            return Position.TranslateTo(this.ToPosition(), bearing, distance).ToUtmPosition();
        }

        #endregion

        #region TranslateSurface

        /// <summary>
        /// Converts the position to a new ellipsoid by using three translated coordinates.
        /// </summary>
        /// <param name="value">The <see cref="UtmPosition"/> that holds the value being translated.</param>
        /// <param name="sourceTransformType">The type of <see cref="MolodenskyTransform"/> that will be used as the source.</param>
        /// <param name="targetTransformType">The type of <see cref="MolodenskyTransform"/> that will be used as the target.</param>
        /// <returns>Returns the translated surface position.</returns>
        public static UtmPosition TranslateTo(UtmPosition value, MolodenskyTransformType sourceTransformType, MolodenskyTransformType targetTransformType)
        {
            return value.TranslateTo(Geodesy.GetMolodenskyTransform(sourceTransformType), Geodesy.GetMolodenskyTransform(targetTransformType));
        }
        /// <summary>
        /// Converts the position to a new ellipsoid by using three translated coordinates.
        /// </summary>
        /// <param name="value">The <see cref="UtmPosition"/> that holds the value being translated.</param>
        /// <param name="sourceTransform">The source <see cref="MolodenskyTransform"/>.</param>
        /// <param name="targetTransform">The target <see cref="MolodenskyTransform"/>.</param>
        /// <returns>Returns the translated surface position.</returns>
        public static UtmPosition TranslateTo(UtmPosition value, MolodenskyTransform sourceTransform, MolodenskyTransform targetTransform)
        {
            return value.TranslateTo(sourceTransform, targetTransform);
        }
        /// <summary>
        /// Converts the position to a new ellipsoid by using three translated coordinates.
        /// </summary>
        /// <param name="sourceTransform">The source <see cref="MolodenskyTransform"/>.</param>
        /// <param name="targetTransform">The target <see cref="MolodenskyTransform"/>.</param>
        /// <returns>Returns the translated surface position.</returns>
        public UtmPosition TranslateTo(MolodenskyTransform sourceTransform, MolodenskyTransform targetTransform)
        {
            return Position.TranslateTo(this.ToPosition(), sourceTransform, targetTransform).ToUtmPosition();
        }
        /// <summary>
        /// Converts the position to a new ellipsoid by using three translated coordinates.
        /// </summary>
        /// <param name="sourceTransformType">The type of source <see cref="MolodenskyTransform"/>.</param>
        /// <param name="targetTransformType">The type of target <see cref="MolodenskyTransform"/>.</param>
        /// <returns>Returns a translated <see cref="UtmPosition"/> value.</returns>
        public UtmPosition TranslateTo(MolodenskyTransformType sourceTransformType, MolodenskyTransformType targetTransformType)
        {
            return Position.TranslateTo(ToPosition(), Geodesy.GetMolodenskyTransform(sourceTransformType), Geodesy.GetMolodenskyTransform(targetTransformType)).ToUtmPosition();
        }

        #endregion

        #region Translate

        /// <summary>
        /// Translates the location of the current <see cref="UtmPosition"/>.
        /// </summary>
        /// <param name="bearing">The direction (or bearing) that the position will be translated towards.</param>
        /// <param name="distance">The amount, or translated distance, that will be added to the position.</param>
        public void Translate(Angle bearing, Distance distance)
        {
            // Northing, Easting and Zone are set one at a time, each raising its own event. A
            // NorthingChanged handler therefore sees the new northing with the old easting and
            // zone.
            UtmPosition position = Position.TranslateTo(ToPosition(), bearing, distance).ToUtmPosition();
            this.Northing = position.Northing;
            this.Easting = position.Easting;
            this.Zone = position.Zone;
        }
        /// <summary>
        /// Translates the location of the current <see cref="UtmPosition"/>.
        /// </summary>
        /// <param name="bearing">The direction (or bearing) that the position will be translated towards.</param>
        /// <param name="distanceValue">The amount, or translated distance value, that will be added to the position.</param>
        /// <param name="distanceUnit">The <see cref="DistanceUnit"/> that defines the distance measurement.</param>
        public void Translate(double bearing, double distanceValue, DistanceUnit distanceUnit)
        {
            // The bearing is in decimal degrees, the same unit InitialBearingTo passes to Azimuth.
            this.Translate(new Azimuth(bearing), new Distance(distanceValue, distanceUnit));
        }

        #endregion

        #region IntersectionOf

        /// <summary>
        /// Calculates the point of intersection between two coordinate values.
        /// </summary>
        /// <param name="start">The starting <see cref="UtmPosition"/> value.</param>
        /// <param name="startBearing">The azimuthal value being used from the starting value.</param>
        /// <param name="destination">The target <see cref="UtmPosition"/> value.</param>
        /// <param name="destinationBearing">The azimuthal value being used from the target value.</param>
        /// <returns>Returns a new <see cref="UtmPosition"/> value that contains the geodesic coordinates of the intersection.</returns>
        public static UtmPosition IntersectionOf(UtmPosition start, Angle startBearing, UtmPosition destination, Angle destinationBearing)
        {
            return start.IntersectionOf(startBearing, destination, destinationBearing);
        }
        /// <summary>
        /// Calculates the point of intersection between two coordinate values.
        /// </summary>
        /// <param name="startBearing">The azimuthal value being used from the starting value.</param>
        /// <param name="destination">The target <see cref="UtmPosition"/> value.</param>
        /// <param name="destinationBearing">The azimuthal value being used from the target value.</param>
        /// <returns>Returns a new <see cref="UtmPosition"/> value that contains the geodesic coordinates of the intersection.</returns>
        public UtmPosition IntersectionOf(Angle startBearing, UtmPosition destination, Angle destinationBearing)
        {
            // The intersection is found in latitude/longitude and converted back to UTM.
            return Position.IntersectionOf(this.ToPosition(), startBearing, destination.ToPosition(), destinationBearing).ToUtmPosition();
        }

        #endregion

        #region InitialBearingTo

        /// <summary>
        /// Gets the initial bearing to a target position by using the easting and northing values.
        /// </summary>
        /// <param name="start">The starting <see cref="UtmPosition"/> that the bearing is being calculated from.</param>
        /// <param name="destination">The target position that the bearing is being calculated for.</param>
        /// <returns>Returns an <see cref="Azimuth"/> value that contains the angular bearing towards the target position.</returns>
        public static Azimuth InitialBearingTo(UtmPosition start, UtmPosition destination)
        {
            return start.InitialBearingTo(destination);
        }
        /// <summary>
        /// Gets the initial bearing to a target position by using the easting and northing values.
        /// </summary>
        /// <param name="destination">The target position that the bearing is being calculated for.</param>
        /// <returns>Returns an <see cref="Azimuth"/> value that contains the angular bearing towards the target position.</returns>
        public Azimuth InitialBearingTo(UtmPosition destination)
        {
            // Starts at 0, which is the result for a target due north or at the same point.
            Radian bearing = new Radian();

            double eastDifference = 0.0;
            double northDifference = 0.0;

            // A grid bearing from meter differences, measured clockwise from grid north.
            eastDifference = destination.Easting.Value - this.Easting.Value;
            northDifference = destination.Northing.Value - this.Northing.Value;

            // Straight north or south: 0 for north or no movement, pi (180°) for south. This
            // avoids dividing by a zero east difference.
            if ((eastDifference) == 0)
            {
                if ((northDifference) < 0)
                {
                    bearing.Value = Math.PI;
                }
            }
            else
            {
                // pi/2 minus the angle from east turns a math angle into a compass bearing. For
                // example, 100 m east and 100 m north give pi/2 − pi/4 = 45°.
                bearing.Value = (-(Math.Atan((northDifference) / (eastDifference))) + (Math.PI / 2));
            }
            // Atan only covers eastward directions, so westward targets need pi added. For
            // example, 100 m west and 100 m north give pi/2 + pi/4 + pi = 315°, and due west gives
            // 270°.
            if ((eastDifference) < 0)
            {
                bearing.Value = bearing.Value + Math.PI;
            }
            
            // The result lies from 0 up to, but not including, 360 degrees.
            return new Azimuth(bearing.ToAngle().DecimalDegrees);
        }

        #endregion

        #region ToEllipsoid

        /// <summary>
        /// Translates the current <see cref="UtmPosition"/> to the specified <see cref="Ellipsoid"/>.
        /// </summary>
        /// <param name="ellipsoid">The target <see cref="Ellipsoid"/>.</param>
        /// <returns>Returns the translated <see cref="UtmPosition"/>.</returns>
        public UtmPosition ToEllipsoid(Ellipsoid ellipsoid)
        {
            return this.ToEllipsoid(ellipsoid.Type);
        }
        /// <summary>
        /// Translates the current <see cref="UtmPosition"/> to the specified <see cref="EllipsoidType"/>.
        /// </summary>
        /// <param name="ellipsoidType">The target <see cref="EllipsoidType"/>.</param>
        /// <returns>Returns the translated <see cref="UtmPosition"/>.</returns>
        public UtmPosition ToEllipsoid(EllipsoidType ellipsoidType)
        {
            // Converts to latitude/longitude on the current ellipsoid, then projects that point
            // back to UTM on the target ellipsoid.
            return this.ToPosition().ToUtmPosition(Geodesy.GetEllipsoid(ellipsoidType), CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Translates the specified <see cref="UtmPosition"/> to the supplied <see cref="Ellipsoid"/>.
        /// </summary>
        /// <param name="value">The original <see cref="UtmPosition"/> value.</param>
        /// <param name="ellipsoid">The target <see cref="Ellipsoid"/>.</param>
        /// <returns>Returns the translated <see cref="UtmPosition"/>.</returns>
        public static UtmPosition ToEllipsoid(UtmPosition value, Ellipsoid ellipsoid)
        {
            return ToEllipsoid(value, ellipsoid.Type);
        }
        /// <summary>
        /// Translates the specified <see cref="UtmPosition"/> to the supplied <see cref="EllipsoidType"/>.
        /// </summary>
        /// <param name="value">The original <see cref="UtmPosition"/> value.</param>
        /// <param name="ellipsoidType">The target <see cref="EllipsoidType"/>.</param>
        /// <returns>Returns the translated <see cref="UtmPosition"/>.</returns>
        public static UtmPosition ToEllipsoid(UtmPosition value, EllipsoidType ellipsoidType)
        {
            return value.ToEllipsoid(ellipsoidType);
        }

        #endregion
        
        #region ToPosition

        /// <summary>
        /// Converts the specified value into latitude/longitude coordinates in decimal degrees.
        /// </summary>
        /// <returns>Returns a <see cref="Position"/> value that contains decimal degree coordinates.</returns>
        public Position ToPosition()
        {
            // Uses this position's own ellipsoid.
            return ToPosition(this.Ellipsoid);
        }
        /// <summary>
        /// Converts the specified value into latitude/longitude coordinates in decimal degrees.
        /// </summary>
        /// <param name="ellipsoidType">The <see cref="EllipsoidType"/> the new <see cref="Position"/> value will use.</param>
        /// <returns>Returns a <see cref="Position"/> value that contains decimal degree coordinates.</returns>
        public Position ToPosition(EllipsoidType ellipsoidType)
        {
            return ToPosition(Geodesy.GetEllipsoid(ellipsoidType));
        }
        /// <summary>
        /// Converts the specified value into latitude/longitude coordinates in decimal degrees.
        /// </summary>
        /// <param name="ellipsoid">The <see cref="Ellipsoid"/> the new <see cref="Position"/> value will use.</param>
        /// <returns>Returns a <see cref="Position"/> value that contains decimal degree coordinates.</returns>
        public Position ToPosition(Ellipsoid ellipsoid)
        {
            // The UTM scale factor on the central meridian. Easting, northing and the radius are
            // all in meters here.
            double UTMScaleFactor = 0.9996;
            double a = ellipsoid.EquatorialRadius.Value;
            double eccSquared = ellipsoid.EccentricitySquared;
            double eccPrimeSquared = 0.0;
            // e1 is derived from the eccentricity and feeds the footpoint latitude series below.
            double e1 = (1.0 - Math.Sqrt(1.0 - eccSquared)) / (1.0 + Math.Sqrt(1.0 - eccSquared));

            double N1 = 0.0;
            double T1 = 0.0;
            double C1 = 0.0;
            double R1 = 0.0;
            double D = 0.0;
            double M = 0.0;
            double longOrigin = 0.0;
            double mu = 0.0;
            double phi1Rad = 0.0;

            double x = 0.0;
            double y = 0.0;
            int zoneNumber = 0;

            x = Easting.Value;
            // Removes the false easting of 500000 m, so x is the distance from the zone's central
            // meridian, negative to the west.
            x = x - 500000.0;

            y = Northing.Value;

            zoneNumber = ZoneNumber;

            // Bands N to X lie north of the equator. Bands C to M carry a false northing of
            // 10000000 m, removed here; northing 6000000 in band H gives y = −4000000. This relies
            // on the enum names being the band letters.
            switch (ZoneLetter.ToString())
            {
                case "N":
                case "P":
                case "Q":
                case "R":
                case "S":
                case "T":
                case "U":
                case "V":
                case "W":
                case "X":
                    break;
                default:
                    y -= 10000000.0;
                    break;
            }

            // The zone's central meridian: zone 32 gives 31 × 6 − 180 + 3 = 9°, and zone 1 gives
            // −177°.
            longOrigin = (((double)zoneNumber) - 1) * 6 - 180 + 3;
            eccPrimeSquared = (eccSquared) / (1 - eccSquared);

            // Meridian arc length with the scale factor removed. mu is the matching rectifying
            // latitude in radians.
            M = y / UTMScaleFactor;
            mu = M / (a * (1 - eccSquared / 4 - 3 * eccSquared * eccSquared / 64 - 5 * eccSquared * eccSquared * eccSquared / 256));

            // The footpoint latitude: where the meridian arc equals M, before correcting for the
            // distance from the central meridian.
            phi1Rad = mu + (3 * e1 / 2 - 27 * e1 * e1 * e1 / 32) * Math.Sin(2 * mu)
                  + (21 * e1 * e1 / 16 - 55 * e1 * e1 * e1 * e1 / 32) * Math.Sin(4 * mu)
                  + (151 * e1 * e1 * e1 / 96) * Math.Sin(6 * mu);

            N1 = a / Math.Sqrt(1 - eccSquared * Math.Sin(phi1Rad) * Math.Sin(phi1Rad));
            T1 = Math.Tan(phi1Rad) * Math.Tan(phi1Rad);
            C1 = eccPrimeSquared * Math.Cos(phi1Rad) * Math.Cos(phi1Rad);
            R1 = a * (1 - eccSquared) / Math.Pow(1 - eccSquared * Math.Sin(phi1Rad) * Math.Sin(phi1Rad), 1.5);
            // D is the distance from the central meridian relative to the radius of curvature. The
            // series below are in powers of D, so they are most accurate near the central
            // meridian.
            D = x / (N1 * UTMScaleFactor);

            // The footpoint latitude minus a correction in even powers of D. At x = 0 the
            // correction is zero.
            Angle result1 = new Radian(phi1Rad - (N1 * Math.Tan(phi1Rad) / R1) * (D * D / 2 - (5 + 3 * T1 + 10 * C1 - 4 * C1 * C1 - 9 * eccPrimeSquared) * D * D * D * D / 24
                                                            + (61 + 90 * T1 + 298 * C1 + 45 * T1 * T1 - 252 * eccPrimeSquared - 3 * C1 * C1) * D * D * D * D * D * D / 720)).ToAngle();

            double latitude = result1.DecimalDegrees;

            // The longitude offset from the central meridian, in odd powers of D and zero at x =
            // 0.
            Angle result2 = new Radian((D - (1 + 2 * T1 + C1) * D * D * D / 6 + (5 - 2 * C1 + 28 * T1 - 3 * C1 * C1 + 8 * eccPrimeSquared + 24 * T1 * T1)
                                                          * D * D * D * D * D / 120) / Math.Cos(phi1Rad)).ToAngle();

            // For example, easting 500000 in zone 32 gives exactly 9°.
            double longitude = longOrigin + result2.DecimalDegrees;

            return new Position((Latitude)latitude, (Longitude)longitude, ellipsoid);
        }
        /// <summary>
        /// Converts the specified value into latitude/longitude coordinates in decimal degrees.
        /// </summary>
        /// <param name="value">The <see cref="UtmPosition"/> to be converted.</param>
        /// <returns>Returns a <see cref="Position"/> value that contains decimal degree coordinates.</returns>
        public static Position ToPosition(UtmPosition value)
        {
            return value.ToPosition();
        }
        /// <summary>
        /// Converts the specified value into latitude/longitude coordinates in decimal degrees.
        /// </summary>
        /// <param name="value">The <see cref="UtmPosition"/> to be converted.</param>
        /// <param name="ellipsoidType">The <see cref="EllipsoidType"/> the new <see cref="Position"/> value will use.</param>
        /// <returns>Returns a <see cref="Position"/> value that contains decimal degree coordinates.</returns>
        public static Position ToPosition(UtmPosition value, EllipsoidType ellipsoidType)
        {
            return value.ToPosition(Geodesy.GetEllipsoid(ellipsoidType));
        }

        #endregion

        #region Equals

        /// <summary>
        /// Determines whether the supplied value is equal to its cartesean coordinates.
        /// </summary>
        /// <param name="value">The cartesean coordinates to compare.</param>
        public bool Equals(string value)
        {
            // Parsed with the current culture. A string that does not parse throws GpsException
            // instead of returning false.
            UtmPosition position = new UtmPosition(value);
            return this.Equals(position);
        }
        /// <summary>
        /// Determines whether the supplied value is equal to its UTM coordinates.
        /// </summary>
        /// <param name="zoneLetter">The zone letter value to compare.</param>
        /// <param name="easting">The easting value to compare.</param>
        /// <param name="northing">The northing value to compare.</param>
        public bool Equals(UtmZone zoneLetter, double easting, double northing)
        {
            return this.Equals(zoneLetter, easting, northing, 4);
        }
        /// <summary>
        /// Determines whether the supplied value is equal to its UTM coordinates.
        /// </summary>
        /// <param name="zoneLetter">The zone letter value to compare.</param>
        /// <param name="easting">The easting value to compare.</param>
        /// <param name="northing">The northing value to compare.</param>
        public bool Equals(UtmZone zoneLetter, double easting, double northing, int decimals)
        {
            // Keeps this position's zone number, so only the letter, easting and northing given
            // are compared.
            return this.Equals(new UtmPosition(this.ZoneNumber.ToString() + zoneLetter.ToString(), easting, northing), decimals);
        }

        /// <summary>Determines whether the supplied value is equal to its UtmPosition information.</summary>
        /// <param name="value">The UtmPosition information to compare.</param>
        public bool Equals(UtmPosition value)
        {
            // Zone number and letter must match exactly. Easting and northing are compared to four
            // decimals, i.e. 0.1 mm in meters. value must not be null.
            return ((this.ZoneNumber == value.ZoneNumber) && (this.ZoneLetter == value.ZoneLetter) && (this.Northing.Equals(value.Northing, 4) && this.Easting.Equals(value.Easting, 4)));
        }
        /// <summary>Determines whether the supplied value is equal to its UtmPosition information.</summary>
        /// <param name="value">The UtmPosition information to compare.</param>
        /// <param name="decimals">The number of decimals to use for comparison.</param>
        public bool Equals(UtmPosition value, int decimals)
        {
            return ((this.ZoneNumber == value.ZoneNumber) && (this.ZoneLetter == value.ZoneLetter) && (this.Northing.Equals(value.Northing, decimals) && this.Easting.Equals(value.Easting, decimals)));
        }

        /// <summary>
        /// Determines whether the object value is equal to this value type.
        /// </summary>
        /// <param name="value">The <see cref="Object"/> to compare.</param>
        /// <returns>Returns <b>True</b> if equal, or <b>False</b> if not equal.</returns>
        public override bool Equals(object value)
        {
            // null and other types give false.
            return ((value is UtmPosition) && (this.Equals((UtmPosition)value)));
        }

        #endregion

        #region GetHashCode

        /// <summary>
        /// Gets the hash code value for this value type.
        /// </summary>
        /// <returns>Returns an integer containing a hash code for this value type.</returns>
        public override int GetHashCode()
        {
            // Rounded to the four decimals the default Equals uses. The zone number is left out,
            // so zones differing only by number share hash codes.
            int zone = this.ZoneLetter.GetHashCode();
            int easting = Math.Round(this.Easting.ToMeters().Value, 4).GetHashCode();
            int northing = Math.Round(this.Northing.ToMeters().Value, 4).GetHashCode();
            return (zone ^ easting ^ northing);
        }

        #endregion

        #region Parse

        /// <summary>
        /// Converts the specified value into a UtmPosition coordinate.
        /// </summary>
        /// <param name="value">A string value that contains the position values to be parsed.</param>
        /// <returns>Returns a new instance of the UtmPosition type.</returns>
        public static UtmPosition Parse(string value)
        {
            return Parse(value, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Converts the specified value into a UtmPosition coordinate.
        /// </summary>
        /// <param name="value">A string value that contains the position values to be parsed.</param>
        /// <param name="formatProvider">A IFormatProvider value that indicates to the method how the information should be parsed.</param>
        /// <returns>Returns a new instance of the UtmPosition type.</returns>
        public static UtmPosition Parse(string value, IFormatProvider formatProvider)
        {
            // Null or empty throws ArgumentNullException directly. Every later failure is wrapped
            // in GpsException by the catch below.
            if (value == null || value.Length == 0)
                throw new ArgumentNullException("value", "The Parse method requires a decimal or sexagesimal measurement.");

            try
            {
                Distance easting = new Distance(0.0, DistanceUnit.Meters);
                Distance northing = new Distance(0.0, DistanceUnit.Meters);
                int zoneNumber = 0;
                string zoneLetter = "";
                string zone = "";
                bool zoneLetterFound = false;
                bool zoneFound = false;
                bool eastingFound = false;
                int x = 0;

                // Cleanup the data string
                value = value.ToUpper(CultureInfo.InvariantCulture).Replace(",", " ").Replace("METERS", "").Replace("METRES", "").Replace("ZONE", "").Replace("  ", " ").Trim();

                // Straighten up formats like: S12 012345 012345 - remove the space separators
                value = value.Replace(" A", "A").Replace(" B", "B").Replace(" C", "C").Replace(" D", "D");
                // Every space before a letter is removed, joining letters to the preceding word:
                // "32 V 297351 E 6700586 N" becomes "32V 297351E 6700586N". The cleanup above has
                // already removed METERS, METRES and ZONE.
                value = value.Replace(" E", "E").Replace(" F", "F").Replace(" G", "G").Replace(" H", "H");
                value = value.Replace(" I", "I").Replace(" J", "J").Replace(" K", "K").Replace(" L", "L");
                value = value.Replace(" M", "M").Replace(" N", "N").Replace(" O", "O").Replace(" P", "P");
                value = value.Replace(" Q", "Q").Replace(" R", "R").Replace(" S", "S").Replace(" T", "T");
                value = value.Replace(" U", "U").Replace(" V", "V").Replace(" W", "W").Replace(" X", "X");
                value = value.Replace(" Y", "Y").Replace(" Z", "Z");
                // A lone leading letter is joined to the next word, so "S 12 012345 012345"
                // becomes "S12 012345 012345". A value that is empty or one character long after
                // cleanup throws here and is reported as GpsException.
                if ((char.IsLetter(value.ToCharArray()[0])) && (value.Substring(1, 1) == " "))
                    value = value.Replace(value.Substring(0, 2), value.Substring(0, 1));

                // Determine how many spaces are in the value
                string[] words = value.Split(' ');

                // At most three words: zone, easting and northing, in any order.
                if (words.Length >= 4)
                    throw new ArgumentException("Only three individual words are allowed during UTM parsing.  Use a three-word format such as \"S12 012345 012345\".");
                
                // Analyze the word information
                x = 0;
                StringBuilder sb = new StringBuilder();
                foreach (string s in words)
                {
                    // Words are classified by length. One character is skipped, two or three are
                    // the zone, and four or more are a coordinate. A coordinate shorter than four
                    // characters, such as "500", is taken for a second zone and rejected.
                    switch(s.Length)
                    {
                        case 1:
                            // Single characters are ignored
                            break;
                        #region Zone Identifier
                        case 2:
			            case 3:
                            // This check means sb is only ever filled from one word.
                            if (zoneFound)
                                throw new ArgumentException("Zone information can only be specified once in a UTM coordinate");

                            for (x = 0; x <= (s.Length - 1); x++)
                            {
                                if (char.IsLetter(s[x]))
                                {
                                    if (zoneLetterFound)
                                        throw new ArgumentException("Invalid UTM zone information was encountered.");
                                    else
                                    {
                                        zoneLetterFound = true;
                                        zoneLetter = s.Substring(x, 1);
                                    }
                                }
                                else if (char.IsNumber(s, x))
                                    sb.Append(s.Substring(x, 1));
                                else
                                    throw new ArgumentException("Invalid UTM zone characters were encountered.  Only one character is allowed for a zone letter.");
                            }

                            string strZone = sb.ToString();

                            if (strZone.Length == 0)
                                throw new ArgumentException("No zone number could be extracted during parsing.  A UtmPosition cannot be created.");
                            else
                                zoneNumber = Convert.ToInt32(strZone, formatProvider);

                            // Built letter first, e.g. "V32"; the Zone setter accepts either order
                            // and stores "32V". With no zone word, zone stays empty and the Zone
                            // setter rejects it.
                            zone = zoneLetter + zoneNumber.ToString();
                            zoneFound = true;
                            break;
                        #endregion
                        #region Northing/Easting Coordinates
                        default:
                            // A word containing E is the easting and one containing N is the
                            // northing. Unlabeled words go to the easting unless it is already
                            // set, then to the northing. A missing coordinate stays 0 m.
                            bool currentDatumIsEasting = false;

                            // See if the letters N or E are included
                            if (s.IndexOf("E") != -1)
                            {
                                // The datum being parsed is Easting
                                currentDatumIsEasting = true;
                            }
                            else if (s.IndexOf("N") != -1)
                            {
                                // The datum being parsed is Northing
                                currentDatumIsEasting = false;
                            }
                            else if (eastingFound)
                            {
                                // The Easting was already indicated as having been encountered, so this must be a Northing
                                currentDatumIsEasting = false;
                            }
                            else
                            {
                                // The datum wasn't determined, so default this to Easting
                                currentDatumIsEasting = true;
                            }

                            // The letters N, E and M are stripped before parsing with
                            // formatProvider, so "297351E" gives 297351.
                            string strX = s.Replace("N", "").Replace("E", "").Replace("M", "");

                            if (currentDatumIsEasting)
                            {
                                easting = new Distance(Double.Parse(strX, formatProvider), DistanceUnit.Meters);
                                eastingFound = true;
                            }
                            else
                                northing = new Distance(Double.Parse(strX, formatProvider), DistanceUnit.Meters);

                            break;
                    #endregion
                    }
                }

                // The property setters check the zone and convert the distances. Their exceptions
                // are wrapped in GpsException too.
                return new UtmPosition(zone, easting, northing);
            }
            catch (Exception ex)
            {
                throw new GpsException("A new UTM position object could not be created because the specified value was invalid.", ex);
            }
        }

        #endregion

        #region ToString

        /// <summary>
        /// Returns a string containing the current UtmPosition value.
        /// </summary>
        /// <returns>Returns a string value in the general format.</returns>
        /// <remarks>Returns values in the following format: ZZZ EEEEEE.EEE NNNNNN.NNN (zone, easting and northing in meters).</remarks>
        public override string ToString()
        {
            return this.ToString("g", CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Returns a string containing the current UtmPosition value.
        /// </summary>
        /// <param name="format">An UtmPosition format character, or one that supports custom format specifiers, which indicates to the method how it should convert the current value into its string representation.</param>
        /// <returns>Returns a string value containing the current UtmPosition value.</returns>
        public string ToString(string format)
        {
            return this.ToString(format, CultureInfo.CurrentCulture);
        }
        /// <summary>
        /// Returns a string containing the current UtmPosition value.
        /// </summary>
        /// <param name="format">An UtmPosition format character, or one that supports custom format specifiers, which indicates to the method how it should convert the current value into its string representation.</param>
        /// <param name="formatProvider">An IFormatProvider value that indicates to the method how the value should be formatted.</param>
        /// <returns>Returns a string value containing the current UtmPosition value.</returns>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // Outside the try: a provider that is not a CultureInfo throws InvalidCastException.
            // null formats with the current culture.
            CultureInfo dataCulture = (CultureInfo)formatProvider;
            int indexBegin = 0;
            int indexEnd = 0;
            string formatToReplace = null;
            string formatToApply = null;

            try
            {
                // Case-insensitive. null and "g" both mean "ZZZ EEEEEE.EEE NNNNNN.NNN".
                format = (format ?? "G").ToUpper(CultureInfo.InvariantCulture).Trim();
                if (format == "G")
                    format = "ZZZ EEEEEE.EEE NNNNNN.NNN";

                // Everything from the first to the last E is one placeholder, with each E becoming
                // a 0 of a numeric format. "EEEEEE.EEE" becomes "000000.000", so 297351 prints as
                // "297351.000" with the culture's separator.
                indexBegin = format.IndexOf("E");
                if (indexBegin > -1)
                {
                    indexEnd = format.LastIndexOf("E");
                    formatToReplace = format.Substring(indexBegin, (indexEnd - indexBegin) + 1);
                    formatToApply = formatToReplace.Replace("E", "0");
                    format = format.Replace(formatToReplace, this.Easting.ToMeters().Value.ToString(formatToApply, dataCulture));
                }

                indexBegin = format.IndexOf("N");
                if (indexBegin > -1)
                {
                    indexEnd = format.LastIndexOf("N");
                    formatToReplace = format.Substring(indexBegin, (indexEnd - indexBegin) + 1);
                    formatToApply = formatToReplace.Replace("N", "0");
                    format = format.Replace(formatToReplace, this.Northing.ToMeters().Value.ToString(formatToApply, dataCulture));
                }

                // The zone goes in last because its letter can be E or N (e.g. "31N") and would
                // otherwise be taken for a placeholder. The whole zone text replaces the Z run,
                // whatever the run's length.
                indexBegin = format.IndexOf("Z");
                if (indexBegin > -1)
                {
                    indexEnd = format.LastIndexOf("Z");
                    formatToReplace = format.Substring(indexBegin, (indexEnd - indexBegin) + 1);
                    format = format.Replace(formatToReplace, this.Zone);
                }

                return format;
            }
            catch (Exception ex)
            {
                throw new FormatException("The UTM position information could not be formatted into a string value.", ex);
            }
        }

        #endregion

        #endregion
    }
}
