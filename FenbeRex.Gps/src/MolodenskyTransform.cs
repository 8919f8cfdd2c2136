using System;

namespace FenbeRex.Gps
{
  /// <summary>Defines a Molodensky transformation.</summary>
  public class MolodenskyTransform : IComparable
  {
    private MolodenskyTransformType pType;
    private DatumType pDatum;
    /// <summary>
    /// The offsets are whole numbers; the double properties widen them without rounding, so a
    /// stored -87 reads back as -87.0, and a fractional offset cannot be kept.
    /// </summary>
    private int pDX = 0;
    private int pDY = 0;
    private int pDZ = 0;
    private int pEX = 0;
    private int pEY = 0;
    private int pEZ = 0;
    /// <summary>
    /// Set by the constructor from satelliteStationCount, the number of satellite stations behind
    /// these constants.
    /// </summary>
    private int pSatelliteStationCount = 0;
    private string pCode = "";
    private string pName = "";

    /// <summary>Initializes a new instance of the <see cref="MolodenskyTransform"/> class.</summary>
    /// <param name="name">A <see cref="String"/> containing the name of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="code">A <see cref="String"/> containing the transformation code of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="molodenskyTransformType">One of the <see cref="T:FenbeRex.Gps.MolodenskyTransformType"/> values indicating the <see cref="MolodenskyTransformType"/> of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="datumType">One of the <see cref="T:FenbeRex.Gps.DatumType"/> values indicating the <see cref="Datum"/> of the transform.</param>
    /// <param name="dx">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dy">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dz">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ex">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ey">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ez">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="satelliteStationCount">An <see cref="Int32"/> value indicating how many satellite stations are used for this calculated transformation constant.</param>
    public MolodenskyTransform(string name, string code, MolodenskyTransformType molodenskyTransformType, DatumType datumType, int dx, int dy, int dz, int ex, int ey, int ez, int satelliteStationCount)
    {
      // Name and code are stored as given, with no null or empty check; Name is what CompareTo
      // sorts on.
      pName = name;
      pCode = code;
      // The overloads that take no transform type pass MolodenskyTransformType.UserDefined here.
      pType = molodenskyTransformType;
      // The overloads that take a Datum keep only datum.Type, so passing a null Datum throws
      // before this body runs.
      pDatum = datumType;
      pDX = dx;
      pDY = dy;
      pDZ = dz;
      pEX = ex;
      pEY = ey;
      pEZ = ez;
      pSatelliteStationCount = satelliteStationCount;
    }

    /// <summary>Translates a <see cref="Position"/> value to another <see cref="Datum"/> using this <see cref="MolodenskyTransform"/>.</summary>
    /// <param name="value">A <see cref="Position"/> value to be transformed.</param>
    /// <param name="transform">A <see cref="MolodenskyTransform"/> from which to transform to this transform.</param>
    public Position TranslateTo(Position value, MolodenskyTransform transform)
    {
      // Argument order sets the direction: the position is taken from the datum of the transform
      // argument to the datum of this instance.
      return (Position.TranslateTo(value, transform, this));
    }

    /// <summary>Translates a <see cref="Position"/> value to another <see cref="Datum"/> using this <see cref="MolodenskyTransform"/>.</summary>
    /// <param name="value">A <see cref="Position"/> value to be transformed.</param>
    /// <param name="transformType">A <see cref="MolodenskyTransformType"/> from which to transform to this transform.</param>
    public Position TranslateTo(Position value, MolodenskyTransformType transformType)
    {
      // Works from types alone: converts from the given transform type to this instance's Type,
      // without using the offsets stored here.
      return (Position.TranslateTo(value, transformType, Type));
    }

