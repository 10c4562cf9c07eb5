/*
 * Vertex holds a 3D point of doubles that can be built from doubles, decimals, invariant-culture
 * strings or another vertex. It supports component-wise addition and subtraction, near-exact
 * equality, pipe-separated text output and conversion to a SlimMath vector.
 * VertexTextureCoordinate pairs two float U/V values that default to zero.
 */
using System.Globalization;

namespace Shared.Common
{
    public class Vertex
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public Vertex()
        {
            X = Y = Z = 0;
        }

        public Vertex(Vertex copy)
        {
            X = copy.X;
            Y = copy.Y;
            Z = copy.Z;
        }

        public Vertex(decimal x, decimal y, decimal z)
        {
            X = System.Convert.ToDouble(x);
            Y = System.Convert.ToDouble(y);
            Z = System.Convert.ToDouble(z);
        }

        public Vertex(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Parsing with the invariant culture means "1.5" reads as one and a half whatever the
        /// machine's locale.
        /// </summary>
        public Vertex(string x, string y, string z)
        {
            X = System.Convert.ToDouble(x, CultureInfo.InvariantCulture);
            Y = System.Convert.ToDouble(y, CultureInfo.InvariantCulture);
            Z = System.Convert.ToDouble(z, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A null on either side gives false, so even null == null is false. The tolerance is
        /// double.Epsilon, so components must in effect match exactly.
        /// </summary>
        public static bool operator ==(Vertex a, Vertex b)
        {
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            return System.Math.Abs(a.X - b.X) < double.Epsilon && System.Math.Abs(a.Y - b.Y) < double.Epsilon && System.Math.Abs(a.Z - b.Z) < double.Epsilon;
        }

        public static bool operator !=(Vertex a, Vertex b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Both operators return a new vertex and leave the operands unchanged.
        /// </summary>
        public static Vertex operator -(Vertex a, Vertex b)
        {
            return new Vertex(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static Vertex operator +(Vertex a, Vertex b)
        {
            return new Vertex(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public override string ToString()
        {
            // G6 keeps six significant digits, so (1.23456789, 2, 0) gives "1.23457|2|0".
            return string.Format(CultureInfo.InvariantCulture, "{0:G6}|{1:G6}|{2:G6}", X, Y, Z);
        }

        public SlimMath.Vector3d ToVector3d()
        {
            return new SlimMath.Vector3d(X, Y, Z);
        }
    }

    class VertexTextureCoordinate
    {
        public float U { get; set; }

        public float V { get; set; }

        public VertexTextureCoordinate()
        {
            U = 0;
            V = 0;
        }

        public VertexTextureCoordinate(float u, float v)
        {
            U = u;
            V = v;
        }
    }
}
