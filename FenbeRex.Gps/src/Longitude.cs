using System;
using System.Globalization;

namespace FenbeRex.Gps
{
  /// <summary>Defines geographic east and west bounds and provides formatting methods.</summary>
  /// <remarks>
  /// <b>Longitude</b>
  /// is an geographic map position and provides formatting methods in addition to working with a decimal value.</remarks>
  /// <permission cref="System.Security.PermissionSet">Everyone can create and access an instance of Longitude.</permission>
  public class Longitude : Angle, IFormattable
  {
    #region Constants

    /// <summary>
    /// The line dividing the eastern and western hemispheres.
    /// </summary>
    public const double PrimeMeridian = 0.0;

    /// <summary>
    /// The line opposite the prime meridian.
    /// </summary>
    public const double InternationalDateLine = 180.0;

    /// <summary>
    /// The western bounds of the world.
    /// </summary>
    public const double Minimum = -180.0;

    /// <summary>
    /// The eastern bounds of the world.
    /// </summary>
    public const double Maximum = 180.0;

    #endregion
    #region Private Members

    private bool pIsImmutable = false;
    /// <summary>
    /// East is the starting value because a zero value returns early from the DecimalDegrees setter
    /// and never assigns a hemisphere. Zero therefore reads as East.
    /// </summary>
    private LongitudeHemisphere lHemisphere = LongitudeHemisphere.East;
    #endregion
    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    public Longitude()
    {
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="decimalDegrees">A <see cref="Double"/> longitude value.</param>
    public Longitude(double decimalDegrees)
    {
      DecimalDegrees = decimalDegrees;
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="decimalDegrees">A <see cref="Double"/> longitude value.</param>
    /// <param name="isImmutable">If <b>True</b>, the value cannot be altered.  Default is <b>False</b>.</param>
    internal Longitude(double decimalDegrees, bool isImmutable)
    {
      // DecimalDegrees must be set before the read-only flag. That setter assigns Hemisphere,
      // which throws once pIsImmutable is true.
      DecimalDegrees = decimalDegrees;
      pIsImmutable = isImmutable;
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="decimalDegrees">A <see cref="Double"/> longitude value.</param>
    /// <param name="hemisphere">One of the <see cref="T:FenbeRex.Gps.LongitudeHemisphere"/> values indicating the hemisphere of the longitude value.</param>
    public Longitude(double decimalDegrees, LongitudeHemisphere hemisphere) : this(decimalDegrees)
    {
      // Applying the hemisphere after the magnitude lets it override the sign of decimalDegrees.
      // For example, (73.5, West) gives -73.5.
      Hemisphere = hemisphere;
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of longitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of longitude.</param>
    /// <param name="seconds">An <see cref="Int32"/> value representing seconds of longitude.</param>
    public Longitude(int hours, int minutes, double seconds)
    {
      // Degrees are assigned first. The minutes and seconds are then applied to the value those
      // degrees produce.
      Hours = hours;
      Minutes = minutes;
      Seconds = seconds;
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of longitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of longitude.</param>
    /// <param name="seconds">An <see cref="Int32"/> value representing seconds of longitude.</param>
    /// <param name="hemisphere">One of the <see cref="T:FenbeRex.Gps.LongitudeHemisphere"/> values indicating the hemisphere of the longitude value.</param>
    public Longitude(int hours, int minutes, double seconds, LongitudeHemisphere hemisphere) : this(hours, minutes, seconds)
    {
      Hemisphere = hemisphere;
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of longitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of longitude.</param>
    public Longitude(int hours, double minutes)
    {
      // For negative degrees the minutes extend the value away from zero, so (-73, 30) gives
      // -73.5. With zero degrees the sign can only come from the minutes or from a hemisphere.
      if (hours >= 0)
        DecimalDegrees = hours + (minutes / 60);
      else
        DecimalDegrees = -(System.Math.Abs(hours) + (minutes / 60));
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of longitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of longitude.</param>
    /// <param name="hemisphere">One of the <see cref="T:FenbeRex.Gps.LongitudeHemisphere"/> values indicating the hemisphere of the longitude value.</param>
    public Longitude(int hours, double minutes, LongitudeHemisphere hemisphere) : this(hours, minutes)
    {
      Hemisphere = hemisphere;
    }

    /// <summary>Initializes a new instance of the <see cref="Longitude"/> class.</summary>
    /// <param name="value">A <see cref="String"/> containing a longitude in a variety of formats.</param>
    public Longitude(string value) : this(Parse(value).DecimalDegrees)
    {
    }

    #endregion
    #region Public Static Operators

    /// <summary>Converts from Radian to Longitude.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator Longitude(Radian value)
    {
      return (new Longitude(value.ToAngle().DecimalDegrees));
    }

    /// <summary>Converts from Double to Longitude.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator Longitude(double value)
    {
      return (new Longitude(value));
    }

    /// <summary>Converts from Int32 to Longitude.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator Longitude(System.Int32 value)
    {
      return (new Longitude(Convert.ToDouble(value)));
    }

    /// <summary>Returns the <see cref="Longitude"/> value from the <see cref="String"/> provided.</summary>
    /// <param name="value">A <see cref="String"/> in a variety of formats.</param>
    public static explicit operator Longitude(string value)
    {
      // Parsing uses the current culture, so the decimal separator expected in the text depends on
      // the thread's culture.
      return (Longitude.Parse(value, System.Globalization.CultureInfo.CurrentCulture));
    }

    /// <summary>Converts from Longitude to Double.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator System.Double(Longitude value)
    {
      return (value.DecimalDegrees);
    }

    /// <summary>Converts from Longitude to String.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator System.String(Longitude value)
    {
      // The conversion uses the "g" pattern, which ends in a hemisphere letter. A null Longitude
      // throws NullReferenceException here and in the Double conversion.
      return (value.ToString("g", System.Globalization.CultureInfo.CurrentCulture));
    }

    #endregion

    /// <summary>Returns <b>True</b> if the given <see cref="Longitude"/> equals this value to the specified number of decimals.</summary>
    /// <param name="value">A <see cref="Longitude"/> value to compare.</param>
    /// <param name="decimals">An <see cref="Int32"/> indicating the number of decimals to compare.</param>
    public bool Equals(Longitude value, int decimals)
    {
      return (base.Equals((Angle)value.DecimalDegrees, decimals));
    }

    /// <summary>Returns <b>True</b> if the given object equals this <see cref="Longitude"/>.</summary>
    /// <param name="obj">An <see cref="Object"/> to compare.</param>
    public override bool Equals(object obj)
    {
      return (base.Equals(obj));
    }

    /// <summary>Standard method for calculating a hash value for this <see cref="Longitude"/>.</summary>
    public override int GetHashCode()
    {
      return (base.GetHashCode());
    }

    #region Shared Methods

    /// <summary>A shared method for standardizing an <see cref="Int32"/> longitude value.</summary>
    /// <param name="value">An <see cref="Int32"/> longitude value to be standardized.</param>
    public static int Normalize(int value)
    {
      return ((int)Normalize(Convert.ToDouble(value)));
    }

    /// <summary>A shared method for standardizing a <see cref="Double"/> longitude value.</summary>
    /// <param name="value">A <see cref="Double"/> longitude value to be standardized.</param>
    public static double Normalize(double value)
    {
      // After this step the value lies in (-360, 360). Anything already within -180..180 is
      // returned as it is, so 370 becomes 10.
      value = value % 360;
      if (value <= 180 && value >= Minimum)
        return (value);
      // Past the range check the quotient can only be 1 for (180, 360) or -2 for (-360, -180).
      // Example: 190 gives quotient 1, then 10, and the result is 10 - 180 = -170. For -190 the
      // quotient is -2, and -190 + 360 = 170 is returned.
      int quotient = Convert.ToInt32(System.Math.Floor(value / 180));
      value = (value - (quotient * 180));
      if (value < 0 && Math.Abs(value) > 180)
        value = -(180 + (value % 180));
      else if (value > 180)
        value = 180 - (value % 180);
      switch (quotient)
      {
        case 0:
        case -2:
          return (value);
        case 1:
        case -1:
          return (value - 180);
        default:
          return (0.0);
      }
    }

    /// <summary>A shared method for standardizing an <see cref="Longitude"/> longitude value.</summary>
    /// <param name="value">An <see cref="Longitude"/> longitude value to be standardized.</param>
    public static Longitude Normalize(Longitude value)
    {
      return (new Longitude(Longitude.Normalize(value.DecimalDegrees)));
    }

    /// <summary>Creates an exact copy of this <see cref="Longitude"/> object.</summary>
    /// <returns>A <see cref="Longitude" /> object that is an exact copy of the current instance.</returns>
    public new Longitude Clone()
    {
      // The copy is built from the value alone, so it is never read-only. Its hemisphere is taken
      // again from the sign, which means a None hemisphere is not carried over.
      return (new Longitude(DecimalDegrees));
    }

    /// <summary>Returns the current <see cref="Longitude"/> from the most recent position fix.</summary>
    public static Longitude CurrentLongitude
    {
      get { return (Receiver.CurrentPosition.Longitude); }
    }

    #endregion

    /// <summary>Gets or sets the whole <see cref="Longitude.DecimalDegrees"/> in the <see cref="Longitude"/>.     </summary>
    public new double DecimalDegrees
    {
      get
      {
        return (base.DecimalDegrees);
      }
      set
      {
        // Normalizing first keeps the stored value within -180..180, so 190 is stored as -170 and
        // -190 as 170.
        value = Longitude.Normalize(value);
        // This early return also ends the loop between this setter and Hemisphere: Hemisphere
        // writes DecimalDegrees back with the same sign, which lands here and returns. A zero
        // value takes this path too, so the hemisphere is not touched.
        if (base.DecimalDegrees == value)
          return;
        base.DecimalDegrees = value;
        // Zero counts as East, matching the field default.
        if (base.DecimalDegrees < 0)
          Hemisphere = LongitudeHemisphere.West;
        else if (base.DecimalDegrees >= 0)
          Hemisphere = LongitudeHemisphere.East;
      }
    }

    /// <summary>Gets or sets the whole <see cref="Longitude.Hours"/> in the <see cref="Longitude"/>.</summary>
    public new int Hours
    {
      get
      {
        return (base.Hours);
      }
      set
      {
        // Whole degrees are normalized like decimal ones, and their sign chooses the hemisphere.
        // Zero counts as East.
        value = Longitude.Normalize(value);
        if (base.Hours == value)
          return;
        base.Hours = value;
        if (base.Hours < 0)
          Hemisphere = LongitudeHemisphere.West;
        else if (base.Hours >= 0)
          Hemisphere = LongitudeHemisphere.East;
      }
    }

    /// <summary>Returns <b>True</b> if this <see cref="Longitude"/> value is read-only.</summary>
    /// <returns>This parameter is true if the this <see cref="Longitude"/> value is read-only; otherwise, it is false.</returns>
    public override bool IsImmutable
    {
      get { return (pIsImmutable); }
    }

    /// <summary>Gets or sets the <see cref="LongitudeHemisphere"/> portion of this <see cref="Longitude"/> value.</summary>
    public LongitudeHemisphere Hemisphere
    {
      get
      {
        return (lHemisphere);
      }
      set
      {
        if (pIsImmutable)
          throw new GpsException("This value is read-only and cannot be altered.");
        // The field is stored before the sign is adjusted, so the re-entrant DecimalDegrees setter
        // assigns this same hemisphere again. None leaves the degrees unchanged.
        lHemisphere = value;
        switch (value)
        {
          case LongitudeHemisphere.West:
            DecimalDegrees = -(System.Math.Abs(DecimalDegrees));
            break;
          case LongitudeHemisphere.East:
            DecimalDegrees = System.Math.Abs(DecimalDegrees);
            break;
        }
      }
    }

    /// <summary>Converts a <see cref="String"/> representation of a decimal or sexagesimal longitude value to its <see cref="Longitude"/> equivalent.</summary>
    /// <param name="value">A <see cref="String"/> containing a longitude in a variety of formats.</param>
    public new static Longitude Parse(string value)
    {
      return (Parse(value, CultureInfo.CurrentCulture));
    }

    /// <summary>Converts a <see cref="String"/> representation of a decimal or sexagesimal longitude value to its <see cref="Longitude"/> equivalent.</summary>
    /// <param name="value">A <see cref="String"/> containing a longitude in a variety of formats.</param>
    /// <param name="culture">An <see cref="IFormatProvider"/> that provides culture-specific formatting information about this method's operation.</param>
    public new static Longitude Parse(string value, CultureInfo culture)
    {
      if (value == null || value.Length == 0)
        throw new ArgumentNullException("value", "The Parse method requires a decimal or sexagesimal measurement.");
      try
      {
        Longitude longitude = new Longitude();
        LongitudeHemisphere hemisphere = LongitudeHemisphere.None;
        // Degree, minute and second marks become spaces so the parts can be split on spaces.
        // Letters are upper-cased, so a lower-case e or w also counts as a hemisphere letter.
        value = value.ToUpper(CultureInfo.InvariantCulture).Replace("°", " ").Replace("'", " ").Replace("\"", " ").Replace("  ", " ").Trim();
        // The hemisphere letters are checked in this order: E, then W, then a minus sign. The
        // first one found is removed from the text and fixes the hemisphere. A leading minus
        // therefore means West.
        if (value.ToUpper(CultureInfo.InvariantCulture).IndexOf("E") != -1)
        {
          hemisphere = LongitudeHemisphere.East;
          value = value.Replace("E", "").Trim();
        }
        else if (value.ToUpper(CultureInfo.InvariantCulture).IndexOf("W") != -1)
        {
          hemisphere = LongitudeHemisphere.West;
          value = value.Replace("W", "").Trim();
        }
        else if (value.ToUpper(CultureInfo.InvariantCulture).IndexOf("-") != -1)
        {
          hemisphere = LongitudeHemisphere.West;
          value = value.Replace("-", "").Trim();
        }
        else if (!(value.IndexOf("N") == -1) | !(value.IndexOf("S") == -1))
          throw new ArgumentException("The hemisphere specified indicates a longitude but a latitude is expected.", "value");
        string[] parts = value.Split(' ');
        switch (parts.Length)
        {
          case 0:
            return ((Longitude)0.0);
          case 1:
            // Seven digits with no decimal separator are read as packed DDDMMSS. Example:
            // "0733015" gives 73 degrees, 30 minutes and 15 seconds.
            if (parts[0].Length == 7 & parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1)
            {
              longitude.Hours = Convert.ToInt32(parts[0].Substring(0, 3), culture);
              longitude.Minutes = Convert.ToInt32(parts[0].Substring(3, 2), culture);
              longitude.Seconds = Double.Parse(parts[0].Substring(5, 2), culture);
            }
            else
              longitude.DecimalDegrees = Double.Parse(parts[0], culture);
            // The hemisphere is applied after the magnitude so that it sets the final sign. With
            // None, the sign comes from the digits alone.
            if ((int)hemisphere > 0)
              longitude.Hemisphere = hemisphere;
            break;
          case 2:
            // The separator comes from the given culture, so with a comma culture "73,5 12" is
            // rejected here.
            if (parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) != -1)
              throw new ArgumentException("Only the right-most portion of a sexagesimal measurement can be a fractional value.", "value");
            longitude.Hours = Convert.ToInt32(parts[0], culture);
            longitude.DecimalMinutes = Double.Parse(parts[1], culture);
            if ((int)hemisphere > 0)
              longitude.Hemisphere = hemisphere;
            break;
          case 3:
            if (!(parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1) | !(parts[1].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1))
              throw new ArgumentException("Only the right-most portion of a sexagesimal measurement can be a fractional value.", "value");
            longitude.Hours = Convert.ToInt32(parts[0], culture);
            longitude.Minutes = Convert.ToInt32(parts[1], culture);
            longitude.Seconds = Double.Parse(parts[2], culture);
            if ((int)hemisphere > 0)
              longitude.Hemisphere = hemisphere;
            break;
          case 4:
            if (!(parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1) | !(parts[1].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1))
              throw new ArgumentException("Only the right-most portion of a sexagesimal measurement can be a fractional value.", "value");
            longitude.Hours = Convert.ToInt32(parts[0], culture);
            longitude.Minutes = Convert.ToInt32(parts[1], culture);
            longitude.Seconds = Double.Parse(parts[2], culture);
            switch (parts[3].ToUpper(CultureInfo.InvariantCulture))
            {
              case "E":
                longitude.Hemisphere = LongitudeHemisphere.East;
                break;
              case "W":
                longitude.Hemisphere = LongitudeHemisphere.West;
                break;
              case "N":
              case "S":
                throw new ArgumentException("The hemisphere specified indicates a longitude but a latitude is expected.", "value");
            }
            break;
          default:
            throw new ArgumentException("Extra characters were encountered while parsing an angular measurement.  Only hours, minutes, and seconds are allowed.");
        }
        return (longitude);
      }
      catch (Exception ex)
      {
        // Any failure inside the try, including the ArgumentExceptions thrown above and number
        // format errors, is rethrown as an ArgumentException with the cause as its inner
        // exception. Empty or null input is rejected before this point with ArgumentNullException.
        throw new ArgumentException("The specified text was not identified as a valid latitude.", ex);
      }
    }

    /// <summary>Gets the whole number part of the UTM grid designation.</summary>
    /// <remarks>The whole number part of the UTM grid designation is used to designate the longitudinal space that is six degrees wide.</remarks>
    public int UtmZoneNumber
    {
      get
      {
        double value;
        // Because of normalization, only exactly 180 degrees reaches the else branch, where 30 -
        // 29 gives zone 1. Example: -73.5 gives 31 - 12.25 = 18.75, which floors to zone 18. 0
        // gives 31 and 179 gives 60.
        if (this.ToRadians() < (Radian)System.Math.PI)
          value = 31 + (DecimalDegrees / 6);
        else
          value = (DecimalDegrees / 6) - 29;
        if (value > 60)
          value = 1;
        return ((int)System.Math.Floor(System.Math.Abs(value)));
      }
    }

    /// <summary>Returns the current string with all format specifiers replaced with corresponding values.</summary>
    public override string ToString()
    {
      return (ToString("g", System.Globalization.CultureInfo.CurrentCulture));
    }

    /// <summary>Returns the current string with all format specifiers replaced with corresponding values.</summary>
    /// <param name="format"><see cref="String"/> format specifiers.</param>
    public override string ToString(string format)
    {
      return (ToString(format, System.Globalization.CultureInfo.CurrentCulture));
    }

    /// <summary>Returns the current <see cref="String"/> with all format specifiers replaced with corresponding values.</summary>
    /// <param name="format"><see cref="String"/> format specifiers.</param>
    /// <param name="formatProvider">A <see cref="IFormatProvider"/> indicating the numeric formatting characteristics to use.</param>
    public new string ToString(string format, System.IFormatProvider formatProvider)
    {
      // A provider that is not a CultureInfo fails this cast. The catch below turns that into an
      // ArgumentException.
      System.Globalization.CultureInfo culture = (CultureInfo)formatProvider;
      try
      {
        // this is a special formatting string for complex output, so translate it to a simplified form...
        if (format == null || format.ToUpper(System.Globalization.CultureInfo.InvariantCulture) == "G")
          format = "hhh\xB0mm'ss.ssss\"i";
        // format the Angle portion of the string...
        format = base.ToString(format, formatProvider);
        int start = format.IndexOfAny("Ii".ToCharArray());
        if (start > -1)
        {
          int stop = format.LastIndexOfAny("Ii".ToCharArray());
          string hemi = format.Substring(start, stop - start + 1);
          switch (hemi.Length)
          {
            case 0:
              break;
            case 3:
              format = format.Replace(hemi, Hemisphere.ToString());
              break;
            default:
              format = format.Replace(hemi, Hemisphere.ToString().Substring(0, 1));
              break;
          }
        }
        return (format);
      }
      catch (Exception ex)
      {
        throw new ArgumentException("Invalid string format for ToString method.", ex);
      }
    }
  }
}
