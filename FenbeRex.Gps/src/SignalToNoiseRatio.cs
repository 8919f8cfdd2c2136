using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents the strength of a satellite's signal, in decibels (0 to 99, 0 when the satellite is not tracked).
	/// </summary>
	public struct SignalToNoiseRatio
	{
		#region Private Members

		/// <summary>
		/// Not range-checked. Negative values are rated None.
		/// </summary>
		private int pValue;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new signal-to-noise ratio.
		/// </summary>
		/// <param name="value">The ratio in decibels.</param>
		public SignalToNoiseRatio(int value)
		{
			pValue = value;
		}

		#endregion

		#region Properties

		/// <summary>Gets the ratio in decibels.</summary>
		public int Value
		{
			get
			{
				return pValue;
			}
		}

		/// <summary>Gets a rating of the signal: none, poor (up to 15 dB), moderate (up to 30 dB) or good.</summary>
		public SignalToNoiseRatioRating Rating
		{
			get
			{
				// Examples: 0 gives None, 15 gives Poor, 16 and 30 give Moderate, 35 gives Good.
				if (pValue <= 0)
					return SignalToNoiseRatioRating.None;
				if (pValue <= 15)
					return SignalToNoiseRatioRating.Poor;
				if (pValue <= 30)
					return SignalToNoiseRatioRating.Moderate;
				return SignalToNoiseRatioRating.Good;
			}
		}

		#endregion

		#region Operators

		/// <summary>Converts a number of decibels into a signal-to-noise ratio.</summary>
		public static explicit operator SignalToNoiseRatio(int value)
		{
			return new SignalToNoiseRatio(value);
		}

		#endregion

		/// <summary>
		/// Returns the ratio in decibels, e.g. "35 dB".
		/// </summary>
		public override string ToString()
		{
			return pValue.ToString() + " dB";
		}
	}
}
