using System;
using System.Globalization;
using System.Windows.Forms;

namespace FenbeRex.Gps {
 /// <summary>
 /// Holds an angle both as decimal degrees and as sexagesimal hours, minutes and seconds. Setting
 /// any one part recomputes the others and raises the matching change events.
 /// </summary>
 public class Angle : IFormattable, IComparable {
  /// <summary>
  /// The result keeps the sign of value, so angles stay within (-360, 360): 725 becomes 5 and -370
  /// becomes -10.
  /// </summary>
  public static double Normalize (double value)
  {
   if (value < 0) {
    return (value % -360.0);
   }
   return (value % 360.0);
  }
  public const double Minimum = 0.0;
  public const double Maximum = 359.999999;
  //   The decimal value of the angle
  private double pDecimalDegrees;
  //   The hour portion of the sexagesimal angle
  private int pHours;
  //   The minutes portion of the sexagesimal angle
  private int pMinutes;
  //   The seconds portion of the sexagesimal angle
  private double pSeconds;
  //   Whether the angle was created as read only
  private bool pIsImmutable;
  public event AngleEventHandler DecimalDegreesChanged;
  public event AngleEventHandler HoursChanged;
  public event AngleEventHandler MinutesChanged;
  public event AngleEventHandler SecondsChanged;
   
