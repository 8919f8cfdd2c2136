using System;
using System.Globalization;

namespace FenbeRex.Gps
{
  /// <summary>
  /// Defines geographic north and south bounds and provides formatting methods.
  /// </summary>
  /// <remarks>
  /// <b>Latitude</b>
  /// is an geographic map position and provides formatting methods in addition to working with a decimal value.
  /// </remarks>
  /// <permission cref="System.Security.PermissionSet">Everyone can create and access an instance of Latitude.</permission>
  public class Latitude : Angle, IFormattable
  {
    #region Constants

    /// <summary>
    /// The center of the northern and southern hemisphere.
    /// </summary>
    public const double Equator = 0.0;

    /// <summary>
    /// The southern bounds of the tropics.
    /// </summary>
    public const double TropicOfCapricorn = -23.5;

    /// <summary>
    /// The northern bounds of the tropics.
    /// </summary>
    public const double TropicOfCancer = 23.5;

    /// <summary>
    /// The center of the earth's top hemisphere.
    /// </summary>
    public const double NorthPole = 90.0;

    /// <summary>
    /// The center of the earth's bottom hemisphere.
    /// </summary>
    public const double SouthPole = -90.0;

    /// <summary>
    /// The southern bounds of the world.
    /// </summary>
    public const double Minimum = -90.0;

    /// <summary>
    /// The northern bounds of the world.
    /// </summary>
    public const double Maximum = 90.0;

