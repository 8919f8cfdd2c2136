using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents an angle measured in radians.
	/// </summary>
	public struct Radian
	{
		#region Private Members

		private double pValue;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new angle of the given number of radians.
		/// </summary>
		/// <param name="value">The number of radians.</param>
		public Radian(double value)
		{
			// Stored as given, with no normalisation; negative values or values beyond 2π are
			// kept.
			pValue = value;
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the number of radians.</summary>
		public double Value
		{
			get
			{
				return pValue;
			}
			set
			{
				pValue = value;
			}
		}

		#endregion

		#region Conversions

		/// <summary>
		/// Returns this angle in degrees.
		/// </summary>
		public Angle ToAngle()
		{
			return Radian.ToAngle(pValue);
		}

		/// <summary>
		/// Returns an angle in degrees from a number of radians.
		/// </summary>
		/// <param name="radians">The number of radians.</param>
		public static Angle ToAngle(double radians)
		{
			// For example, π/2 gives 90, and -π gives -180.
			return new Angle(radians * 180.0 / Math.PI);
		}

		#endregion

		#region Operators

		/// <summary>Converts a number of radians into a Radian.</summary>
		public static explicit operator Radian(double value)
		{
			return new Radian(value);
		}

		/// <summary>Determines whether one angle is smaller than another.</summary>
		public static bool operator <(Radian left, Radian right)
		{
			// Compares raw values, so 2π is greater than 0 even though they are the same
			// direction.
			return left.Value < right.Value;
		}

		/// <summary>Determines whether one angle is larger than another.</summary>
		public static bool operator >(Radian left, Radian right)
		{
			return left.Value > right.Value;
		}

		#endregion
	}
}