    /// <summary>Initializes a new instance of the <see cref="MolodenskyTransform"/> class.</summary>
    /// <param name="name">A <see cref="String"/> containing the name of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="code">A <see cref="String"/> containing the transformation code of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="molodenskyTransformType">One of the <see cref="T:FenbeRex.Gps.MolodenskyTransformType"/> values indicating the <see cref="MolodenskyTransformType"/> of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="datum">A <see cref="Datum"/> value.</param>
    /// <param name="dx">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dy">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dz">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ex">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ey">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ez">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="satelliteStationCount">An <see cref="Int32"/> value indicating how many satellite stations are used for this calculated transformation constant.</param>
    public MolodenskyTransform(string name, string code, MolodenskyTransformType molodenskyTransformType, Datum datum, int dx, int dy, int dz, int ex, int ey, int ez, int satelliteStationCount) : this(name, code, molodenskyTransformType, datum.Type, dx, dy, dz, ex, ey, ez, satelliteStationCount)
    {
    }

    /// <summary>Initializes a new instance of the <see cref="MolodenskyTransform"/> class.</summary>
    /// <param name="name">A <see cref="String"/> containing the name of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="code">A <see cref="String"/> containing the transformation code of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="datum">A <see cref="Datum"/> value.</param>
    /// <param name="dx">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dy">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dz">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.DZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ex">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ey">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ez">An <see cref="Int32"/> value indicating the <see cref="MolodenskyTransform.EZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="satelliteStationCount">An <see cref="Int32"/> value indicating how many satellite stations are used for this calculated transformation constant.</param>
    public MolodenskyTransform(string name, string code, Datum datum, int dx, int dy, int dz, int ex, int ey, int ez, int satelliteStationCount) : this(name, code, MolodenskyTransformType.UserDefined, datum.Type, dx, dy, dz, ex, ey, ez, satelliteStationCount)
    {
    }

    /// <summary>Initializes a new instance of the <see cref="MolodenskyTransform"/> class.</summary>
    /// <param name="name">A <see cref="String"/> containing the name of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="code">A <see cref="String"/> containing the transformation code of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="datumType">One of the <see cref="T:FenbeRex.Gps.DatumType"/> values indicating the <see cref="Datum"/> of the transform.</param>
    /// <param name="dx">An <see cref="Int32"/> value indicating the <see cref="DX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dy">An <see cref="Int32"/> value indicating the <see cref="DY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="dz">An <see cref="Int32"/> value indicating the <see cref="DZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ex">An <see cref="Int32"/> value indicating the <see cref="EX"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ey">An <see cref="Int32"/> value indicating the <see cref="EY"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="ez">An <see cref="Int32"/> value indicating the <see cref="EZ"/> value of this <see cref="MolodenskyTransform"/>.</param>
    /// <param name="satelliteStationCount">An <see cref="Int32"/> value indicating how many satellite stations are used for this calculated transformation constant.</param>
    public MolodenskyTransform(string name, string code, DatumType datumType, int dx, int dy, int dz, int ex, int ey, int ez, int satelliteStationCount) : this(name, code, MolodenskyTransformType.UserDefined, datumType, dx, dy, dz, ex, ey, ez, satelliteStationCount)
    {
    }

    /// <summary>Returns <b>True</b> if the <see cref="MolodenskyTransform"/> equal the <see cref="DX"/>, <see cref="DY"/>, and <see cref="DZ"/> values of this <see cref="MolodenskyTransform"/>.</summary>
    /// <param name="value">A <see cref="MolodenskyTransform"/> value.</param>
    public bool Equals(MolodenskyTransform value)
    {
      if (value == null)
        return false;
      // Only the three translation offsets take part in this comparison; name, code, type, datum
      // and EX, EY, EZ are ignored, so two transforms with the same DX, DY and DZ count as equal.
      // The non-short-circuit & evaluates all three comparisons, which costs nothing here because
      // each is a plain numeric test.
      return (DX == value.DX & DY == value.DY & DZ == value.DZ);
    }

