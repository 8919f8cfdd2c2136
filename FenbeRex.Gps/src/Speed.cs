using System;
using System.Globalization;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents a speed in one of the units of <see cref="SpeedUnit"/>.
	/// </summary>
	public struct Speed
	{
		#region Private Members

		private double pValue;
		private SpeedUnit pUnit;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new speed of the given value in the given unit.
		/// </summary>
		/// <param name="value">The number of units.</param>
		/// <param name="unit">The unit the value is measured in.</param>
		public Speed(double value, SpeedUnit unit)
		{
			pValue = value;
			pUnit = unit;
		}

		#endregion

		#region Properties

		/// <summary>Gets the number of units of this speed.</summary>
		public double Value
		{
			get
			{
				return pValue;
			}
		}

		/// <summary>Gets the unit this speed is measured in.</summary>
		public SpeedUnit Unit
		{
			get
			{
				return pUnit;
			}
		}

		#endregion

		#region Conversions

		/// <summary>
		/// Returns this speed in meters per second.
		/// </summary>
		public Speed ToMetersPerSecond()
		{
			switch (pUnit)
			{
				case SpeedUnit.Knots:
					// A knot is one nautical mile (1852 m) per hour, so 10 knots = 18520 / 3600 ≈
					// 5.14 m/s.
					return new Speed(pValue * 1852.0 / 3600.0, SpeedUnit.MetersPerSecond);
				case SpeedUnit.KilometersPerHour:
					// For example, 36 km/h / 3.6 = 10 m/s.
					return new Speed(pValue / 3.6, SpeedUnit.MetersPerSecond);
				default:
					// A speed already in meters per second comes back unchanged, as a new value.
					return new Speed(pValue, SpeedUnit.MetersPerSecond);
			}
		}

		#endregion

		/// <summary>
		/// Returns the value and unit of this speed, e.g. "5 Knots".
		/// </summary>
		public override string ToString()
		{
			// Uses the current culture, so the decimal separator varies, e.g. "5,5 Knots". The
			// unit is the enum member name.
			return pValue.ToString(CultureInfo.CurrentCulture) + " " + pUnit.ToString();
		}
	}
}
