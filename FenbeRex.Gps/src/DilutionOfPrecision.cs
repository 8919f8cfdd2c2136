using System;
using System.Globalization;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents a dilution of precision reported by a receiver: how much the satellites' geometry weakens a fix (1 is ideal, larger is worse).
	/// </summary>
	public struct DilutionOfPrecision
	{
		#region Private Members

		/// <summary>
		/// The default struct has Type Mean and Value 0.
		/// </summary>
		private DilutionOfPrecisionType pType;
		private double pValue;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new dilution of precision.
		/// </summary>
		/// <param name="type">The kind of dilution of precision.</param>
		/// <param name="value">The value reported.</param>
		public DilutionOfPrecision(DilutionOfPrecisionType type, double value)
		{
			pType = type;
			pValue = value;
		}

		#endregion

		#region Properties

		/// <summary>Gets the kind of dilution of precision.</summary>
		public DilutionOfPrecisionType Type
		{
			get
			{
				return pType;
			}
		}

		/// <summary>Gets the value reported.</summary>
		public double Value
		{
			get
			{
				return pValue;
			}
		}

		#endregion

		/// <summary>
		/// Returns the value reported.
		/// </summary>
		public override string ToString()
		{
			// Formatted with the current culture, so 1.5 may read "1,5"; culture-invariant parsing
			// may fail on it.
			return pValue.ToString(CultureInfo.CurrentCulture);
		}
	}
}
