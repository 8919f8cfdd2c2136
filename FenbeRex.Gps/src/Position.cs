/*
 * Holds a latitude, longitude and ellipsoid type, defaulting to 0, 0 on WGS 1984. The constructors
 * build Latitude and Longitude values and chain to the two-argument constructor, which assigns
 * through the property setters; overloads that take an ellipsoid record only its type. Each setter
 * ignores an equal value, throws when the instance is flagged immutable, stores the value and
 * raises change events, routing handler exceptions to ErrorOccurred. Parse and ToString share the
 * culture's list separator, so formatted text divides back into latitude and longitude at the same
 * point.
 */
using System;
using System.Globalization;

namespace FenbeRex.Gps
{
    /// <summary>
    /// Class representing a World Geodetic System (WGS-84 by default)
    /// latitude and longitude position
    /// </summary>
    /// <version>1.5</version>
    /// <remarks>
    /// http://gpsinformation.net/main/greatcircle.htm
    /// </remarks>
    public partial class Position : IFormattable
    {

        #region Private Variables

        /// <summary>
        /// Set only by the internal constructor; the Latitude and Longitude setters throw while it
        /// is true.
        /// </summary>
        private bool pIsImmutable = false;

        /// <summary>
        /// These defaults give the parameterless constructor a position at latitude 0, longitude 0.
        /// The setters compare against them, so assigning an equal value in a constructor changes
        /// nothing and raises nothing.
        /// </summary>
        private Latitude pLatitude = new Latitude(0.0);
        private Longitude pLongitude = new Longitude(0.0);
        /// <summary>
        /// Only the type is stored; the Ellipsoid property rebuilds the full ellipsoid from it.
        /// </summary>
        private EllipsoidType pEllipsoidType = EllipsoidType.Wgs1984;

        #endregion

        #region Class Constructors

        public Position()
            : base()
        { }