  public Angle () {
  }
  /// <summary>
  /// The value goes through this(value) before the flag is set, because every setter throws once
  /// the angle is immutable.
  /// </summary>
  public Angle (double value, bool isImmutable) : this(value)
  {
   pIsImmutable = isImmutable;
  }
  public Angle (double value) {
   //
   //   Angle constructor from a decimal value
   //
   DecimalDegrees = value;
  }
  /// <summary>
  /// Hours is assigned first because the Minutes and Seconds setters read it when carrying overflow
  /// and recomputing decimal degrees.
  /// </summary>
  public Angle (int hours, int minutes, double seconds) {
   //
   //   Angle constructor from sexagesimal measurement
   //
   Hours = hours;
   //
   //   The angle's decimal value is calculated when both the minutes and seconds are set
   //
   Minutes = minutes;
   Seconds = seconds;
  }
  public Angle (int hours, double minutes) {
   //
   //   Angle constructor from sexagesimal measurement
   //
   Hours = hours;
   //
   //   The angle's decimal value is calculated when the decimal minutes are set
   //
   DecimalMinutes = minutes;
  }
  /// <summary>
  /// Unreadable text surfaces as FormatException from Parse; null or empty text as
  /// ArgumentNullException.
  /// </summary>
  public Angle (string value) {
   //
   //   Use the standard Parse method to get a new structure,
   //   then transfer this structure to the new angle
   //
   Angle angle = Angle.Parse(value, CultureInfo.CurrentCulture);
   //
   //   Copying the decimal degrees transfers all other values
   //
   DecimalDegrees = angle.DecimalDegrees;
  }
  public Angle (string value, CultureInfo culture) {
   //
   //   Use the standard Parse method to get a new structure,
   //   then transfer this structure to the new angle
   //
   Angle angle = Angle.Parse(value, culture);
   //
   //   Copying the decimal degrees transfers all other values
   //
   DecimalDegrees = angle.DecimalDegrees;
  }
  public virtual bool IsImmutable
  {
   get {
    return pIsImmutable;
   }
  }
  /// <summary>
  /// A double is wrapped in a new Angle and so normalized first: against 370.0 this compares with
  /// 10. Anything else, null included, throws ArgumentException.
  /// </summary>
  public int CompareTo(object obj)
  {
   //
   //   First check if the types are comparable
   //
   if (obj is Angle || obj is double) {
    Angle angle = (obj is double) ? new Angle((double)obj) : (Angle)obj;
    //
    //   decide by comparing angle's decimal degrees
    //
    return DecimalDegrees.CompareTo(angle.DecimalDegrees);
   } else {
    throw new ArgumentException("An Angle can only be compared with another Angle, or a Double.");
   }
  }
  /// <summary>
  /// The copy is always mutable, whatever this angle's IsImmutable says.
  /// </summary>
  public Angle Clone ()
  {
   return new Angle(DecimalDegrees);
  }
  public Radian ToRadians ()
  {
   return ToRadians(DecimalDegrees);
  }
  public static Radian ToRadians (double value)
  {
   return new Radian(value * Math.PI / 180);
  }
  public void FromRadians (Radian value)
  {
   DecimalDegrees = value.Value / Math.PI * 180;
  }
  //   Properties
  public double DecimalDegrees
  {
   get {
    return pDecimalDegrees;
   }
   // Normalizing before the equality check means assigning 370 to an angle of 10 changes nothing
   // and raises no events.
   set {
    if (IsImmutable) {
     throw new GpsException("This value is read-only and cannot be altered.");
    }
    value = Angle.Normalize(value);
    if (pDecimalDegrees == value) {
     return;
    }
    pDecimalDegrees = value;
    //
    //   Update the sexagesimal measures
    //
    SetSexagesimal();
    if (DecimalDegreesChanged != null) {
     DecimalDegreesChanged.Invoke(this, new AngleEventArgs(this));
    }
   }
  }
  public double DecimalMinutes
  {
   get {
    return pMinutes + pSeconds / 60;
   }
   set {
    if (IsImmutable) {
     throw new GpsException("This value is read-only and cannot be altered.");
    }
    int hour = pHours;
    // Whole hours are carried out of 60 or more minutes, away from zero: hours -1 with 90 minutes
    // become -2 and 30.
    if (value >= 60) {
     hour += (pHours < 0 ? -1 : 1) * Convert.ToInt32(Math.Floor(value / 60.0));
     value %= 60;
    }
    //
    //  Convert decimal minutes to sexagesimal
    //
    int minutes = 0;
    double seconds = 0;
    double doubleMinutes = value;
    // IntPart truncates and the fraction becomes seconds: 30.5 minutes gives 30' 30".
    minutes = Angle.IntPart(doubleMinutes, CultureInfo.CurrentCulture) % 60;
    double doubleSeconds = (doubleMinutes - minutes) * 60;
    seconds = doubleSeconds % 60;
    // Hours is set before Minutes and Seconds because their setters read it when recomputing
    // decimal degrees.
    if (hour != pHours) {
     Hours = hour;
    }
    if (minutes != pMinutes) {
     Minutes = minutes;
    }
    if (seconds != pSeconds) {
     Seconds = seconds;
    }
   }
  }
  public bool Equals (Angle value)
  {
   //
   //   This default method uses 4 digits of comparison precision.  Full double precision is overkill.
   //
   return Equals(value, 4);
  }
  public virtual bool Equals (Angle value, int decimals)
  {
   if (value == null) {
    return false;
   }
   // Both sides are rounded rather than compared by difference: 10.00004 equals 10.00001 at four
   // decimals, but not 10.00006.
   return Math.Round(DecimalDegrees, decimals) == Math.Round(value.DecimalDegrees, decimals);
  }
  public override bool Equals (object obj)
  {
   // The runtime types must match exactly, so an Angle never equals an Azimuth of the same
   // degrees.
   if (obj == null || GetType() != obj.GetType()) {
    return false;
   }
   return Equals((Angle)obj, 4);
  }
  public void Increment ()
  {
   DecimalDegrees = DecimalDegrees + 1;
  }
  public void Add (Angle value)
  {
   DecimalDegrees = DecimalDegrees + value.DecimalDegrees;
  }
  public void Decrement ()
  {
   DecimalDegrees = DecimalDegrees - 1;
  }
  public void Subtract (Angle value)
  {
   DecimalDegrees = DecimalDegrees - value.DecimalDegrees;
  }
  public void Multiply (Angle value)
  {
   DecimalDegrees = DecimalDegrees * value.DecimalDegrees;
  }
  public void Divide (Angle value)
  {
   DecimalDegrees = DecimalDegrees / value.DecimalDegrees;
  }
  public bool IsLessThan (Angle value)
  {
   return CompareTo(value) < 0;
  }
  public bool IsLessThanOrEqualTo (Angle value)
  {
   // The strict test uses exact values but the equality test rounds to four decimals, so angles
   // differing past the fourth decimal count as equal.
   return (CompareTo(value) < 0) || Equals(value);
  }
  public bool IsGreaterThan (Angle value)
  {
   return CompareTo(value) > 0;
  }
  public bool IsGreaterThanOrEqualTo (Angle value)
  {
   return (CompareTo(value) > 0) || Equals(value);
  }
  public override int GetHashCode ()
  {
   return Math.Round(DecimalDegrees, 4).GetHashCode();
  }
  public int Hours
  {
   get {
    return pHours;
   }
   set {
    if (IsImmutable) {
     throw new GpsException("This value is read-only and cannot be altered.");
    }
    // Normalized as a double and converted back: 370 becomes 10, -400 becomes -40.
    value = Convert.ToInt32(Angle.Normalize(value));
    if (pHours == value) {
     return;
    }
    pHours = value;
    // HoursChanged fires before SetDecimalDegrees, so its handlers still see the old decimal
    // value.
    if (HoursChanged != null) {
     HoursChanged(this, new AngleEventArgs(this));
    }
    SetDecimalDegrees();
   }
  }
  public int Minutes
  {
   get {
    return pMinutes;
   }
   set {
    if (IsImmutable) {
     throw new GpsException("This value is read-only and cannot be altered.");
    }
    int newHours = Hours;
    //
    //   Convert excess minutes to hours
    //
    if (value >= 60) {
     //
     //   The only way to get this result is negative hours and negative minutes.
     //   -1° 330' is not the same as -1° + 330' or -2° 30
     //
     if (Hours < 0) {
       newHours = Hours - Convert.ToInt32(Math.Floor(value / 60.0));
       value %= 60;
     } else {
       newHours = Hours + Convert.ToInt32(Math.Floor(value / 60.0));
       value %= 60;
     }
    }
    //
    //   Convert negative minutes to hours (assume degrees are negative here)
    //
    if (value <= -60) {
     //
     //   Hours can be negative or positive
     //
     newHours = Hours + Convert.ToInt32(Math.Floor(value / 60.0));
     // Borrowing from hours: 5° -90' gives floor(-1.5) = -2, so 3° 30'. Minutes from -59 to -1 are
     // kept as they are.
     value = Convert.ToInt32(Math.Abs(value % 60));
    }
    if (pMinutes == value && Hours == newHours) {
     return;
    }
    if (pMinutes != value) {
     pMinutes = value;
     if (MinutesChanged != null) {
      MinutesChanged.Invoke(this, new AngleEventArgs(this));
     }
    }
    if (newHours != Hours) {
     Hours = newHours;
    }
    
    // Still needed when the hours did not change, since only the Hours setter recomputes decimal
    // degrees.
    SetDecimalDegrees();
   }
  }
  public static Angle Parse(string value) {
   return Parse(value, CultureInfo.CurrentCulture);
  }
  public static Angle Parse (string value, CultureInfo culture)
  {
   Angle angle = default(Angle);
   // This check is outside the try, so it is not rewrapped as FormatException.
   if (value == null || value.Length == 0) {
    throw (new ArgumentNullException("value", "The Parse method requires a decimal or sexagesimal measurement."));
   }
   try {
    //
    //   Create a new structure to work with
    //
    angle = new Angle();
    //
    //   N, S, E, and W characters are stripped from the text
    //
    value = value.ToUpper(CultureInfo.InvariantCulture).Replace("N", "").Replace("S", "").Replace("E", "").Replace("W", "").Replace("°", " ").Replace("'", " ").Replace("\"", " ").Replace("  ", " ").Trim();
    // Hemisphere letters are dropped without changing the sign, so "45 S" and "45 N" both parse as
    // 45.
    string[] values = value.Split(' ');
    switch (values.Length) {
     case 1:
      //
      //   The string representation is 7 chars long.
      //
      if (values[0].Length == 7 && values[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) == -1) {
       // Seven characters with no decimal separator are read as DDDMMSS: "0453015" gives 45° 30'
       // 15".
       angle.Hours = Convert.ToInt32(values[0].Substring(0, 3), culture);
       angle.Minutes = Convert.ToInt32(values[0].Substring(3, 2), culture);
       angle.Seconds = double.Parse(values[0].Substring(5, 2), culture);
      //
      //   The string represents the angle as a decimal value
      //
      } else {
       angle.DecimalDegrees = double.Parse(values[0], culture);
      }
      break;
     case 2:
      //
      //   Only the right-most value can be decimal... universally
      //
      if (values[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) != -1) {
       throw (new FormatException("Only the right-most portion of a sexagesimal measurement can be a fractional value."));
      }
      //
      //   The hours and decimal minutes will be parsed into temporary values
      //
      angle.Hours = Convert.ToInt32(values[0], culture); 
      //   Setting decimal minutes converts to minutes and seconds if necessary
      angle.DecimalMinutes = double.Parse(values[1], culture);
      break;
     // Degrees, minutes and seconds, such as "45 30 15.5"; only the seconds may hold a decimal
     // separator.
     case 3:
      if (values[0].IndexOf(culture.NumberFormat.NumberDecimalSeparator) != -1 || values[1].IndexOf(culture.NumberFormat.NumberDecimalSeparator) != -1) {
       throw (new FormatException("Only the right-most portion of a sexagesimal measurement can be a fractional value."));
      }
      //
      //   The hours, minutes and seconds are parsed
      //
      angle.Hours = Convert.ToInt32(values[0], culture);
      angle.Minutes = Convert.ToInt32(values[1], culture);
      angle.Seconds = double.Parse(values[2], culture);
      break;
     default:
      throw (new FormatException("Extra characters were encountered while parsing an angular measurement.  Only hours, minutes, and seconds are allowed."));
    }
   //
   //   Anything can happen in an Angle structure, so catch all errors to ensure that formatting errors are caught.
   //
   } catch (Exception e) {
    // Every failure inside the try, including the FormatExceptions thrown above, is rewrapped here
    // with the cause as inner exception.
    throw new FormatException ("The specified text was not fully understood as an angular measurement.", e);
   }
   return angle;
  }
  public double Seconds
  {
   get {
    return pSeconds;
   }
   set {
    if (IsImmutable) {
     throw new GpsException("This value is read-only and cannot be altered.");
    }
    int newHours = Hours;
    int newMinutes = Minutes;
    //
    //   Convert excess seconds to minutes
    //
    if (value >= 60) {
     newMinutes += (int)(Math.Floor(value / 60));
     value %= 60;
    }
    //
    //   Convert negative seconds to minutes
    //
    if (value <= -60) {
     // Ceiling rounds toward zero for negatives: -90 seconds gives -1 minute and -30, then 30 once
     // the minutes are negative. Values from -59 to -1 are kept.
     newMinutes += (int)(Math.Ceiling(value / 60));
     value %= 60;
     //
     //   Ensure consistent sign treatment assuming that degree is negative here
     //
     if (newMinutes < 0) {
      value = Math.Abs(value);
     }
    }
    //
    //   If seconds returned minutes unnormalized... minutes can return hours unnormalized
    //
    if (newMinutes >= 60) {
     newHours += (newHours < 0 ? -1 : 1) * (int)Math.Floor((double)(newMinutes / 60));
     newMinutes %= 60;
    }
    //
    //   Operations can take place in any order for negative values.
    //
    if (newMinutes <= -60) {
     newHours += (int)Math.Ceiling((double)(newMinutes / 60));
     newMinutes %= 60;
     //
     //   Ensure consistent sign treatment (assuming degree is negative here)
     //
     if (newHours < 0) {
      newMinutes = Math.Abs(newMinutes);
     }
    }
    if (pHours == newHours && pSeconds == value && pMinutes == newMinutes) {
     return;
    }
    // SecondsChanged fires before hours and minutes are applied, so its handlers can see stale
    // parts and decimal degrees.
    pSeconds = value;
    if (SecondsChanged != null) {
     SecondsChanged.Invoke(this, new AngleEventArgs(this));
    }
    
    // Hours goes before Minutes because the Minutes setter reads Hours when recomputing.
    if (Hours != newHours) {
     Hours = newHours;
    }
    if (Minutes != newMinutes) {
     Minutes = newMinutes;
    }
    
    SetDecimalDegrees();
   }
  }
   
