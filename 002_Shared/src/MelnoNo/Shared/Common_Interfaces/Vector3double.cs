/*
 * Double-precision 3D vector whose components live in an array, with exact comparison, hashing,
 * text output and extreme-value factories.
 */
namespace MelnoNo.Shared
{
  using System;
  using MelnoNo.Shared.Common_Interfaces;

  /// <summary>
  /// Describes a three-dimensional vector of doubles.
  /// </summary>
  public struct Vector3double : IVector3double, IEquatable<IVector3double>
  {
    /// <summary>
    /// Copying the struct copies only this array reference, so setting X on a copy also changes the
    /// original. A default Vector3double has no array, and its X, Y and Z then throw
    /// NullReferenceException.
    /// </summary>
    public double[] v;

    public Vector3double(double x, double y, double z)
    {
      v = new double[]{x,y,z};
    }
    public Vector3double(decimal x, decimal y, decimal z)
    {
      v = new double[] { (double)x, (double)y ,(double)z };
    }
    public Vector3double(IVector3double copy)
    {
      v = new double[]{copy.X, copy.Y, copy.Z};
    }

    public double X{get{return v[0];} set{v[0]=value;}}
    public double Y { get { return v[1]; } set { v[1] = value; } }
    public double Z { get { return v[2]; } set { v[2] = value; } }

    public bool Equals(IVector3double other)
    {
      if (X != other.X) return false;
      if (Y != other.Y) return false;
      if (Z != other.Z) return false;
      return true;
    }

    public override bool Equals(object obj)
    {
      if (null == obj) return false;
      System.Type type = obj.GetType();
      // Only a boxed Vector3double passes; any other IVector3double implementation with the same
      // values gives false here.
      if (!typeof(Vector3double).IsAssignableFrom(type)) return false;
      return Equals((IVector3double)obj);
    }

    public override int GetHashCode()
    {
      int hash = X.GetHashCode();
      hash = 29 * hash + Y.GetHashCode();
      hash = 29 * hash + Z.GetHashCode();
      return hash;
    }

    public override string ToString()
    {
      // The default value has no array and prints as "empty" instead of throwing.
      if (null == v) return "empty";
      return X + " " + Y + " " + Z;
    }

    public static Vector3double CreateMin()
    {
      return new Vector3double(double.MinValue, double.MinValue, double.MinValue);
    }

    public static Vector3double CreateMax()
    {
      return new Vector3double(double.MaxValue, double.MaxValue, double.MaxValue);
    }
  }
}