        public Position(Latitude latitude, Longitude longitude)
        {
            // Goes through the properties, so the equality and immutability checks apply. No
            // handlers can be attached yet, so no events fire here.
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        // Create an "immutable" position for use as a singleton, such as the North/South poles.
        internal Position(Latitude latitude, Longitude longitude, bool isImmutable)
            : this(latitude, longitude)
        {
            // Set only after the chained constructor has assigned latitude and longitude; setting
            // it first would make those setters throw for any value other than the 0 defaults.
            pIsImmutable = isImmutable;
        }

        public Position(Latitude latitude, Longitude longitude, Ellipsoid ellipsoid)
            : this(latitude, longitude)
        {
            // Only the ellipsoid's type is kept, so a custom Ellipsoid is later resolved by type
            // through Geodesy.GetEllipsoid.
            this.SetEllipsoid(ellipsoid.Type);
        }

        public Position(Latitude latitude, Longitude longitude, EllipsoidType ellipsoidType)
            : this(latitude, longitude)
        {
            this.SetEllipsoid(ellipsoidType);
        }


        public Position(string latitude, string longitude)
            : this(new Latitude(latitude), new Longitude(longitude))
        { }


        public Position(string value)
        {
            // Only latitude and longitude are copied from the parsed result. The ellipsoid stays
            // at the WGS 1984 default, and bad text surfaces as the GpsException thrown by Parse.
            Position p = Position.Parse(value, CultureInfo.CurrentCulture);
            this.Latitude = p.Latitude;
            this.Longitude = p.Longitude;
        }

        public Position(string latitude, string longitude, Ellipsoid ellipsoid)
            : this(latitude, longitude)
        {
            this.SetEllipsoid(ellipsoid.Type);
        }


        public Position(double latitude, LatitudeHemisphere latitudeHemisphere, double longitude, LongitudeHemisphere longitudeHemisphere)
            : this(new Latitude(latitude, latitudeHemisphere), new Longitude(longitude, longitudeHemisphere))
        { }


        public Position(double latitude, LatitudeHemisphere latitudeHemisphere, double longitude, LongitudeHemisphere longitudeHemisphere, EllipsoidType ellipsoidType)
            : this(latitude, latitudeHemisphere, longitude, longitudeHemisphere)
        {
            this.SetEllipsoid(ellipsoidType);
        }

        public Position(int latitudeHours, int latitudeMinutes, double latitudeSeconds, int LongitudeHours, int LongitudeMinutes, double LongitudeSeconds)
            : this(new Latitude(latitudeHours, latitudeMinutes, latitudeSeconds), new Longitude(LongitudeHours, LongitudeMinutes, LongitudeSeconds))
        { }

        public Position(
            int latitudeHours, int latitudeMinutes, double latitudeSeconds, LatitudeHemisphere latitudeHemisphere,
            int longitudeHours, int longitudeMinutes, double longitudeSeconds, LongitudeHemisphere longitudeHemisphere)
            : this(new Latitude(latitudeHours, latitudeMinutes, latitudeSeconds, latitudeHemisphere), new Longitude(longitudeHours, longitudeMinutes, longitudeSeconds, longitudeHemisphere))
        { }

        public Position(
            int latitudeHours, int latitudeMinutes, double latitudeSeconds, LatitudeHemisphere latitudeHemisphere,
            int longitudeHours, int longitudeMinutes, double longitudeSeconds, LongitudeHemisphere longitudeHemisphere, EllipsoidType ellipsoidType)
            : this(latitudeHours, latitudeMinutes, latitudeSeconds, latitudeHemisphere, longitudeHours, longitudeMinutes, longitudeSeconds, longitudeHemisphere)
        {
            this.SetEllipsoid(ellipsoidType);
        }

        public Position(int latitudeHours, double latitudeMinutes, LatitudeHemisphere LatitudeHemisphere,
            int longitudeHours, double longitudeMinutes, LongitudeHemisphere longitudeHemisphere)
            : this(new Latitude(latitudeHours, latitudeMinutes, LatitudeHemisphere), new Longitude(longitudeHours, longitudeMinutes, longitudeHemisphere))
        { }

        public Position(int latitudeHours, double latitudeMinutes, LatitudeHemisphere latitudeHemisphere,
            int longitudeHours, double longitudeMinutes, LongitudeHemisphere longitudeHemisphere, EllipsoidType ellipsoidType)
            : this(latitudeHours, latitudeMinutes, latitudeHemisphere, longitudeHours, longitudeMinutes, longitudeHemisphere)
        {
            this.SetEllipsoid(ellipsoidType);
        }

        #endregion

        #region Class Events

        // Define in a Synchronizable manner
        public event PositionEventHandler PositionChanged;
        /// <summary>
        /// LatitudeChanged and LongitudeChanged fire only from their own setter, after
        /// PositionChanged. ErrorOccurred receives any exception thrown by these handlers.
        /// </summary>
        public event LatitudeEventHandler LatitudeChanged;
        public event LongitudeEventHandler LongitudeChanged;
        public event ErrorEventHandler ErrorOccurred;

        #endregion

        #region Class Conversion Operators

        /// <summary>
        /// Converts the specified String representation into a Position using the current culture.
        /// </summary>
        /// <param name="value"></param>
        /// <remarks>
        /// Latitude and longitude values are comma delimited using the current culture.
        /// </remarks>
        /// <returns></returns>
        public static explicit operator Position(string value)
        {
            // Parse failures surface as GpsException, so the cast throws rather than yielding
            // null.
            return Position.Parse(value, CultureInfo.CurrentCulture);
        }

        public static implicit operator string(Position value)
        {
            // Produces the same "g" text as ToString(). A null Position throws here because
            // ToString is called on it.
            return value.ToString("g", CultureInfo.CurrentCulture);
        }

        #endregion

        #region Property Definitions

        /// <version>1.5</version>
        public bool IsImmutable { get { return pIsImmutable; } }


        public Latitude Latitude
        {
            get { return pLatitude; }
            set
            {
                // Equality is checked before immutability, so assigning an unchanged value to a
                // pole or other immutable instance returns quietly instead of throwing.
                if (pLatitude.Equals(value)) { return; }
                if (pIsImmutable) { throw new GpsException("This value is read-only and cannot be altered."); }
                pLatitude = value;
                try
                {
                    // PositionChanged is raised before LatitudeChanged. If a PositionChanged
                    // handler throws, LatitudeChanged is skipped for this assignment, but the new
                    // value is already stored.
                    if (this.PositionChanged != null) { this.PositionChanged(this, new PositionEventArgs(this)); };
                    if (this.LatitudeChanged != null) { this.LatitudeChanged(this, new LatitudeEventArgs(this.pLatitude)); };
                }
                catch (Exception e)
                {
                    // Handler exceptions are wrapped and passed to ErrorOccurred. With no
                    // subscriber they are dropped, and the setter returns normally.
                    if (this.ErrorOccurred != null)
                    {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", e)));
                    }
                }
            }
        }

        public Longitude Longitude
        {
            get { return pLongitude; }
            set 
            {
                // Uses the same order of checks and events as the Latitude setter, with
                // LongitudeChanged in place of LatitudeChanged.
                if (pLongitude.Equals(value)) { return; }
                if (pIsImmutable) { throw new GpsException("This value is read-only and cannot be altered."); }
                pLongitude = value;
                try
                {
                    if (this.PositionChanged != null) { this.PositionChanged(this, new PositionEventArgs(this)); };
                    if (this.LongitudeChanged != null) { this.LongitudeChanged(this, new LongitudeEventArgs(this.pLongitude)); };
                }
                catch(Exception e)
                {
                    if (this.ErrorOccurred != null) 
                    {
                        this.ErrorOccurred(this, new ErrorEventArgs(new GpsException("User application raised an error during a GPS event handler.", e)));
                    }
                }
            }
        }

        public override string ToString()
        {
            return this.ToString("g", CultureInfo.CurrentCulture);
        }

        public string ToString(string format)
        {
            return this.ToString(format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent String representation using the specified culture-specific format information.
        /// </summary>
        /// <param name="format"><b>g</b> (default): decimal degrees value followed by hemisphere letter. (Ex: 40.4166666666667N, 100W) (Supports: All) | <b>Decimal</b>: Returns unsigned double. (Supports: Azimuth, Latitude, Longitude) | <b>DMS</b> (Supports: All)</param>
        /// <param name="formatProvider">CultureInfo: Represents region/language specific settings. Defaults to CultureInfo.CurrentCulture.</param>
        /// <returns>String</returns>
        /// <version>1.5.3</version>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            // A provider that is null or is not a CultureInfo falls back to the current culture.
            CultureInfo culture = formatProvider as CultureInfo ?? CultureInfo.CurrentCulture;

            // The parts are joined with the culture's list separator, which is the character Parse
            // splits on.
            return this.Latitude.ToString(format, culture) + culture.TextInfo.ListSeparator + this.Longitude.ToString(format, culture);
        }

        #endregion

        public Ellipsoid Ellipsoid
        {
            // Resolved from the stored type on every read; nothing is cached.
            get { return Geodesy.GetEllipsoid(pEllipsoidType); }
        }

        #region Public Static Methods
        ///<summary>
        ///Converts the value of specified String representation into a Position.
        ///Culture-specific format information is taken from CultureInfo.CurrentCulture.
        ///</summary>
        ///<param name="value">
        ///A string representation of the Position.
        ///</param>
        public static Position Parse(string value)
        {
            return Position.Parse(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Converts the specified string to its Position equivalent using the specified system of culture-specific format information.
        /// </summary>
        /// <param name="value">String: A string representation of the Position.</param>
        /// <param name="culture">CultureInfo: Represents region/language specific settings.</param>
        /// <version>1.5.3</version>
        /// <returns>Position</returns>
        public static Position Parse(string value, CultureInfo culture)
        {
            string[] values = new string[2];

            try
            {
                // Convert.ToChar throws unless the culture's list separator is a single character.
                // Extra separators yield more than two parts, and only the first two are used.
                values = value.Split(Convert.ToChar(culture.TextInfo.ListSeparator, culture));

                // Fewer than two parts, a null value or an unparsable part throws. The catch below
                // rewraps that exception as a GpsException, with the original as the inner
                // exception.
                return new Position(Latitude.Parse(values[0], culture), Longitude.Parse(values[1], culture));
            }
            catch (Exception e)
            {
                throw new GpsException("A new position object could not be created because the specified latitude and longitude values are missing or invalid.", e);
            }
        }
        #endregion

        #region Accessors
        protected void SetEllipsoid(EllipsoidType value)
        {
            // Changes only the stored type; no change event is raised.
            pEllipsoidType = value;
        }

        protected void SetEllipsoid(Ellipsoid value)
        {
            pEllipsoidType = value.Type;
        }
        #endregion


        /// <version>1.5</version>
        public Position Clone()
        {
            // Copies the decimal degrees and ellipsoid type through the public constructor. A
            // clone of an immutable pole is therefore mutable, and it carries none of the
            // original's event subscribers.
            return new Position((Latitude)this.Latitude.DecimalDegrees,
                                (Longitude)this.Longitude.DecimalDegrees,
                                this.Ellipsoid.Type);
        }

        public static Position CurrentPosition
        {
            // Read from Receiver.CurrentPosition on each access; Position stores nothing for it.
            get { return Receiver.CurrentPosition; }
        }


    }
}
