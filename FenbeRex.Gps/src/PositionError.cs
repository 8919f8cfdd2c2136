using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents a receiver's estimate of the error of its position.
	/// </summary>
	public struct PositionError
	{
		#region Private Members

		/// <summary>
		/// A default PositionError has Type Mean, the first enum member, and a default Distance.
		/// </summary>
		private PositionErrorType pType;
		private Distance pValue;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new estimated position error.
		/// </summary>
		/// <param name="type">The kind of error.</param>
		/// <param name="value">The estimated error.</param>
		public PositionError(PositionErrorType type, Distance value)
		{
			pType = type;
			pValue = value;
		}

		#endregion

		#region Properties

		/// <summary>Gets the kind of error.</summary>
		public PositionErrorType Type
		{
			get
			{
				return pType;
			}
		}

		/// <summary>Gets the estimated error.</summary>
		public Distance Value
		{
			get
			{
				return pValue;
			}
		}

		#endregion

		/// <summary>
		/// Returns the estimated error.
		/// </summary>
		public override string ToString()
		{
			// Only the distance is printed; the error type does not appear.
			return pValue.ToString();
		}
	}
}
