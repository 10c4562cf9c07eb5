/*
 * Vector3f is a mutable float triple that implements both the local IVector3 and the
 * Shared.Interfaces vector interface, so one value can be passed to either API. Constructors take
 * floats, decimals (narrowed to float) or another IVector3. Equality compares the three components
 * exactly, and the static helpers swap components of a vector in place to move one axis onto Z or
 * X.
 */
namespace MelnoNo.Shared
{
  using System;
  using MelnoNo.Shared.Common_Interfaces;

  public struct Vector3f : IVector3, IEquatable<IVector3>, global::Shared.Interfaces.IVector3
  {
    public Vector3f(bool bNaN)
      : this()
    {
      // With bNaN false, the chained this() leaves all three components at 0.
      if (bNaN) this.X = Y = Z = float.NaN;
    }

    public Vector3f(IVector3 copy)
      : this()
    {
      X = copy.X;
      Y = copy.Y;
      Z = copy.Z;
    }

    public Vector3f(float x, float y, float z)
      : this()
    {
      X = x;
      Y = y;
      Z = z;
    }

    /// <summary>
    /// Each decimal is narrowed to float before the float constructor runs, so digits beyond float
    /// precision are lost.
    /// </summary>
    public Vector3f(decimal x, decimal y, decimal z)
      : this((float)x, (float)y, (float)z)
    {
    }

    // the Shared.* tree's vector interface
    SlimMath.Vector3 global::Shared.Interfaces.IVector3.XNAVector { get { return new SlimMath.Vector3(X, Y, Z); } }
    public bool Equals(global::Shared.Interfaces.IVector3 other) { return X == other.X && Y == other.Y && Z == other.Z; }

    public float X { get; set; }
    public float Y { get; set; }
    public float Z { get; set; }

    /// <summary>
    /// Components are compared with float ==, so any NaN component makes the result false, even
    /// against an identical copy such as a second Vector3f(true).
    /// </summary>
    public bool Equals(IVector3 other)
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
      // Only a Vector3f passes this check, because a struct type has no subtypes; other IVector3
      // implementations are never equal here.
      if (!typeof(Vector3f).IsAssignableFrom(type)) return false;
      return Equals((IVector3)obj);
    }

    public override int GetHashCode()
    {
      int hash = X.GetHashCode();
      // Combines the components with the multiplier 29, so swapping X and Y usually yields a
      // different hash.
      hash = 29 * hash + Y.GetHashCode();
      hash = 29 * hash + Z.GetHashCode();
      return hash;
    }

    public override string ToString()
    {
      // The floats are formatted with the current culture, so the decimal separator can differ
      // between machines.
      return X + " " + Y + " " + Z;
    }

    /// <summary>
    /// Swaps Z with the given axis, so that axis ends up in Z; for X, (1,2,3) becomes (3,2,1). Any
    /// other axis value leaves v unchanged.
    /// </summary>
    public static void ChangeUpDirection(IVector3 v, CoordinateSystemAxis axis)
    {
      switch (axis)
      {
        case CoordinateSystemAxis.X:
          {
            float swap = v.X;
            v.X = v.Z;
            v.Z = swap;
          }
          break;
        case CoordinateSystemAxis.Y:
          {
            float swap = v.Y;
            v.Y = v.Z;
            v.Z = swap;
          }
          break;
      }
    }

    /// <summary>
    /// Swaps X with the given axis; for Y, (1,2,3) becomes (2,1,3). Any other axis value leaves v
    /// unchanged.
    /// </summary>
    public static void ChangeEastingDirection(IVector3 v, CoordinateSystemAxis axis)
    {
      switch (axis)
      {
        case CoordinateSystemAxis.Y:
          {
            float swap = v.Y;
            v.Y = v.X;
            v.X = swap;
          }
          break;
        case CoordinateSystemAxis.Z:
          {
            float swap = v.Z;
            v.Z = v.X;
            v.X = swap;
          }
          break;
      }
    }
  }
}
