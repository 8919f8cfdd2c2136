using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Represents a reference ellipsoid, the shape of the Earth a datum rests on.  Instances come from <see cref="Geodesy.GetEllipsoid"/>.
	/// </summary>
	public sealed class Ellipsoid
	{
		#region Private Members

		private EllipsoidType pType;
		private string pName;
		private Distance pEquatorialRadius;
		private double pFlattening;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new ellipsoid from its equatorial radius and inverse flattening.
		/// </summary>
		/// <param name="type">The well-known type of the ellipsoid.</param>
		/// <param name="name">The name of the ellipsoid.</param>
		/// <param name="equatorialRadius">The equatorial radius (semi-major axis) in meters.</param>
		/// <param name="inverseFlattening">The inverse flattening, 1/f.</param>
		internal Ellipsoid(EllipsoidType type, string name, double equatorialRadius, double inverseFlattening)
		{
			pType = type;
			pName = name;
			pEquatorialRadius = new Distance(equatorialRadius, DistanceUnit.Meters);
			// Stored as f = 1 / inverse flattening. For WGS 84, 1/f = 298.257223563 gives f ≈
			// 0.0033528107. An inverse flattening of 0 gives an infinite f.
			pFlattening = 1.0 / inverseFlattening;
		}

		#endregion

		#region Properties

		/// <summary>Gets the well-known type of the ellipsoid.</summary>
		public EllipsoidType Type
		{
			get
			{
				return pType;
			}
		}

		/// <summary>Gets the name of the ellipsoid.</summary>
		public string Name
		{
			get
			{
				return pName;
			}
		}

		/// <summary>Gets the equatorial radius.</summary>
		public Distance EquatorialRadius
		{
			get
			{
				return pEquatorialRadius;
			}
		}

		/// <summary>Gets the semi-major axis, the same as the equatorial radius.</summary>
		public Distance SemiMajorAxis
		{
			get
			{
				return pEquatorialRadius;
			}
		}

		/// <summary>Gets the flattening, f = (a - b) / a.</summary>
		public double Flattening
		{
			get
			{
				return pFlattening;
			}
		}

		/// <summary>Gets the square of the first eccentricity, e² = 2f - f².</summary>
		public double EccentricitySquared
		{
			get
			{
				// For WGS 84: 2 × 0.0033528107 − 0.0033528107² ≈ 0.00669438.
				return 2 * pFlattening - pFlattening * pFlattening;
			}
		}

		/// <summary>Gets the first eccentricity, e.</summary>
		public double Eccentricity
		{
			get
			{
				return Math.Sqrt(this.EccentricitySquared);
			}
		}

		#endregion

		/// <summary>
		/// Returns the name of the ellipsoid.
		/// </summary>
		public override string ToString()
		{
			return pName;
		}
	}
}
