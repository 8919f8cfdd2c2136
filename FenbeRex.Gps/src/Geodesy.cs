using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// Holds the ellipsoids, datums and Molodensky transforms the library knows: those of the World Geodetic System 1984.
	/// </summary>
	public sealed class Geodesy
	{
		#region Private Members

		// In this order: the datum is built on the ellipsoid, the transform names the datum.
		private static readonly Ellipsoid pWgs1984Ellipsoid = new Ellipsoid(EllipsoidType.Wgs1984, "WGS 1984", 6378137.0, 298.257223563);
		/// <summary>
		/// The datum refers to its ellipsoid by EllipsoidType and is resolved through GetEllipsoid.
		/// </summary>
		private static readonly Datum pWgs1984Datum = new Datum("World Geodetic System 1984", "WGE", DatumType.Wgs1984, EllipsoidType.Wgs1984);
		/// <summary>
		/// This transforms WGS 1984 onto itself, so every shift and scale parameter is zero.
		/// </summary>
		private static readonly MolodenskyTransform pWgs1984Transform = new MolodenskyTransform("World Geodetic System 1984", "WGE", MolodenskyTransformType.Wgs1984, DatumType.Wgs1984, 0, 0, 0, 0, 0, 0, 0);

		#endregion

		#region Constructors

		/// <summary>
		/// The class is only used through its static members and is never instantiated.
		/// </summary>
		private Geodesy()
		{
		}

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Returns the ellipsoid of the given type.
		/// </summary>
		/// <param name="value">The well-known ellipsoid.</param>
		public static Ellipsoid GetEllipsoid(EllipsoidType value)
		{
			switch (value)
			{
				case EllipsoidType.Wgs1984:
					return pWgs1984Ellipsoid;
				default:
					throw new GpsException("The ellipsoid " + value.ToString() + " is not known.");
			}
		}

		/// <summary>
		/// Returns the datum of the given type.
		/// </summary>
		/// <param name="value">The well-known datum.</param>
		public static Datum GetDatum(DatumType value)
		{
			switch (value)
			{
				case DatumType.Wgs1984:
					return pWgs1984Datum;
				default:
					throw new GpsException("The datum " + value.ToString() + " is not known.");
			}
		}

		/// <summary>
		/// Returns the datum with the given well-known code (e.g. "WGE").
		/// </summary>
		/// <param name="code">The datum code.</param>
		public static Datum GetDatum(string code)
		{
			// The comparison ignores case, so "wge" matches. A null code compares unequal and ends
			// in the GpsException.
			if (String.Compare(code, pWgs1984Datum.Code, true) == 0)
				return pWgs1984Datum;
			throw new GpsException("The datum code " + code + " is not known.");
		}

		/// <summary>
		/// Returns the Molodensky transform of the given type.  A user-defined transform is not held here: create it with the MolodenskyTransform constructors.
		/// </summary>
		/// <param name="value">The well-known transform.</param>
		public static MolodenskyTransform GetMolodenskyTransform(MolodenskyTransformType value)
		{
			switch (value)
			{
				case MolodenskyTransformType.Wgs1984:
					return pWgs1984Transform;
				default:
					throw new GpsException("The Molodensky transform " + value.ToString() + " is not known; create a user-defined transform with the MolodenskyTransform constructors.");
			}
		}

		#endregion
	}
}