  //   Methods
  public override string ToString () {
   return ToString("g", CultureInfo.CurrentCulture);
  }
  public virtual string ToString (string format) {
   return ToString(format, CultureInfo.CurrentCulture);
  }
  public string ToString (string format, IFormatProvider formatProvider) {
   // formatProvider must be null or a CultureInfo; this cast sits outside the try, so another
   // provider type fails unwrapped.
   CultureInfo culture = (formatProvider == null) ? CultureInfo.CurrentCulture : (CultureInfo)formatProvider;
   int firstIndex = 0;
   int lastIndex = 0;
   string token = null;
   string numberFormat = null;
   bool hasDecimal = false;
   string result;
   try {
    //
    //   The general format (also when none is given) shows decimal degrees with one decimal place
    //
    if (format == null || format == "g") {
     // For 45.5 this yields "045.5°".
     format = "hhh.h°";
    }
    // Only lowercase d is mapped before upper-casing, so "d" and "h" both mean degrees while "D"
    // matches no token. Literal text is upper-cased too.
    format = format.Replace("d", "h");
    format = format.ToUpper(CultureInfo.InvariantCulture);
    if (format.IndexOf(culture.NumberFormat.NumberDecimalSeparator) != format.LastIndexOf(culture.NumberFormat.NumberDecimalSeparator)) {
     throw new ArgumentException("Only one decimal value is allowed when formatting an Sexagesimal.");
    }
    //
    //   Hours
    //
    firstIndex = format.IndexOf("H");
    if (firstIndex > -1) {
     lastIndex = format.LastIndexOf("H");
     // A token spans from the first to the last occurrence of its letter, so anything between is
     // replaced as well.
     token = format.Substring(firstIndex, lastIndex - firstIndex + 1);
     numberFormat = token.Replace("H", "0");
     // With a decimal the full angle is printed, otherwise whole degrees; both drop the sign, so
     // -45.5 and 45.5 print alike.
     if (numberFormat.IndexOf(culture.NumberFormat.NumberDecimalSeparator) > -1) {
      hasDecimal = true;
      format = format.Replace(token, Math.Abs(DecimalDegrees).ToString(numberFormat, culture));
     } else {
      format = format.Replace(token, Math.Abs(Hours).ToString(numberFormat, culture));
     }
    }
    //
    //   Minutes
    //
    firstIndex = format.IndexOf("M");
    if (firstIndex > -1) {
     lastIndex = format.LastIndexOf("M");
     token = format.Substring(firstIndex, lastIndex - firstIndex + 1);
     numberFormat = token.Replace("M", "0");
     if (numberFormat.IndexOf(culture.NumberFormat.NumberDecimalSeparator) > -1) {
      if (hasDecimal) {
       throw new ArgumentException("Only the right-most value of a sexigesimal may be formatted as a decimal.");
      }
      hasDecimal = true;
      format = format.Replace(token, DecimalMinutes.ToString(numberFormat, culture));
     } else {
      format = format.Replace(token, Minutes.ToString(numberFormat, culture));
     }
    }
    //
    //   Seconds
    //
    firstIndex = format.IndexOf("S");
    if (firstIndex > -1) {
     lastIndex = format.LastIndexOf("S");
     token = format.Substring(firstIndex, lastIndex - firstIndex + 1);
     numberFormat = token.Replace("S", "0");
     if (numberFormat.IndexOf(culture.NumberFormat.NumberDecimalSeparator) > -1) {
      if (hasDecimal) {
       throw new ArgumentException("Only the right-most value of a sexigesimal may be formatted as a decimal.");
      }
      hasDecimal = true;
      format = format.Replace(token, Seconds.ToString(numberFormat, culture));
     } else {
      format = format.Replace(token, Seconds.ToString(numberFormat, culture));
     }
    }
    if (format == "°") {
     format = "0°";
    }
    result = format;
   } catch (Exception e) {
    throw new ArgumentException("Invalid string format for ToString method.", e);
   }
   return result;
  }
  /// <summary>
  /// Truncates toward zero by cutting the text at the decimal separator: 12.9 gives 12, -12.9 gives
  /// -12. Formatting rounds to 15 places first, so a value a hair below a whole number yields that
  /// number; values beyond int range throw OverflowException.
  /// </summary>
  internal static int IntPart (double Value, CultureInfo culture)
  {
   string doubleValue = Value.ToString("0.000000000000000", CultureInfo.CurrentCulture);
   doubleValue = doubleValue.Replace(culture.NumberFormat.NumberGroupSeparator, "");
   if (doubleValue.IndexOf(culture.NumberFormat.NumberDecimalSeparator) > -1) {
    doubleValue = doubleValue.Substring(0, doubleValue.IndexOf(culture.NumberFormat.NumberDecimalSeparator));
   }
   return int.Parse(doubleValue, culture);
  }
  /// <summary>
  /// Rebuilds the parts from the magnitude of the decimal value: 45.5125 gives 45° 30' 45". Fields
  /// are written directly, since the setters would call SetDecimalDegrees and feed back into the
  /// value.
  /// </summary>
  protected void SetSexagesimal()
  {
   int hours = 0;
   int minutes = 0;
   double seconds = 0;
   hours = IntPart(Math.Abs(pDecimalDegrees), CultureInfo.CurrentCulture);
   double doubleMinutes = (Math.Abs(pDecimalDegrees) - hours) * 60;
   minutes = IntPart(doubleMinutes, CultureInfo.CurrentCulture) % 60;
   double doubleSeconds = (doubleMinutes - minutes) * 60;
   seconds = Math.Round((doubleSeconds % 60), 6);
   //
   // Normalize seconds and minutes
   //   
   if (seconds < 0) seconds = 0;
   if (seconds >= 60) {
    minutes += Convert.ToInt32(Math.Floor(seconds / 60));
    seconds %= 60;
   }
   if (minutes >= 60) {
    hours += Convert.ToInt32(Math.Floor((double)(minutes / 60)));
    minutes %= 60;
   }
   // Only the hours carry the sign, so for -0.5 they are 0 and SetDecimalDegrees keeps the sign
   // from the stored decimal value.
   if (pDecimalDegrees < 0) {
    hours = -Math.Abs(hours);
   }
   if (hours != pHours) {
    pHours = hours;
    if (HoursChanged != null) {
     HoursChanged.Invoke(this, new AngleEventArgs(this));
    }
   }
   if (minutes != pMinutes) {
    pMinutes = minutes;
    if (MinutesChanged != null) {
     MinutesChanged.Invoke(this, new AngleEventArgs(this));
    }
   }
   if (seconds != pSeconds) {
    pSeconds = seconds;
    if (SecondsChanged != null) {
     SecondsChanged.Invoke(this, new AngleEventArgs(this));
    }
   }
  }
  /// <summary>
  /// The sign comes from hours alone and minutes and seconds add to the magnitude: (10, 30, 36)
  /// gives 10.51 and (-44, 30, 0) gives -44.5. The result is reduced modulo 360 keeping its sign.
  /// </summary>
  public static double ToDecimalDegrees(int hours, int minutes, double seconds)
  {
   //
   //   I'm interpreting the ° - ' notation here (44° -30') as being equivalent to (-44 + -0.5)
   //   and the (0° -30') as being (0 + -0.5)
   //
   if (hours < 0) {
    return -((Math.Abs(hours) + minutes / 60.0 + seconds / 3600) % 360);
   } else {
    return (hours + minutes / 60.0 + seconds / 3600) % 360;
   }
  }
  protected void SetDecimalDegrees()
  {
   double value = ToDecimalDegrees(Hours, Minutes, Seconds);
   //
   //   Zero hours carry no sign: a negative angle under one degree stays negative
   //
   if (Hours == 0 && pDecimalDegrees < 0) {
    value = -Math.Abs(value);
   }
   if (value != pDecimalDegrees) {
    pDecimalDegrees = value;
    if (DecimalDegreesChanged != null) {
     DecimalDegreesChanged.Invoke(this, new AngleEventArgs(this));
    }
   }
  }
  //   Operators
  public static implicit operator Angle (Radian value)
  {
   return value.ToAngle();
  }
  /// <summary>
  /// Normalized on the way in: 370 converts to an angle of 10.
  /// </summary>
  public static implicit operator Angle (double value)
  {
   return new Angle(value);
  }
  public static implicit operator Angle (int value)
  {
   return new Angle((double)value);
  }
  public static explicit operator Angle (string value)
  {
   return Angle.Parse(value, CultureInfo.CurrentCulture);
  }
  public static implicit operator double (Angle value)
  {
   return value.DecimalDegrees;
  }
  public static implicit operator string (Angle value)
  {
   return value.ToString("g", CultureInfo.CurrentCulture);
  }
 }
}
