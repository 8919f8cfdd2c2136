using System;
using System.Globalization;

namespace FenbeRex.Gps
{
	/// <summary>
	/// An angle along the horizon measured clockwise from a specified origin or direction, typically north.
	/// </summary>
	public sealed class Azimuth : Angle, IFormattable
	{

		// the threshold values for each cardinal direction
		/// <summary>
		/// The value of an azimuth (bearing) when due north.
		/// </summary>
		public static readonly double North = 0.0;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to north by 22.5 degrees.
		/// </summary>
		public static readonly double NorthNorthEast = 22.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 45 degrees from north.
		/// </summary>
		public static readonly double NorthEast = 45.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 67.5 degrees from north.
		/// </summary>
		public static readonly double EastNorthEast = 67.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when due east.
		/// </summary>
		public static readonly double East = 90.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 112.5 degrees from north.
		/// </summary>
		public static readonly double EastSouthEast = 112.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 135 degrees from north.
		/// </summary>
		public static readonly double SouthEast = 135.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 157.5 degrees from north.
		/// </summary>
		public static readonly double SouthSouthEast = 157.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when due south.
		/// </summary>
		public static readonly double South = 180.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 202.5 degrees from north.
		/// </summary>
		public static readonly double SouthSouthWest = 202.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 225 degrees from north.
		/// </summary>
		public static readonly double SouthWest = 225.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 247.5 degrees from north.
		/// </summary>
		public static readonly double WestSouthWest = 247.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when due west.
		/// </summary>
		public static readonly double West = 270.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 292.5 degrees from north.
		/// </summary>
		public static readonly double WestNorthWest = 292.5000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 315 degrees from north.
		/// </summary>
		public static readonly double NorthWest = 315.0000;
		/// <summary>
		/// The value of an azimuth (bearing) when perpindicular to 337.5 degrees from north.
		/// </summary>
		public static readonly double NorthNorthWest = 337.5000;


		private bool pIsImmutable = false;

		/// <summary>
		/// Occurs when the decimal degrees of the azimuth value has changed such that the cardinal direction has changed.
		/// </summary>
		public event AzimuthEventHandler CardinalDirectionChanged;

		/// <summary>
		/// Converts a <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value into an unsigned decimal value representing the number of degrees true north this azimuth is.  For example, a value of 270.0.
		/// </summary>
		/// <param name="value">The <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value to convert into a value type.</param>
		/// <returns>An unsigned decimal value representing the number of degrees true north this azimuth is.</returns>
		public static implicit operator double(FenbeRex.Gps.Azimuth value)
		{
			return value.DecimalDegrees;
		}

		/// <summary>
		/// Converts an unsigned decimal value representing the number of degrees from true north into an Azimuth object.
		/// </summary>
		/// <param name="value">A value representing the number of degrees from true north. For example, 270.0.</param>
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> that represents the azimuth.</returns>
		public static implicit operator Azimuth(double value)
		{
			// The value is normalized but not made positive: 450 gives 90, while -90 stays -90 and
			// so maps to North in CardinalDirection.
			return new FenbeRex.Gps.Azimuth(value);
		}

		/// <summary>
		/// Converts an unsigned integer value representing the number of degrees from true north into an Azimuth object.
		/// </summary>
		/// <param name="value">A value representing the number of degrees from true north. For example, 270.</param>
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> that represents the azimuth.</returns>
		public static implicit operator Azimuth(int value)
		{
			return new FenbeRex.Gps.Azimuth(value);
		}

		/// <summary>
		/// Converts a double value thought to represent an azimuth in radians to degress.
		/// </summary>
		/// <param name="value">A double value of which is assumed to represent an azimuth in radians.</param>
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> that represents the azimuth value in degrees.</returns>
		public static implicit operator Azimuth(Radian value)
		{
			// Built from the decimal degrees, so the result is normalized like any other value.
			return new FenbeRex.Gps.Azimuth(value.ToAngle().DecimalDegrees);
		}


