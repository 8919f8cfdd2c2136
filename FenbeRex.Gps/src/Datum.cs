using System;

namespace FenbeRex.Gps
{
	/// <summary>
	/// The Datum class represents a reference datum.  Datums can have well-known types associated to them, or they can represent reference datums not widely-known (like a datum used by a country in their survey that most receivers and software don't know of).
	/// </summary>
	public sealed class Datum : System.IComparable
	{

		private DatumType pType;
		private Ellipsoid pEllipsoid;
		private string pName = "";
		private string pCode = "";


		/// <summary>
		/// Creates a new instance of the Datum class with the name, well-known code, and ellipsoid associated to the datum.
		/// </summary>
		/// <param name="name">The name of the datum.</param>
		/// <param name="code">The well-known code or value the datum.</param>
		/// <param name="ellipsoid">The ellipsoid associated to the datum.</param>
		public Datum(string name, string code, EllipsoidType ellipsoid)
		{
			// pType is not set here and stays at its default, Wgs1984, the first DatumType member.
			// A datum built this way therefore equals Wgs1984 under Equals.
			this.pEllipsoid = Geodesy.GetEllipsoid(ellipsoid);
			this.pName = name;
			this.pCode = code;
		}

		/// <summary>
		/// Creates a new instance of the Datum class with the name, well-known code, datum type, and ellipsoid associated to the datum.
		/// </summary>
		/// <param name="name">The name of the datum.</param>
		/// <param name="code">The well-known code or value the datum.</param>
		/// <param name="type">The datum type associated with the code value.</param>
		/// <param name="ellipsoid">The ellipsoid associated to the datum.</param>
		internal Datum(string name, string code, DatumType type, EllipsoidType ellipsoid)
		{
			this.pType = type;
			this.pEllipsoid = Geodesy.GetEllipsoid(ellipsoid);
			this.pName = name;
			this.pCode = code;
		}


		/// <summary>
		/// Gets the well-known datum code value.
		/// </summary>
		public string Code
		{
			get
			{
				return this.pCode;
			}
		}


		/// <summary>
		/// Returns the datum with the specified datum type.
		/// </summary>
		/// <param name="datumType">The Datum type.</param>
		/// <returns>The Datum.</returns>
		public static Datum GetDatum(DatumType datumType)
		{
			return Geodesy.GetDatum(datumType);
		}

		/// <summary>
		/// Returns the datum with the specified datum code.
		/// </summary>
		/// <param name="code">The Datum code.</param>
		/// <returns>The Datum.</returns>
		public static Datum GetDatum(string code)
		{
			return Geodesy.GetDatum(code);
		}


		/// <summary>
		/// Gets the well-known datum type that this value is.
		/// </summary>
		public DatumType Type
		{
			get
			{
				return this.pType;
			}
		}


		/// <summary>
		/// Gets the ellipsoid of this datum.
		/// </summary>
		public Ellipsoid Ellipsoid
		{
			get
			{
				return this.pEllipsoid;
			}
		}


		/// <summary>
		/// Checks if the current datum instance is equal to another datum instance.
		/// </summary>
		/// <param name="value">The datum to check to see if it is equal to this instance.</param>
		/// <returns>True if the current datum instance is equal to the datum provided as the value parameter.</returns>
		public bool Equals(Datum value)
		{
			if (value == null) return false;
			// Equality looks only at the datum type. Name, code and ellipsoid are ignored, so two
			// datums with different names but the same type are equal.
			return this.pType == value.Type;
		}

		/// <summary>
		/// Checks if the current datum instance is equal to a datum type.
		/// </summary>
		/// <param name="value">The datum type to check to see if it is equal to this instance.</param>
		/// <returns>True if the current datum instance is equal to the datum type provided as the value parameter.</returns>
		public bool Equals(DatumType value)
		{
			return (this.pType == value);
		}

		/// <summary>
		/// Returns the hash code for this datum.
		/// </summary>
		/// <returns>A 32-bit signed integer hash code.</returns>
		public override int GetHashCode()
		{
			// Hashes the type alone to match Equals, so datums that compare equal always share a
			// hash code.
			return pType.GetHashCode();
		}


		/// <summary>
		/// Gets the name of the datum.
		/// </summary>
		public string Name
		{
			get
			{
				return this.pName;
			}
		}


		/// <summary>
		/// Compares this instance of Datum to a specified value.
		/// </summary>
		/// <param name="obj">The value to compare to.</param>
		/// <returns>An integer indicating their relative position in the sort order.</returns>
		public int CompareTo(object obj)
		{
			// Ordering is by name, using the culture-sensitive string comparison, and is
			// independent of the type that Equals uses. A null or any other object type throws
			// ArgumentException.
			if (obj is String) return this.Name.CompareTo((String)obj);
			if (obj is Datum) return this.Name.CompareTo(((Datum)obj).Name);
			throw new ArgumentException("A Datum can only be compared with a String value or Datum object.");
		}

	}
}
