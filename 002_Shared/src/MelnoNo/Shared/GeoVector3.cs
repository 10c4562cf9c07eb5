using System;
using System.Globalization;
using MelnoNo.Shared.Common_Interfaces;

namespace MelnoNo.Shared
{
    /// <summary>
    /// Real-world position or direction in decimals (easting, northing, elevation). A value type:
    /// copies are independent; the static helpers change the IVertex they are given.
    /// </summary>
    [Serializable]
    public struct GeoVector3 : IVertex, global::Shared.Interfaces.IVertex
    {
        public GeoVector3(decimal x, decimal y, decimal z) : this() { X = x; Y = y; Z = z; }
        public GeoVector3(double x, double y, double z) : this((decimal)x, (decimal)y, (decimal)z) { }
        public GeoVector3(int x, int y, int z) : this((decimal)x, (decimal)y, (decimal)z) { }
        public GeoVector3(IVertex copy) : this(copy.X, copy.Y, copy.Z) { }
        public GeoVector3(GeoVector3 copy) : this(copy.X, copy.Y, copy.Z) { }
        public GeoVector3(global::Shared.Interfaces.IVertex copy) : this(copy.X, copy.Y, copy.Z) { }

        /// <summary>
        /// Reads "x y z" (or "x y", then Z is 0) as Tools.GetDecimals does.
        /// </summary>
        public GeoVector3(string str) : this(str, false) { }
        public GeoVector3(string str, bool bSkipInvalid) : this()
        {
            decimal[] values;
            Tools.GetDecimals(str, out values, bSkipInvalid);
            X = values[0];
            Y = values[1];
            Z = values.Length > 2 ? values[2] : 0m;
        }

        public decimal X { get; set; }
        public decimal Y { get; set; }
        public decimal Z { get; set; }

        public static GeoVector3 operator +(GeoVector3 a, GeoVector3 b) { return new GeoVector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static GeoVector3 operator -(GeoVector3 a, GeoVector3 b) { return new GeoVector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static GeoVector3 operator -(GeoVector3 a) { return new GeoVector3(-a.X, -a.Y, -a.Z); }
        public static GeoVector3 operator *(GeoVector3 a, decimal f) { return new GeoVector3(a.X * f, a.Y * f, a.Z * f); }
        // the Shared.* tree's vertices (Shared.Interfaces.IVertex), as its Location combines them
        public static GeoVector3 operator +(GeoVector3 a, global::Shared.Interfaces.IVertex b) { return new GeoVector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static GeoVector3 operator -(GeoVector3 a, global::Shared.Interfaces.IVertex b) { return new GeoVector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }

        public bool Equals(GeoVector3 other)
        {
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        public double Length()
        {
            return Length(this);
        }

        public bool Equals(global::Shared.Interfaces.IVertex other)
        {
            return other != null && X == other.X && Y == other.Y && Z == other.Z;
        }

        public string ToString(string format)
        {
            return X.ToString(format, CultureInfo.InvariantCulture) + " " + Y.ToString(format, CultureInfo.InvariantCulture) + " " + Z.ToString(format, CultureInfo.InvariantCulture);
        }

        public bool Equals(IVertex other)
        {
            return other != null && X == other.X && Y == other.Y && Z == other.Z;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IVertex);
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
            return X.ToString(CultureInfo.InvariantCulture) + " " + Y.ToString(CultureInfo.InvariantCulture) + " " + Z.ToString(CultureInfo.InvariantCulture);
        }

        public double Length_double()
        {
            return Length(this);
        }

        /// <summary>
        /// Largest values: the start of a minimum search (and of a bounding box's minimum).
        /// </summary>
        public static GeoVector3 CreateMax()
        {
            return new GeoVector3(decimal.MaxValue, decimal.MaxValue, decimal.MaxValue);
        }

        /// <summary>
        /// Lowest values: the start of a maximum search.
        /// </summary>
        public static GeoVector3 CreateMin()
        {
            return new GeoVector3(decimal.MinValue, decimal.MinValue, decimal.MinValue);
        }

        /// <summary>
        /// a += b
        /// </summary>
        public static void Add(IVertex a, IVertex b)
        {
            a.X += b.X;
            a.Y += b.Y;
            a.Z += b.Z;
        }

        /// <summary>
        /// a -= b
        /// </summary>
        public static void Sub(IVertex a, IVertex b)
        {
            a.X -= b.X;
            a.Y -= b.Y;
            a.Z -= b.Z;
        }

        public static GeoVector3 Cross(IVertex a, IVertex b)
        {
            return new GeoVector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public static double Length(IVertex v)
        {
            double x = (double)v.X, y = (double)v.Y, z = (double)v.Z;
            return Math.Sqrt(x * x + y * y + z * z);
        }

        public static double Dist(IVertex a, IVertex b)
        {
            return Length(new GeoVector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z));
        }

        /// <summary>
        /// Scales v to length 1; false (and v unchanged) for a zero vector.
        /// </summary>
        public static bool Normalize(IVertex v)
        {
            double len = Length(v);
            if (len == 0)
                return false;
            decimal l = (decimal)len;
            v.X /= l;
            v.Y /= l;
            v.Z /= l;
            return true;
        }

        /// <summary>
        /// Angle in radians by which a turns into b about the Z axis (counter-clockwise positive,
        /// -PI..PI), taken in the X-Y plane.
        /// </summary>
        public static double Angle_double(IVertex a, IVertex b)
        {
            double ax = (double)a.X, ay = (double)a.Y, bx = (double)b.X, by = (double)b.Y;
            return Math.Atan2(ax * by - ay * bx, ax * bx + ay * by);
        }

        /// <summary>
        /// Swaps the given axis with X so that it becomes the easting axis (as Vector3f does); X
        /// leaves v unchanged.
        /// </summary>
        public static void ChangeEastingDirection(IVertex v, CoordinateSystemAxis axis)
        {
            decimal swap = v.X;
            switch (axis)
            {
                case CoordinateSystemAxis.Y:
                    v.X = v.Y;
                    v.Y = swap;
                    break;
                case CoordinateSystemAxis.Z:
                    v.X = v.Z;
                    v.Z = swap;
                    break;
            }
        }
    }
}
