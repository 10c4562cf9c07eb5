// Stand-in for the old GisSharpBlog.NetTopologySuite.Geometries classes: coordinates kept as given, SRID, Coordinates, Geometries.
// Intersects and Intersection work in the XY plane on points and polygon shells (holes are not looked at);
// Intersection clips with the convex one of the two polygons, so it is exact when one of them is convex.
using System.Collections.Generic;
using System.Linq;
using GeoAPI.Geometries;

namespace GisSharpBlog.NetTopologySuite.Geometries
{
    public class Coordinate : ICoordinate
    {
        public double X { get; set; }
        public double Y { get; set; }
        /// <summary>NaN for a 2D coordinate.</summary>
        public double Z { get; set; }

        public Coordinate(double x, double y) : this(x, y, double.NaN) { }
        public Coordinate(double x, double y, double z) { X = x; Y = y; Z = z; }

        public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ")"; }
    }

    public abstract class Geometry : IGeometry
    {
        public int SRID { get; set; }
        public abstract ICoordinate[] Coordinates { get; }

        public bool Intersects(IGeometry other)
        {
            foreach (ICoordinate[] a in Parts(this))
                foreach (ICoordinate[] b in Parts(other))
                    if (PartsIntersect(a, b))
                        return true;
            return false;
        }

        public IGeometry Intersection(IGeometry other)
        {
            List<IPolygon> pieces = new List<IPolygon>();
            foreach (ICoordinate[] a in Parts(this))
                foreach (ICoordinate[] b in Parts(other))
                {
                    ICoordinate[] ring = IsConvex(b) ? Clip(a, b) : Clip(b, a);
                    // Pieces of fewer than three coordinates are dropped, so no Point or
                    // LineString is ever built. The real library returns such lower-dimension
                    // intersections, for example the Point where a point lies inside a polygon.
                    if (ring.Length >= 3)
                        pieces.Add(new Polygon(new LinearRing(ring.Concat(new[] { ring[0] }).ToArray())));
                }
            Geometry result = pieces.Count == 1 ? (Geometry)pieces[0] : new MultiPolygon(pieces.ToArray());
            result.SRID = SRID;
            return result;
        }

        /// <summary>Points (one coordinate) and polygon shells without the closing repeat.</summary>
        private static IEnumerable<ICoordinate[]> Parts(IGeometry g)
        {
            if (g is IGeometryCollection)
                return ((IGeometryCollection)g).Geometries.SelectMany(Parts);
            if (g is IPolygon)
            {
                ICoordinate[] c = ((IPolygon)g).Shell.Coordinates;
                return new[] { c.Length > 1 && c[0].X == c[c.Length - 1].X && c[0].Y == c[c.Length - 1].Y ? c.Take(c.Length - 1).ToArray() : c };
            }
            return new[] { g.Coordinates };
        }

        private static bool PartsIntersect(ICoordinate[] a, ICoordinate[] b)
        {
            for (int i = 0; i < a.Length; i++)
                for (int j = 0; j < b.Length; j++)
                    if (SegmentsIntersect(a[i], a[(i + 1) % a.Length], b[j], b[(j + 1) % b.Length]))
                        return true;
            return a.Length > 0 && b.Length > 2 && Contains(b, a[0]) || b.Length > 0 && a.Length > 2 && Contains(a, b[0]);
        }

        private static double Cross(ICoordinate o, ICoordinate a, ICoordinate b)
        {
            return (a.X - o.X) * (b.Y - o.Y) - (a.Y - o.Y) * (b.X - o.X);
        }

        private static bool OnSegment(ICoordinate p, ICoordinate a, ICoordinate b)
        {
            return Cross(a, b, p) == 0 && p.X >= System.Math.Min(a.X, b.X) && p.X <= System.Math.Max(a.X, b.X)
                && p.Y >= System.Math.Min(a.Y, b.Y) && p.Y <= System.Math.Max(a.Y, b.Y);
        }

        private static bool SegmentsIntersect(ICoordinate a, ICoordinate b, ICoordinate c, ICoordinate d)
        {
            double d1 = Cross(c, d, a), d2 = Cross(c, d, b), d3 = Cross(a, b, c), d4 = Cross(a, b, d);
            if ((d1 > 0 && d2 < 0 || d1 < 0 && d2 > 0) && (d3 > 0 && d4 < 0 || d3 < 0 && d4 > 0))
                return true;
            return OnSegment(a, c, d) || OnSegment(b, c, d) || OnSegment(c, a, b) || OnSegment(d, a, b);
        }

        /// <summary>Even-odd rule.</summary>
        private static bool Contains(ICoordinate[] ring, ICoordinate p)
        {
            bool inside = false;
            for (int i = 0, j = ring.Length - 1; i < ring.Length; j = i++)
                if ((ring[i].Y > p.Y) != (ring[j].Y > p.Y)
                    && p.X < (ring[j].X - ring[i].X) * (p.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                    inside = !inside;
            return inside;
        }

        private static bool IsConvex(ICoordinate[] ring)
        {
            int sign = 0;
            for (int i = 0; i < ring.Length; i++)
            {
                double c = Cross(ring[i], ring[(i + 1) % ring.Length], ring[(i + 2) % ring.Length]);
                if (c != 0)
                {
                    if (sign != 0 && sign != System.Math.Sign(c))
                        return false;
                    sign = System.Math.Sign(c);
                }
            }
            return ring.Length > 2;
        }

        /// <summary>Sutherland-Hodgman: the part of subject inside the convex ring clip.</summary>
        private static ICoordinate[] Clip(ICoordinate[] subject, ICoordinate[] clip)
        {
            double orientation = 0;
            for (int i = 0; i < clip.Length; i++)
                orientation += Cross(clip[0], clip[i], clip[(i + 1) % clip.Length]);
            List<ICoordinate> output = subject.ToList();
            for (int i = 0; i < clip.Length && output.Count > 0; i++)
            {
                ICoordinate a = clip[i], b = clip[(i + 1) % clip.Length];
                List<ICoordinate> input = output;
                output = new List<ICoordinate>();
                for (int j = 0; j < input.Count; j++)
                {
                    ICoordinate p = input[j], q = input[(j + 1) % input.Count];
                    bool pIn = Cross(a, b, p) * orientation >= 0, qIn = Cross(a, b, q) * orientation >= 0;
                    if (pIn)
                        output.Add(p);
                    if (pIn != qIn)
                    {
                        double t = Cross(a, b, p) / (Cross(a, b, p) - Cross(a, b, q));
                        output.Add(new Coordinate(p.X + t * (q.X - p.X), p.Y + t * (q.Y - p.Y), p.Z + t * (q.Z - p.Z)));
                    }
                }
            }
            return output.ToArray();
        }
    }

    public class Point : Geometry, IPoint
    {
        private readonly Coordinate m_Coordinate;

        public Point(double x, double y) { m_Coordinate = new Coordinate(x, y); }
        public Point(double x, double y, double z) { m_Coordinate = new Coordinate(x, y, z); }

        public double X { get { return m_Coordinate.X; } }
        public double Y { get { return m_Coordinate.Y; } }
        public double Z { get { return m_Coordinate.Z; } }
        public override ICoordinate[] Coordinates { get { return new ICoordinate[] { m_Coordinate }; } }
    }

    public class LineString : Geometry, ILineString
    {
        private readonly ICoordinate[] m_Points;

        public LineString(ICoordinate[] points) { m_Points = points; }

        public override ICoordinate[] Coordinates { get { return (ICoordinate[])m_Points.Clone(); } }
    }

    /// <summary>A closed line string: the first coordinate is repeated at the end.</summary>
    public class LinearRing : LineString, ILinearRing
    {
        /// <summary>
        /// Nothing is checked here, so an open ring is accepted, while the real library throws for
        /// one.
        /// </summary>
        public LinearRing(ICoordinate[] points) : base(points) { }
    }

    public class Polygon : Geometry, IPolygon
    {
        public Polygon(ILinearRing shell) : this(shell, new ILinearRing[0]) { }
        public Polygon(ILinearRing shell, ILinearRing[] holes) { Shell = shell; Holes = holes ?? new ILinearRing[0]; }

        public ILinearRing Shell { get; private set; }
        public ILinearRing[] Holes { get; private set; }
        /// <summary>The shell's coordinates, then those of each hole.</summary>
        public override ICoordinate[] Coordinates { get { return Holes.Aggregate(Shell.Coordinates, (c, h) => c.Concat(h.Coordinates).ToArray()); } }
    }

    public class GeometryCollection : Geometry, IGeometryCollection
    {
        public GeometryCollection(IGeometry[] geometries) { Geometries = geometries; }

        public IGeometry[] Geometries { get; private set; }
        public override ICoordinate[] Coordinates { get { return Geometries.SelectMany(g => g.Coordinates).ToArray(); } }
    }

    public class MultiPolygon : GeometryCollection, IMultiPolygon
    {
        public MultiPolygon(IPolygon[] polygons) : base(polygons) { }
    }
}
