/*
 * Holds a triangle as three vertex references, with index access 0 to 2 and per-corner normals
 * read through IVertexWithNormal. GetCenter grows a min/max pair over the corners and takes its
 * center. The static helpers compute a face normal from two edge vectors and an axis-aligned
 * bounding box from per-axis min and max values. Since this is a struct that holds references,
 * copies share the same vertices.
 */
namespace Shared.Classes
{
    using Shared.Interfaces;
    using System;

    [Serializable]
    public struct Triangle : ITriangle
    {
        public Triangle(IVertex vv1, IVertex vv2, IVertex vv3)
        {
            // A struct with auto-properties must be fully assigned before its setters can run, so
            // it is cleared first.
            this = new Triangle();
            v1 = vv1;
            v2 = vv2;
            v3 = vv3;
        }

        public IVertex GetCenter()
        {
            IVertex max = GeoVector3.CreateMax();
            IVertex min = GeoVector3.CreateMin();
            Tools.UpdateBoundingBoxSize(max, min, this[0]);
            Tools.UpdateBoundingBoxSize(max, min, this[1]);
            Tools.UpdateBoundingBoxSize(max, min, this[2]);
            return GeometryHelper.GetCenter(max, min);
        }

        public IVertex v1 { get; set; }
        public IVertex v2 { get; set; }
        public IVertex v3 { get; set; }

        /// <summary>
        /// The indexer is read-only. Any index outside 0 to 2 throws IndexOutOfRangeException.
        /// </summary>
        public IVertex this[int i]
        {
            get {
                switch (i)
                {
                    case 0:
                        return this.v1;

                    case 1:
                        return this.v2;

                    case 2:
                        return this.v3;
                }
                throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// Only v1 is checked; the normal accessors cast each vertex separately.
        /// </summary>
        public bool HasNormals()
        {
            return this.v1 is IVertexWithNormal;
        }

        public IVertex n1
        {
            get
            {
                // The cast throws InvalidCastException when the vertex has no normal. Setting a
                // normal changes the shared vertex object, not a copy.
                return ((IVertexWithNormal)this.v1).Normal;
            }

            set
            {
                ((IVertexWithNormal)this.v1).Normal = value;
            }
        }

        public IVertex n2
        {
            get
            {
                return ((IVertexWithNormal)this.v2).Normal;
            }

            set
            {
                ((IVertexWithNormal)this.v2).Normal = value;

            }
        }
        public IVertex n3
        {
            get
            {
                return ((IVertexWithNormal)this.v3).Normal;
            }

            set
            {
                ((IVertexWithNormal)this.v3).Normal = value;
            }
        }

        static public IVertex GetTriangleNormal(ITriangle t, bool bRightHandedCoordinateSystem, bool bNormalizes)
        {
            IVertex v0 = t.v1;
            IVertex v1 = t.v2;
            IVertex v2 = t.v3;

            decimal a1, a2, a3;
            decimal b1, b2, b3;

            // The flag swaps which edge becomes a and which becomes b, which reverses the sign of
            // the cross product.
            if (bRightHandedCoordinateSystem)
            {
                a1 = v1.X - v0.X;
                a2 = v1.Y - v0.Y;
                a3 = v1.Z - v0.Z;

                b1 = v2.X - v0.X;
                b2 = v2.Y - v0.Y;
                b3 = v2.Z - v0.Z;
            }
            else
            {
                a1 = v2.X - v0.X;
                a2 = v2.Y - v0.Y;
                a3 = v2.Z - v0.Z;

                b1 = v1.X - v0.X;
                b2 = v1.Y - v0.Y;
                b3 = v1.Z - v0.Z;
            }

            IVertex a = new GeoVector3(a1, a2, a3);
            IVertex b = new GeoVector3(b1, b2, b3);
            IVertex crossProduct = GeoVector3.Cross(b, a);
            if (bNormalizes)
            {
                GeoVector3.Normalize(crossProduct);
            }

            return crossProduct;
        }


        static public IGeoBox GetBoundingBox(ITriangle t)
        {
            // Each axis takes its min and max over the three corners, giving a box that tightly
            // encloses the triangle.
            Tools.MinMax(t.v1.X, t.v2.X, t.v3.X, out decimal minX, out decimal maxX);
            Tools.MinMax(t.v1.Y, t.v2.Y, t.v3.Y, out decimal minY, out decimal maxY);
            Tools.MinMax(t.v1.Z, t.v2.Z, t.v3.Z, out decimal minZ, out decimal maxZ);
            return new GeoBox(new GeoVector3(minX, minY, minZ), new GeoVector3(maxX, maxY, maxZ));
        }
    }
}
