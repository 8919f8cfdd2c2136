using System;
using System.Globalization;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents a distance in one of the units of <see cref="DistanceUnit"/>.
	/// </summary>
	public struct Distance
	{
		#region Private Members

		private double pValue;
		private DistanceUnit pUnit;

		/// <summary>The Earth's average (mean) radius, 6,371 km.</summary>
		private static readonly Distance pEarthsAverageRadius = new Distance(6371000.0, DistanceUnit.Meters);

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new distance of the given value in the given unit.
		/// </summary>
		/// <param name="value">The number of units.</param>
		/// <param name="unit">The unit the value is measured in.</param>
		public Distance(double value, DistanceUnit unit)
		{
			pValue = value;
			pUnit = unit;
		}

		#endregion

		#region Properties

		/// <summary>Gets the number of units of this distance.</summary>
		public double Value
		{
			get
			{
				return pValue;
			}
		}

		/// <summary>Gets the unit this distance is measured in.</summary>
		public DistanceUnit Unit
		{
			get
			{
				return pUnit;
			}
		}

		/// <summary>Gets the Earth's average radius.</summary>
		public static Distance EarthsAverageRadius
		{
			get
			{
				return pEarthsAverageRadius;
			}
		}

		#endregion

		#region Conversions

		/// <summary>
		/// Returns the number of meters in one of the given unit.
		/// </summary>
		private static double MetersPer(DistanceUnit unit)
		{
			// Meters and any unit not listed count as 1 meter. Example: 2 km is 2 × 1000 = 2000 m.
			switch (unit)
			{
				case DistanceUnit.Kilometers:
					return 1000.0;
				case DistanceUnit.Feet:
					return 0.3048;
				case DistanceUnit.NauticalMiles:
					return 1852.0;
				default:
					return 1.0;
			}
		}

		/// <summary>
		/// Returns this distance in meters.
		/// </summary>
		public Distance ToMeters()
		{
			return new Distance(pValue * MetersPer(pUnit), DistanceUnit.Meters);
		}

		#endregion

		#region Equality

		/// <summary>
		/// Determines whether a distance is the same length as this one, rounded to the given number of decimals (of meters).
		/// </summary>
		/// <param name="value">The distance to compare.</param>
		/// <param name="decimals">The number of decimals to compare.</param>
		public bool Equals(Distance value, int decimals)
		{
			// Compared in meters after rounding. Example: 1 ft (0.3048 m) equals 0.3 m at 1
			// decimal (both 0.3) but not at 2 (0.30 vs 0.30 — 0.3048 rounds to 0.30, so equal; at
			// 3 decimals 0.305 vs 0.300 differ).
			return Math.Round(this.ToMeters().Value, decimals) == Math.Round(value.ToMeters().Value, decimals);
		}

		/// <summary>
		/// Determines whether an object is a distance of the same length as this one.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Exact double comparison after conversion, so unit conversions with rounding error
			// can make equal lengths compare unequal.
			return (obj is Distance) && this.ToMeters().Value == ((Distance)obj).ToMeters().Value;
		}

		/// <summary>
		/// Returns the hash code of this distance's length.
		/// </summary>
		public override int GetHashCode()
		{
			// Hashes the length in meters, so distances equal under Equals(object) share a hash
			// code.
			return this.ToMeters().Value.GetHashCode();
		}

		#endregion

		/// <summary>
		/// Returns the value and unit of this distance, e.g. "12.5 Meters".
		/// </summary>
		public override string ToString()
		{
			return pValue.ToString(CultureInfo.CurrentCulture) + " " + pUnit.ToString();
		}
	}
}