		/// <summary>
		/// Converts a <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value into a culture-sensitive textual representation of the azimuth.
		/// </summary>
		/// <param name="value">The <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value to convert into a value type.</param>
		/// <returns>A string representation of the azimuth.</returns>
		public static implicit operator string(FenbeRex.Gps.Azimuth value)
		{
			// The general format has no C token, so the text holds degrees only, such as "090.0°".
			return value.ToString("g",System.Globalization.CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Converts a textual representation of an azimuth into an <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value type.
		/// </summary>
		/// <param name="value">The textual representation of an azimuth to convert to an <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value type.</param>
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> object whose decimal degrees are specified the value parameter.</returns>
		public static explicit operator Azimuth(string value)
		{
			// Goes through Azimuth.Parse, so direction names are accepted as well as numbers.
			return Azimuth.Parse(value,CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Converts a <see cref="FenbeRex.Gps.CardinalDirection">CardinalDirection</see> value type into an <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value type.
		/// </summary>
		/// <param name="value">The <see cref="FenbeRex.Gps.CardinalDirection">CardinalDirection</see> object to convert to an <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> value type.</param>
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> object equal to the specified cardinal direction.</returns>
		public static implicit operator Azimuth(CardinalDirection value)
		{
			// Each direction maps to the centre of its sector, for example SouthWest to 225.
			return new FenbeRex.Gps.Azimuth(value);
		}


		/// <summary>
		/// Creates a new instance of the Azimuth class.
		/// </summary>
		public Azimuth()
		{
		}

		/// <summary>
		/// Creates a new instance of the Azimuth class specifying the azimuth value and if it is immutable.
		/// </summary>
		/// <param name="value">The unsigned decimal degrees true north of this azimuth.</param>
		/// <param name="isImmutable">Whether this azimuth is immutable.</param>
		public Azimuth(double value, bool isImmutable) : base(value, isImmutable)
		{
			// The base constructor has already set its own flag, which is the one the setters
			// check.
			this.pIsImmutable = isImmutable;
		}

		/// <summary>
		/// Creates a new instance of the Azimuth class specifying the azimuth value.
		/// </summary>
		/// <param name="decimalDegrees">The unsigned decimal degrees true north of this azimuth.</param>
		public Azimuth(double decimalDegrees) : base(decimalDegrees) {}

		/// <summary>
		/// Creates a new instance of the Azimuth class specifying the azimuth value as a cardinal direction.
		/// </summary>
		/// <param name="cardinalDirection">The cardinal direction to initialize this azimuth to.</param>
		public Azimuth(FenbeRex.Gps.CardinalDirection cardinalDirection)
		{
			// A value matched by no case leaves the azimuth at 0, the same as North. No event is
			// raised here, since no handler can be attached yet.
			switch (cardinalDirection)
			{
				case CardinalDirection.East:
					this.DecimalDegrees = Azimuth.East;
					break;
				case CardinalDirection.EastNorthEast:
					this.DecimalDegrees = Azimuth.EastNorthEast;
					break;
				case CardinalDirection.EastSouthEast:
					this.DecimalDegrees = Azimuth.EastSouthEast;
					break;
				case CardinalDirection.North:
					this.DecimalDegrees = Azimuth.North;
					break;
				case CardinalDirection.NorthEast:
					this.DecimalDegrees = Azimuth.NorthEast;
					break;
				case CardinalDirection.NorthNorthEast:
					this.DecimalDegrees = Azimuth.NorthNorthEast;
					break;
				case CardinalDirection.NorthNorthWest:
					this.DecimalDegrees = Azimuth.NorthNorthWest;
					break;
				case CardinalDirection.NorthWest:
					this.DecimalDegrees = Azimuth.NorthWest;
					break;
				case CardinalDirection.South:
					this.DecimalDegrees = Azimuth.South;
					break;
				case CardinalDirection.SouthEast:
					this.DecimalDegrees = Azimuth.SouthEast;
					break;
				case CardinalDirection.SouthSouthEast:
					this.DecimalDegrees = Azimuth.SouthSouthEast;
					break;
				case CardinalDirection.SouthSouthWest:
					this.DecimalDegrees = Azimuth.SouthSouthWest;
					break;
				case CardinalDirection.SouthWest:
					this.DecimalDegrees = Azimuth.SouthWest;
					break;
				case CardinalDirection.West:
					this.DecimalDegrees = Azimuth.West;
					break;
				case CardinalDirection.WestNorthWest:
					this.DecimalDegrees = Azimuth.WestNorthWest;
					break;
				case CardinalDirection.WestSouthWest:
					this.DecimalDegrees = Azimuth.WestSouthWest;
					break;
			}
		}

		/// <summary>
		/// Creates a new instance of the Azimuth class specifying the whole hours, whole and fractional minutes, and seconds.
		/// </summary>
		/// <param name="hours">Whole hours value.</param>
		/// <param name="minutes">Whole and fractional minutes value.</param>
		/// <param name="seconds">Fractional or whole seconds value.</param>
		public Azimuth(int hours, int minutes, double seconds) : base(hours, minutes, seconds) {}

		/// <summary>
		/// Creates a new instance of the Azimuth class specifying the whole hours and whole and fractioanl minutes.
		/// </summary>
		/// <param name="hours">Whole hours value.</param>
		/// <param name="minutes">Whole and fractional minutes value.</param>
		public Azimuth(int hours, double minutes) : base(hours, minutes) {}

		/// <summary>
		/// Creates a new instance of the Azimuth class, attempting to parse and add the specified value to this new object.
		/// </summary>
		/// <param name="value">The value to add to the new object.</param>
		public Azimuth(string value) : base(value) {}

		/// <summary>
		/// Creates a new instance of the Azimuth class, attempting to parse and add the specified value to this new object, using the provided culture information.
		/// </summary>
		/// <param name="value">The string to interpret the value of.</param>
		/// <param name="culture">The culture information to use when interperting the value parameter.</param>
		public Azimuth(string value, CultureInfo culture) : base(value, culture)
		{
		}


		/// <summary>
		/// The compass direction a user's receiver is currently reporting as their direction of travel.
		/// </summary>
		public static FenbeRex.Gps.Azimuth CurrentBearing
		{
			get
			{
				return Receiver.CurrentBearing;
			}
		}


		/// <summary>
		/// Creates a copy of the current azimuth instance which is mutable.
		/// </summary>
		/// <returns>A mutable copy of this instance's object.</returns>
		public FenbeRex.Gps.Azimuth Clone()
		{
			// The copy is always mutable and has no event handlers attached.
			return new Azimuth(this.DecimalDegrees);
		}


		/// <summary>
		/// The magnetic compass direction a user's receiver is currently reporting as their direction of travel.
		/// </summary>
		public static FenbeRex.Gps.Azimuth CurrentMagneticBearing
		{
			get
			{
				return Receiver.CurrentMagneticBearing;
			}
		}

		/// <summary>
		/// Gets or sets the value of this instance represented as decimal degrees with maximum resolution.
		/// </summary>
		public new double DecimalDegrees
		{
			get
			{
				return base.DecimalDegrees;
			}
			set
			{
				// These members hide rather than override the base ones, so
				// CardinalDirectionChanged fires only when the value is set through an Azimuth
				// reference; Angle methods such as Add or Increment, and assignments through an
				// Angle reference, bypass it. The base setters call one another through the base
				// members, so one assignment raises the event at most once.
				CardinalDirection prevDirection=this.CardinalDirection;
				base.DecimalDegrees = value;
				// The direction is compared before and after, so a move within one 22.5° sector
				// raises nothing, and a setter that throws raises nothing either.
				if ((this.CardinalDirection!=prevDirection) && (this.CardinalDirectionChanged!=null))
				{
					// Raised after the new value is stored, so handlers read the new direction.
					this.CardinalDirectionChanged(this,new AzimuthEventArgs(this));
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of this instance represented as decimal minutes with maximum resolution.
		/// </summary>
		public new double DecimalMinutes
		{
			get
			{
				return base.DecimalMinutes;
			}
			set
			{
				// Same before-and-after check; hours carried by the base setter fall within the
				// single comparison.
				CardinalDirection prevDirection=this.CardinalDirection;
				base.DecimalMinutes = value;
				if ((this.CardinalDirection!=prevDirection) && (this.CardinalDirectionChanged!=null))
				{
					this.CardinalDirectionChanged(this,new AzimuthEventArgs(this));
				}
			}
		}


		/// <summary>
		/// Gets or sets the value of this instance represented as the whole hours.
		/// </summary>
		public new int Hours
		{
			get
			{
				return base.Hours;
			}
			set
			{
				CardinalDirection prevDirection=this.CardinalDirection;
				base.Hours = value;
				if ((this.CardinalDirection!=prevDirection) && (this.CardinalDirectionChanged!=null))
				{
					this.CardinalDirectionChanged(this,new AzimuthEventArgs(this));
				}
			}
		}


		/// <summary>
		/// Gets or sets the value of this instance represented as whole minutes.
		/// </summary>
		public new int Minutes
		{
			get
			{
				return base.Minutes;
			}
			set
			{
				// Same check; minute overflow carried into hours by the base setter counts as one
				// change.
				CardinalDirection prevDirection=this.CardinalDirection;
				base.Minutes = value;
				if ((this.CardinalDirection!=prevDirection) && (this.CardinalDirectionChanged!=null))
				{
					this.CardinalDirectionChanged(this,new AzimuthEventArgs(this));
				}
			}
		}


		/// <summary>
		/// Converts the string representation of an azimuth value using the current culture's format information.
		/// </summary>
		/// <param name="value">The string representation of an azimuth value to parse.</param>
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> object resulting from the parsing process.</returns>
		public static new FenbeRex.Gps.Azimuth Parse(string value)
		{
			return Azimuth.Parse(value,CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Converts the string representation of an azimuth value using the supplied culture's format information.
		/// </summary>
		/// <param name="value">The string representation of an azimuth value to parse.</param>
		/// <param name="culture">An object that describes culture-specific format information.</param> 
		/// <returns>An <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> object resulting from the parsing process.</returns>
		public static new FenbeRex.Gps.Azimuth Parse(string value, CultureInfo culture)
		{

			// Only this method maps direction names; the string constructors go through
			// Angle.Parse, which strips the letters N, S, E and W, so "NE" fails there. Matching
			// is exact after upper-casing with no trimming, so " NE" falls through to the numeric
			// parse. A null value throws NullReferenceException here, before Angle.Parse's own
			// null check.
			switch (value.ToUpper(CultureInfo.InvariantCulture))
			{
				case "N":
				case "NORTH":
					return new FenbeRex.Gps.Azimuth(North);
				case "NNE":
				case "NORTHNORTHEAST":
				case "NORTH-NORTHEAST":
				case "NORTH NORTHEAST":
					return new FenbeRex.Gps.Azimuth(NorthNorthEast);
				case "NE":
				case "NORTHEAST":
				case "NORTH-EAST":
				case "NORTH EAST":
					return new FenbeRex.Gps.Azimuth(NorthEast);
				case "ENE":
				case "EASTNORTHEAST":
				case "EAST-NORTHEAST":
				case "EAST NORTHEAST":
					return new FenbeRex.Gps.Azimuth(EastNorthEast);
				case "E":
				case "EAST":
					return new FenbeRex.Gps.Azimuth(East);
				case "ESE":
				case "EASTSOUTHEAST":
				case "EAST-SOUTHEAST":
				case "EAST SOUTHEAST":
					return new FenbeRex.Gps.Azimuth(EastSouthEast);
				case "SE":
				case "SOUTHEAST":
				case "SOUTH-EAST":
				case "SOUTH EAST":
					return new FenbeRex.Gps.Azimuth(SouthEast);
				case "SSE":
				case "SOUTHSOUTHEAST":
				case "SOUTH-SOUTHEAST":
				case "SOUTH SOUTHEAST":
					return new FenbeRex.Gps.Azimuth(SouthSouthEast);
				case "S":
				case "SOUTH":
					return new FenbeRex.Gps.Azimuth(South);
				case "SSW":
				case "SOUTHSOUTHWEST":
				case "SOUTH-SOUTHWEST":
				case "SOUTH SOUTHWEST":
					return new FenbeRex.Gps.Azimuth(SouthSouthWest);
				case "SW":
				case "SOUTHWEST":
				case "SOUTH-WEST":
				case "SOUTH WEST":
					return new FenbeRex.Gps.Azimuth(SouthWest);
				case "WSW":
				case "WESTSOUTHWEST":
				case "WEST-SOUTHWEST":
				case "WEST SOUTHWEST":
					return new FenbeRex.Gps.Azimuth(WestSouthWest);
				case "W":
				case "WEST":
					return new FenbeRex.Gps.Azimuth(West);
				case "WNW":
				case "WESTNORTHWEST":
				case "WEST-NORTHWEST":
				case "WEST NORTHWEST":
					return new FenbeRex.Gps.Azimuth(WestNorthWest);
				case "NW":
				case "NORTHWEST":
				case "NORTH-WEST":
				case "NORTH WEST":
					return new FenbeRex.Gps.Azimuth(NorthWest);
				case "NNW":
				case "NORTHNORTHWEST":
				case "NORTH-NORTHWEST":
				case "NORTH NORTHWEST":
					return new FenbeRex.Gps.Azimuth(FenbeRex.Gps.Azimuth.NorthNorthWest);
			}

			// Hemisphere letters are stripped without changing the sign, so "45 W" gives 45. An
			// empty value reaches here and throws ArgumentNullException.
			return new Azimuth(Angle.Parse(value,culture).DecimalDegrees);
		}

		/// <summary>
		/// Gets or sets the value of this instance represented as seconds.
		/// </summary>
		public new double Seconds
		{
			get
			{
				return base.Seconds;
			}
			set
			{
				CardinalDirection prevDirection=this.CardinalDirection;
				base.Seconds = value;
				if ((this.CardinalDirection!=prevDirection) && (this.CardinalDirectionChanged!=null))
				{
					this.CardinalDirectionChanged(this,new AzimuthEventArgs(this));
				}
			}
		}


		/// <summary>
		/// Determines if the provided angle value is equal to the current value of this object.
		/// </summary>
		/// <param name="value">The angle to compare to this instance.</param>
		/// <returns>True if the specified value is equal to the current instance.</returns>
		public bool Equals(Azimuth value)
		{
			// Rounds to four decimals, as Angle.Equals(Angle) does.
			return this.Equals(value,4);
		}

		/// <summary>
		/// Determines if the provided angle value is equal to the current value of this object.
		/// </summary>
		/// <param name="value">The angle to compare to this instance.</param>
		/// <param name="decimals">The number of decimals to round to before performing the comparison.</param>
		/// <returns>True if the specified value is equal to the current instance.</returns>
		public bool Equals(Azimuth value, int decimals)
		{
			// The degrees go through the implicit double-to-Angle conversion and are compared
			// rounded. Unlike Angle.Equals(Angle), a null value throws NullReferenceException
			// rather than returning false.
			return base.Equals(value.DecimalDegrees,decimals);
		}


		/// <summary>
		/// Determines if the provided cardinal direction is equal to the cardinal direction of this object.
		/// </summary>
		/// <param name="value">The cardinal direction to compare to this instance.</param>
		/// <returns>True if the specified value is equal to the current instance's cardinal direction.</returns>
		public bool Equals(CardinalDirection value)
		{
			// Compares sectors, not degrees: 10 and 350 are both North and so equal here.
			return (this.CardinalDirection==value);
		}


		/// <summary>
		/// Determines whether the specified object is an azimuth equal to the current azimuth.
		/// </summary>
		/// <param name="obj">The object to compare with the current azimuth.</param>
		/// <returns>true if the specified object is equal to the current azimuth; otherwise, false.</returns>
		public override bool Equals(object obj) 
		{
			// Requires the exact runtime type, so an Angle with the same degrees is never equal.
			if (obj==null || this.GetType()!=obj.GetType()) return false;
			return Equals((Azimuth)obj,4);
		}


		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code for this azimuth value.</returns>
		public override int GetHashCode() 
		{
			// Same four-decimal rounding as Equals, so equal azimuths hash alike.
			return Math.Round(this.DecimalDegrees, 4).GetHashCode();
		}


		/// <summary>
		/// Gets the cardinal direction value of this <see cref="FenbeRex.Gps.Azimuth">Azimuth</see> instance.
		/// </summary>
		public CardinalDirection CardinalDirection
		{
			// Sixteen 22.5° sectors, each from 11.25° below its centre inclusive to 11.25° above
			// exclusive; 56.25 is EastNorthEast. The non-short-circuit & and | evaluate both sides
			// but have no side effects here.
			get
			{
				try 
				{
					// North is tested first and includes 11.25 itself, so that boundary is North
					// rather than North-Northeast.
					if (((this.DecimalDegrees>=348.75) & (this.DecimalDegrees<360)) | ((this.DecimalDegrees>=0) & (this.DecimalDegrees<=11.25)))
						return CardinalDirection.North;
					if ((this.DecimalDegrees>=11.25) & (this.DecimalDegrees<33.75))
						return CardinalDirection.NorthNorthEast;
					if ((this.DecimalDegrees>=33.75) & (this.DecimalDegrees<56.25))
						return CardinalDirection.NorthEast;
					if ((this.DecimalDegrees>=56.25) & (this.DecimalDegrees<78.75))
						return CardinalDirection.EastNorthEast;
					if ((this.DecimalDegrees>=78.75) & (this.DecimalDegrees<101.25))
						return CardinalDirection.East;
					if ((this.DecimalDegrees>=101.25) & (this.DecimalDegrees<123.75))
						return CardinalDirection.EastSouthEast;
					if ((this.DecimalDegrees>=123.75) & (this.DecimalDegrees<146.25))
						return CardinalDirection.SouthEast;
					if ((this.DecimalDegrees>=146.25) & (this.DecimalDegrees<168.75))
						return CardinalDirection.SouthSouthEast;
					if ((this.DecimalDegrees>=168.75) & (this.DecimalDegrees<191.25))
						return CardinalDirection.South;
					if ((this.DecimalDegrees>=191.25) & (this.DecimalDegrees<213.75))
						return CardinalDirection.SouthSouthWest;
					if ((this.DecimalDegrees>=213.75) & (this.DecimalDegrees<236.25))
						return CardinalDirection.SouthWest;
					if ((this.DecimalDegrees>=236.25) & (this.DecimalDegrees<258.75))
						return CardinalDirection.WestSouthWest;
					if ((this.DecimalDegrees>=258.75) & (this.DecimalDegrees<281.25))
						return CardinalDirection.West;
					if ((this.DecimalDegrees>=281.25) & (this.DecimalDegrees<303.75))
						return CardinalDirection.WestNorthWest;
					if ((this.DecimalDegrees>=303.75) & (this.DecimalDegrees<326.25))
						return CardinalDirection.NorthWest;
					if ((this.DecimalDegrees>=326.25) & (this.DecimalDegrees<348.75))
						return CardinalDirection.NorthNorthWest;
				}
				catch (Exception ex)
				{
					// Any failure while classifying is rewrapped as GpsException.
					throw new FenbeRex.Gps.GpsException("Error while converting azimuth to cardinal direction.",ex);
				}
				// Values outside 0 to 360, such as negative degrees, match no range and end here
				// as North.
				return CardinalDirection.North;
			}
		}


		/// <summary>
		/// Returns the string representation of this azimuth using the general format and the current culture.
		/// </summary>
		/// <returns>A string representation of this azimuth.</returns>
		public override string ToString()
		{
			return this.ToString("g",System.Globalization.CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Converts the numeric value of this instance to its equivalent string representation using the specified format.
		/// </summary>
		/// <param name="format">A one-character format specier that defines how to format the value.</param>
		/// <returns>A string representation of value of the current instance as specified by format.</returns>
		public override string ToString(string format)
		{
			return this.ToString(format,System.Globalization.CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Converts the numeric value of this instance to its equivalent string representation using the specified format.
		/// </summary>
		/// <param name="format">A one-character format specier that defines how to format the value.</param>
		/// <param name="formatProvider">A format provider which defines How numbers will be formatted.</param>
		/// <returns>A string representation of value of the current instance as specified by format.</returns>
		public string ToString(string format, IFormatProvider formatProvider)
		{
			// The base formats the degrees first and upper-cases the whole format; the C token
			// passes through untouched and names are inserted afterwards, so letters such as the S
			// in "SSE" are never read as format tokens.
			format = base.ToString(format,formatProvider);

			// C = cardinal direction
			int firstIndex = format.ToUpper(CultureInfo.InvariantCulture).IndexOf("C");
			// The token spans from the first to the last C, so text between two Cs is replaced
			// too.
			if (firstIndex>-1)
			{
				int lastIndex = format.ToUpper(CultureInfo.InvariantCulture).LastIndexOf("C");
				string s = format.Substring(firstIndex,(lastIndex-firstIndex)+1);
				// One C gives the abbreviation and two or more the full name: 90 with "hhh° c"
				// gives "090° E", with "hhh° cc" gives "090° East".
				switch (s.Length)
				{
					case 0:
						break;
					case 1:
						switch (this.CardinalDirection)
						{
							case CardinalDirection.North:
								format = format.Replace(s,"N");
								break;
							case CardinalDirection.NorthNorthEast:
								format = format.Replace(s,"NNE");
								break;
							case CardinalDirection.NorthEast:
								format = format.Replace(s,"NE");
								break;
							case CardinalDirection.EastNorthEast:
								format = format.Replace(s,"ENE");
								break;
							case CardinalDirection.East:
								format = format.Replace(s,"E");
								break;
							case CardinalDirection.EastSouthEast:
								format = format.Replace(s,"ESE");
								break;
							case CardinalDirection.SouthEast:
								format = format.Replace(s,"SE");
								break;
							case CardinalDirection.SouthSouthEast:
								format = format.Replace(s,"SSE");
								break;
							case CardinalDirection.South:
								format = format.Replace(s,"S");
								break;
							case CardinalDirection.SouthSouthWest:
								format = format.Replace(s,"SSW");
								break;
							case CardinalDirection.SouthWest:
								format = format.Replace(s,"SW");
								break;
							case CardinalDirection.WestSouthWest:
								format = format.Replace(s,"WSW");
								break;
							case CardinalDirection.West:
								format = format.Replace(s,"W");
								break;
							case CardinalDirection.WestNorthWest:
								format = format.Replace(s,"WNW");
								break;
							case CardinalDirection.NorthWest:
								format = format.Replace(s,"NW");
								break;
							case CardinalDirection.NorthNorthWest:
								format = format.Replace(s,"NNW");
								break;
							default:
								throw new ApplicationException("Unhandled cardinal direction was encountered.  The CardinalDirection enumeration may be corrupt.  Please contact support@vendor.example.");
						}
						break;
					default:
						switch (this.CardinalDirection)
						{
							case CardinalDirection.North:
								format = format.Replace(s,"North");
								break;
							case CardinalDirection.NorthNorthEast:
								format = format.Replace(s,"North-Northeast");
								break;
							case CardinalDirection.NorthEast:
								format = format.Replace(s,"Northeast");
								break;
							case CardinalDirection.EastNorthEast:
								format = format.Replace(s,"East-Northeast");
								break;
							case CardinalDirection.East:
								format = format.Replace(s,"East");
								break;
							case CardinalDirection.EastSouthEast:
								format = format.Replace(s,"East-Southeast");
								break;
							case CardinalDirection.SouthEast:
								format = format.Replace(s,"Southeast");
								break;
							case CardinalDirection.SouthSouthEast:
								format = format.Replace(s,"South-Southeast");
								break;
							case CardinalDirection.South:
								format = format.Replace(s,"South");
								break;
							case CardinalDirection.SouthSouthWest:
								format = format.Replace(s,"South-Southwest");
								break;
							case CardinalDirection.SouthWest:
								format = format.Replace(s,"SouthWest");
								break;
							case CardinalDirection.WestSouthWest:
								format = format.Replace(s,"West-Southwest");
								break;
							case CardinalDirection.West:
								format = format.Replace(s,"West");
								break;
							case CardinalDirection.WestNorthWest:
								format = format.Replace(s,"West-Northwest");
								break;
							case CardinalDirection.NorthWest:
								format = format.Replace(s,"Northwest");
								break;
							case CardinalDirection.NorthNorthWest:
								format = format.Replace(s,"North-Northwest");
								break;
							default:
								throw new ApplicationException("Unhandled cardinal direction was encountered.  The CardinalDirection enumeration may be corrupt.  Please contact support@vendor.example.");
						}
						break;
				}
			}

			return format;
		}


	}
}
