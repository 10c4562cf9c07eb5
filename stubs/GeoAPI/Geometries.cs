// Stand-in for GeoAPI.Geometries (the geometry interfaces of the old NetTopologySuite): the members the callers use.
namespace GeoAPI.Geometries
{
    public interface ICoordinate
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }

    /// <summary>
    /// Declares only these members; the real IGeometry has many more, such as Area and Buffer.
    /// </summary>
    public interface IGeometry
    {
        int SRID { get; set; }
        ICoordinate[] Coordinates { get; }
        bool Intersects(IGeometry other);
        IGeometry Intersection(IGeometry other);
    }

    public interface IPoint : IGeometry
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }

    public interface ILineString : IGeometry { }

    public interface ILinearRing : ILineString { }

    public interface IPolygon : IGeometry
    {
        ILinearRing Shell { get; }
        ILinearRing[] Holes { get; }
    }

    public interface IGeometryCollection : IGeometry
    {
        IGeometry[] Geometries { get; }
    }

    public interface IMultiPolygon : IGeometryCollection { }
}