    /// <summary>Returns <b>True</b> if the <see cref="MolodenskyTransformType"/> equals the type of this <see cref="MolodenskyTransform"/>.</summary>
    /// <param name="value">A <see cref="MolodenskyTransformType"/> value.</param>
    public bool Equals(MolodenskyTransformType value)
    {
      // Matches on type alone; offsets and datum play no part, unlike the overload that takes a
      // transform.
      return (Type == value);
    }

    /// <summary>Standard method for calculating a hash value for this <see cref="MolodenskyTransform"/>.</summary>
    public override int GetHashCode()
    {
      // The hash depends only on the transform type, so every instance built through the overloads
      // that default to UserDefined shares one hash value.
      return (pType.GetHashCode());
    }

    /// <summary>Gets a <see cref="MolodenskyTransformType"/> value indicating the <see cref="MolodenskyTransform"/> value.</summary>
    public MolodenskyTransformType Type
    {
      get { return (pType); }
    }

    /// <summary>Gets the <see cref="Datum"/> of this <see cref="MolodenskyTransform"/>.</summary>
    public Datum Datum
    {
      get
      {
        // Only the DatumType is stored, so each read asks Geodesy for the datum again rather than
        // returning the object given to a constructor.
        return (Geodesy.GetDatum(pDatum));
      }
    }

    /// <summary>Gets a <see cref="String"/> indicating the name of this <see cref="MolodenskyTransform"/>.</summary>
    public string Name
    {
      get
      {
        return (pName);
      }
    }

    /// <summary>Gets a <see cref="String"/> coresponding to the short name for this <see cref="MolodenskyTransform"/> value.</summary>
    public string Code
    {
      get
      {
        return (pCode);
      }
    }

    /// <summary>Gets a <see cref="Double"/> value indicating the DX value of this <see cref="MolodenskyTransform"/>.</summary>
    public double DX
    {
      get
      {
        // Implicit int to double widening; the value is always integral.
        return (pDX);
      }
    }

    /// <summary>Gets a <see cref="Double"/> value indicating the DY value of this <see cref="MolodenskyTransform"/>.</summary>
    public double DY
    {
      get
      {
        return (pDY);
      }
    }

    /// <summary>Gets a <see cref="Double"/> value indicating the DZ value of this <see cref="MolodenskyTransform"/>.</summary>
    public double DZ
    {
      get
      {
        return (pDZ);
      }
    }

    /// <summary>Gets a <see cref="Double"/> value indicating the EX value of this <see cref="MolodenskyTransform"/>.</summary>
    public double EX
    {
      get
      {
        return (pEX);
      }
    }

    /// <summary>Gets a <see cref="Double"/> value indicating the EY value of this <see cref="MolodenskyTransform"/>.</summary>
    public double EY
    {
      get
      {
        return (pEY);
      }
    }

    /// <summary>Gets a <see cref="Double"/> value indicating the EZ value of this <see cref="MolodenskyTransform"/>.</summary>
    public double EZ
    {
      get
      {
        return (pEZ);
      }
    }

    #region IComparable Members

    /// <summary>Compares the name of this <see cref="MolodenskyTransform"/> with a string, another transform or a datum.</summary>
    /// <param name="obj">An <see cref="Object"/> that can be interpreted as a string.</param> 
    public int CompareTo(object obj)
    {
      // Every branch orders by Name with the culture-sensitive String.CompareTo. A null argument
      // matches no type test and ends in the ArgumentException, and a null Name on this instance
      // throws NullReferenceException instead.
      if (obj is string)
        return (this.Name.CompareTo((string)obj));
      else if (obj is MolodenskyTransform)
        return (this.Name.CompareTo(((MolodenskyTransform)obj).Name));
      else if (obj is Datum)
        return (this.Name.CompareTo(((Datum)obj).Name));
      else
        throw new ArgumentException("A MolodenskyTransform can only be compared with a string value or another MolodenskyTransform object.");
    }
    #endregion
  }
}