    #endregion
    #region Private Members
    /// <summary>
    /// The hemisphere is stored apart from the sign. The DecimalDegrees, Hours and Hemisphere
    /// setters keep the two in agreement.
    /// </summary>
    private LatitudeHemisphere lHemisphere = LatitudeHemisphere.North;
    /// <summary>
    /// Only the internal constructor can make an instance read-only.
    /// </summary>
    private bool pIsImmutable = false;
    #endregion
    #region Constructors

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    public Latitude()
    {
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="decimalDegrees">A <see cref="Double"/> latitude value.</param>
    public Latitude(double decimalDegrees)
    {
      DecimalDegrees = decimalDegrees;
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="decimalDegrees">A <see cref="Double"/> latitude value.</param>
    /// <param name="isImmutable">If <b>True</b>, the value cannot be altered.  Default is <b>False</b>.</param>
    internal Latitude(double decimalDegrees, bool isImmutable)
    {
      DecimalDegrees = decimalDegrees;
      pIsImmutable = isImmutable;
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="decimalDegrees">A <see cref="Double"/> latitude value.</param>
    /// <param name="hemisphere">One of the <see cref="T:FenbeRex.Gps.LatitudeHemisphere"/> values indicating the hemisphere of the latitude value.</param>
    public Latitude(double decimalDegrees, LatitudeHemisphere hemisphere) : this(decimalDegrees)
    {
      // Assigning the hemisphere re-signs the value, so (10, South) becomes -10 and (-10, North)
      // becomes 10.
      Hemisphere = hemisphere;
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of latitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of latitude.</param>
    /// <param name="seconds">An <see cref="Int32"/> value representing seconds of latitude.</param>
    public Latitude(int hours, int minutes, double seconds)
    {
      Hours = hours;
      Minutes = minutes;
      Seconds = seconds;
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of latitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of latitude.</param>
    /// <param name="seconds">An <see cref="Int32"/> value representing seconds of latitude.</param>
    /// <param name="hemisphere">One of the <see cref="T:FenbeRex.Gps.LatitudeHemisphere"/> values indicating the hemisphere of the latitude value.</param>
    public Latitude(int hours, int minutes, double seconds, LatitudeHemisphere hemisphere) : this(hours, minutes, seconds)
    {
      Hemisphere = hemisphere;
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of latitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of latitude.</param>
    public Latitude(int hours, double minutes)
    {
      // For negative degrees the minutes extend away from zero, so (-40, 30) gives -40.5 rather
      // than -39.5.
      if (hours >= 0)
        DecimalDegrees = hours + (minutes / 60);
      else
        DecimalDegrees = -(Math.Abs(hours) + (minutes / 60));
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="hours">An <see cref="Int32"/> value representing degrees of latitude.</param>
    /// <param name="minutes">An <see cref="Int32"/> value representing minutes of latitude.</param>
    /// <param name="hemisphere">One of the <see cref="T:FenbeRex.Gps.LatitudeHemisphere"/> values indicating the hemisphere of the latitude value.</param>
    public Latitude(int hours, double minutes, LatitudeHemisphere hemisphere) : this(hours, minutes)
    {
      Hemisphere = hemisphere;
    }

    /// <summary>Initializes a new instance of the <see cref="Latitude"/> class.</summary>
    /// <param name="value">A <see cref="String"/> containing a latitude in a variety of formats.</param>
    public Latitude(string value) : this(Parse(value).DecimalDegrees)
    {
    }

    #endregion
    #region Public Static Operators

    /// <summary>Converts from Radian to Latitude.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator Latitude(Radian value)
    {
      return (new Latitude(value.ToAngle().DecimalDegrees));
    }

    /// <summary>Converts from Double to Latitude.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator Latitude(double value)
    {
      return (new Latitude(value));
    }

    /// <summary>Converts from Int32 to Latitude.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator Latitude(int value)
    {
      return (new Latitude(Convert.ToDouble(value)));
    }

    /// <summary>Returns the <see cref="Latitude"/> value from the <see cref="String"/> provided.</summary>
    /// <param name="value">A <see cref="String"/> in a variety of formats.</param>
    public static explicit operator Latitude(string value)
    {
      // Parsing uses the current culture's decimal separator.
      return (Latitude.Parse(value, CultureInfo.CurrentCulture));
    }

    /// <summary>Converts from Latitude to Double.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator double(Latitude value)
    {
      return (value.DecimalDegrees);
    }

    /// <summary>Converts from Latitude to String.</summary>
    /// <param name="value">The value to convert.</param>
    public static implicit operator string(Latitude value)
    {
      return (value.ToString("g", CultureInfo.CurrentCulture));
    }

    /// <summary>Returns the current <see cref="Latitude"/> from the most recent position fix.</summary>
    public static Latitude CurrentLatitude
    {
      get { return (Receiver.CurrentPosition.Latitude); }
    }
    #endregion
    #region Public Shared Methods

    /// <summary>Returns the <see cref="UtmZone"/> that corresponds to the <see cref="Latitude"/> value.</summary>
    /// <param name="value">The <see cref="Latitude"/> value to be evaluated.</param>
    public static UtmZone GetUtmZoneLetter(Latitude value)
    {
      return (value.UtmZoneLetter);
    }

    #endregion
    #region Shared Methods

    /// <summary>A shared method for standardizing an <see cref="Int32"/> latitude value.</summary>
    /// <param name="value">An <see cref="Int32"/> latitude value to be standardized.</param>
    public static int Normalize(int value)
    {
      // The int overload normalises as a double, then truncates toward zero.
      return ((int)Normalize(Convert.ToDouble(value)));
    }

    /// <summary>A shared method for standardizing a <see cref="Double"/> latitude value.</summary>
    /// <param name="value">A <see cref="Double"/> latitude value to be standardized.</param>
    public static double Normalize(double value)
    {
      // Folds any angle into -90..90 as though travelling over a pole. For example, 100 becomes
      // 80, 200 becomes -20, -100 becomes -80 and 300 becomes -60.
      value = value % 360;
      if (value <= 90 && value >= -90)
        return (value);
      // After the % 360 above, the value lies within ±360 exclusive, so this count of half turns
      // is -2..1 for finite input.
      int quotient = (int)Math.Floor(value / 180);
      value = (value - (quotient * 180));
      if (value < 0 && Math.Abs(value) > 90)
        value = -(90 + (value % 90));
      else if (value > 90)
        value = 90 - (value % 90);
      // An odd number of half turns puts the value in the opposite hemisphere, so the sign flips.
      switch (quotient)
      {
        case 0:
        case -2:
          return (value);
        case 1:
        case -1:
          return (-value);
        default:
          return (0.0);
      }
    }

    /// <summary>A shared method for standardizing an <see cref="Latitude"/> latitude value.</summary>
    /// <param name="value">An <see cref="Latitude"/> latitude value to be standardized.</param>
    public static Latitude Normalize(Latitude value)
    {
      return (new Latitude(Latitude.Normalize(value.DecimalDegrees)));
    }

    #endregion

    /// <summary>Returns <b>True</b> if the given <see cref="Latitude"/> equals this value to the specified number of decimals.</summary>
    /// <param name="value">A <see cref="Latitude"/> value to compare.</param>
    /// <param name="decimals">An <see cref="Int32"/> indicating the number of decimals to compare.</param>
    public bool Equals(Latitude value, int decimals)
    {
      return (base.Equals((Angle)value.DecimalDegrees, decimals));
    }

    /// <summary>Returns <b>True</b> if the given object equals this <see cref="Latitude"/>.</summary>
    /// <param name="obj">An <see cref="Object"/> to compare.</param>
    public override bool Equals(object obj)
    {
      return (base.Equals(obj));
    }

    /// <summary>Standard method for calculating a hash value for this <see cref="Latitude"/>.</summary>
    public override int GetHashCode()
    {
      return (base.GetHashCode());
    }

    /// <summary>Gets the <see cref="UtmZone"/> for the value.</summary>
    public UtmZone UtmZoneLetter
    {
      get
      {
        // Bands are 8 degrees wide from C at -80 upward. X is the exception: it spans 72 to 84
        // inclusive. Values outside -80..84 throw.
        if ((DecimalDegrees >= 72) & (DecimalDegrees <= 84))
          return (UtmZone.X);
        else if ((DecimalDegrees >= 64) & (DecimalDegrees < 72))
          return (UtmZone.W);
        else if ((DecimalDegrees >= 56) & (DecimalDegrees < 64))
          return (UtmZone.V);
        else if ((DecimalDegrees >= 48) & (DecimalDegrees < 56))
          return (UtmZone.U);
        else if ((DecimalDegrees >= 40) & (DecimalDegrees < 48))
          return (UtmZone.T);
        else if ((DecimalDegrees >= 32) & (DecimalDegrees < 40))
          return (UtmZone.S);
        else if ((DecimalDegrees >= 24) & (DecimalDegrees < 32))
          return (UtmZone.R);
        else if ((DecimalDegrees >= 16) & (DecimalDegrees < 24))
          return (UtmZone.Q);
        else if ((DecimalDegrees >= 8) & (DecimalDegrees < 18))
          return (UtmZone.P);
        else if ((DecimalDegrees >= 0) & (DecimalDegrees < 8))
          return (UtmZone.N);
        else if ((DecimalDegrees >= -8) & (DecimalDegrees < 0))
          return (UtmZone.M);
        else if ((DecimalDegrees >= -16) & (DecimalDegrees < -8))
          return (UtmZone.L);
        else if ((DecimalDegrees >= -24) & (DecimalDegrees < -16))
          return (UtmZone.K);
        else if ((DecimalDegrees >= -32) & (DecimalDegrees < -24))
          return (UtmZone.J);
        else if ((DecimalDegrees >= -40) & (DecimalDegrees < -32))
          return (UtmZone.H);
        else if ((DecimalDegrees >= -48) & (DecimalDegrees < -40))
          return (UtmZone.G);
        else if ((DecimalDegrees >= -56) & (DecimalDegrees < -48))
          return (UtmZone.F);
        else if ((DecimalDegrees >= -64) & (DecimalDegrees < -56))
          return (UtmZone.E);
        else if ((DecimalDegrees >= -72) & (DecimalDegrees < -64))
          return (UtmZone.D);
        else if ((DecimalDegrees >= -80) & (DecimalDegrees < -72))
          return (UtmZone.C);
        else
          throw new GpsException("No UTM designator can be calculated because the latitude is greater than 80° or less than -80°.");
      }
    }

    /// <summary>Gets or sets the whole <see cref="DecimalDegrees"/> in the <see cref="Latitude"/>.</summary>
    public new double DecimalDegrees
    {
      get
      {
        return (base.DecimalDegrees);
      }
      set
      {
        // The setter normalises first. When the value is unchanged it returns early and leaves the
        // hemisphere as it was. That early return also stops the recursion with the Hemisphere
        // setter.
        value = Latitude.Normalize(value);
        if (base.DecimalDegrees == value)
          return;
        base.DecimalDegrees = value;
        // Zero counts as North here.
        if (base.DecimalDegrees < 0)
          Hemisphere = LatitudeHemisphere.South;
        else if (base.DecimalDegrees >= 0)
          Hemisphere = LatitudeHemisphere.North;
      }
    }

    /// <summary>Gets or sets the whole <see cref="Hours"/> in the <see cref="Latitude"/>.</summary>
    public new int Hours
    {
      get
      {
        return (base.Hours);
      }
      set
      {
        // Hours are normalised as whole degrees through the int overload.
        value = Latitude.Normalize(value);
        if (base.Hours == value)
          return;
        base.Hours = value;
        if (base.Hours < 0)
          Hemisphere = LatitudeHemisphere.South;
        else if (base.Hours >= 0)
          Hemisphere = LatitudeHemisphere.North;
      }
    }

    /// <summary>Returns <b>True</b> if this <see cref="Latitude"/> value is read-only.</summary>
    /// <returns>This parameter is true if the this <see cref="Latitude"/> value is read-only; otherwise, it is false.</returns>
    public override bool IsImmutable
    {
      get { return (pIsImmutable); }
    }

    /// <summary>Creates an exact copy of this <see cref="Latitude"/> object.</summary>
    /// <returns>A <see cref="Latitude" /> object that is an exact copy of the current instance.</returns>
    public new Latitude Clone()
    {
      // Only the decimal degrees are copied, so a clone is never read-only and its hemisphere
      // comes from the sign.
      return (new Latitude(DecimalDegrees));
    }

    /// <summary>Converts a <see cref="String"/> representation of a decimal or sexagesimal latitude value to its <see cref="Latitude"/> equivalent.</summary>
    /// <param name="value">A <see cref="String"/> containing a latitude in a variety of formats.</param>
    public new static Latitude Parse(string value)
    {
      return (Parse(value, CultureInfo.CurrentCulture));
    }

    /// <summary>Converts a <see cref="String"/> representation of a decimal or sexagesimal latitude value to its <see cref="Latitude"/> equivalent.</summary>
    /// <param name="value">A <see cref="String"/> containing a latitude in a variety of formats.</param>
    /// <param name="culture">An <see cref="IFormatProvider"/> that provides culture-specific formatting information about this method's operation.</param>
    public new static Latitude Parse(string value, CultureInfo culture)
    {
      // This check is outside the try, so a null or empty input reaches the caller as
      // ArgumentNullException rather than being wrapped.
      if (value == null || value.Length == 0)
        throw new ArgumentNullException("value", "The Parse method requires a decimal or sexagesimal measurement.");
      try
      {
        Latitude latitude = new Latitude();
        LatitudeHemisphere hemisphere = LatitudeHemisphere.None;
        // Degree, minute and second marks become spaces, so "40°26'46\"N" becomes "40 26 46 N".
        value = value.ToUpper(CultureInfo.InvariantCulture).Replace("°", " ").Replace("'", " ").Replace("\"", " ").Replace("  ", " ").Trim();
        // A hemisphere letter or a minus sign anywhere in the text is taken and removed before
        // splitting. "-40" therefore parses as 40 and is made South below. E or W is rejected as a
        // longitude.
        if (value.ToUpper(CultureInfo.InvariantCulture).IndexOf("N") != -1)
        {
          hemisphere = LatitudeHemisphere.North;
          value = value.Replace("N", "").Trim();
        }
        else if (value.ToUpper(CultureInfo.InvariantCulture).IndexOf("S") != -1)
        {
          hemisphere = LatitudeHemisphere.South;
          value = value.Replace("S", "").Trim();
        }
        else if (value.ToUpper(CultureInfo.InvariantCulture).IndexOf("-") != -1)
        {
          hemisphere = LatitudeHemisphere.South;
          value = value.Replace("-", "").Trim();
        }
        else if (!(value.IndexOf("E") == -1) | !(value.IndexOf("W") == -1))
          throw new ArgumentException("The hemisphere specified indicates a longitude but a latitude is expected.", "value");
        // One part is decimal degrees or compact DDDMMSS. Two parts are degrees and decimal
        // minutes. Three parts are degrees, minutes and seconds.
        string[] parts = value.Split(' ');
        switch (parts.Length)
        {
          case 0:
            return ((Latitude)0.0);
          case 1:
            // Seven characters with no decimal separator are read as DDDMMSS, so "0402646" becomes
            // 40°26'46".
            if (parts[0].Length == 7 & parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1)
            {
              latitude.Hours = Convert.ToInt32(parts[0].Substring(0, 3), culture);
              latitude.Minutes = Convert.ToInt32(parts[0].Substring(3, 2), culture);
              latitude.Seconds = Double.Parse(parts[0].Substring(5, 2), culture);
            }
            else
              latitude.DecimalDegrees = Double.Parse(parts[0], culture);
            // The hemisphere is applied last, because the numeric setters above reset it from the
            // sign of the number.
            if ((int)hemisphere > 0)
              latitude.Hemisphere = hemisphere;
            break;
          case 2:
            // Only the right-most part may carry a fraction, so "40.5 30" is rejected.
            if (parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) != -1)
              throw new ArgumentException("Only the right-most portion of a sexagesimal measurement can be a fractional value.", "value");
            latitude.Hours = Convert.ToInt32(parts[0], culture);
            latitude.DecimalMinutes = Double.Parse(parts[1], culture);
            if ((int)hemisphere > 0)
              latitude.Hemisphere = hemisphere;
            break;
          case 3:
            if (!(parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1) | !(parts[1].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1))
              throw new ArgumentException("Only the right-most portion of a sexagesimal measurement can be a fractional value.", "value");
            latitude.Hours = Convert.ToInt32(parts[0], culture);
            latitude.Minutes = Convert.ToInt32(parts[1], culture);
            latitude.Seconds = Double.Parse(parts[2], culture);
            if ((int)hemisphere > 0)
              latitude.Hemisphere = hemisphere;
            break;
          case 4:
            if (!(parts[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1) | !(parts[1].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1))
              throw new ArgumentException("Only the right-most portion of a sexagesimal measurement can be a fractional value.", "value");
            latitude.Hours = Convert.ToInt32(parts[0], culture);
            latitude.Minutes = Convert.ToInt32(parts[1], culture);
            latitude.Seconds = Double.Parse(parts[2], culture);
            switch (parts[3].ToUpper(CultureInfo.InvariantCulture))
            {
              case "N":
                latitude.Hemisphere = LatitudeHemisphere.North;
                break;
              case "S":
                latitude.Hemisphere = LatitudeHemisphere.South;
                break;
              case "E":
              case "W":
                throw new ArgumentException("The hemisphere specified indicates a longitude but a latitude is expected.", "value");
            }
            break;
          default:
            throw new ArgumentException("Extra characters were encountered while parsing an angular measurement.  Only hours, minutes, and seconds are allowed.");
        }
        return (latitude);
      }
      catch (Exception ex)
      {
        // Every failure inside the try, including the ArgumentExceptions thrown above, is rethrown
        // as one ArgumentException with the cause inside.
        throw new ArgumentException("The specified text was not identified as a valid latitude.", ex);
      }
    }

    /// <summary>Gets or sets the <see cref="LatitudeHemisphere"/> portion of this <see cref="Latitude"/> value.</summary>
    public LatitudeHemisphere Hemisphere
    {
      get
      {
        return (lHemisphere);
      }
      set
      {
        // A read-only instance rejects a change of hemisphere.
        if (pIsImmutable)
          throw new GpsException("This value is read-only and cannot be altered.");
        // The field is set before re-signing. The DecimalDegrees setter then assigns the same
        // hemisphere again and stops on its unchanged-value check. South with a value of zero
        // stays South.
        lHemisphere = value;
        switch (value)
        {
          case LatitudeHemisphere.South:
            DecimalDegrees = -(System.Math.Abs(DecimalDegrees));
            break;
          case LatitudeHemisphere.North:
            DecimalDegrees = System.Math.Abs(DecimalDegrees);
            break;
        }
      }
    }

    /// <summary>Returns the current string with all format specifiers replaced with corresponding values.</summary>
    public override string ToString()
    {
      return (ToString("g", CultureInfo.CurrentCulture));
    }

    /// <summary>Returns the current string with all format specifiers replaced with corresponding values.</summary>
    /// <param name="format"><see cref="String"/> format specifiers.</param>
    public override string ToString(string format)
    {
      return (ToString(format, CultureInfo.CurrentCulture));
    }

    /// <summary>Returns the current string with all format specifiers replaced with corresponding values.</summary>
    /// <param name="format"><see cref="String"/> format specifiers.</param>
    /// <param name="formatProvider">A <see cref="IFormatProvider"/> indicating the numeric formatting characteristics to use.</param>
    public new string ToString(string format, IFormatProvider formatProvider)
    {
      // The provider must be a CultureInfo or null. Any other provider fails this cast before the
      // try.
      CultureInfo culture = (CultureInfo)formatProvider;
      try
      {
        // this is a special formatting string for complex output, so translate it to a simplified form...
        if (format == null || format.ToUpper(CultureInfo.InvariantCulture) == "G")
          format = "hhh\xB0mm'ss.ssss\"i";
        // format the Angle portion of the string...
        format = base.ToString(format, formatProvider);
        // After the angle parts are formatted, the run from the first to the last I/i is the
        // hemisphere. Three characters give the full name, and any other length gives its first
        // letter, so "i" becomes "N".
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
