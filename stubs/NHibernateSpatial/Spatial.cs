// Stand-in for NHibernate.Spatial (the served release needs NetTopologySuite 2 and a newer NHibernate, not the GeoAPI
// types of this code): the spatial restrictions and the auxiliary database object the callers use, for PostGIS.
using System.Globalization;
using System.Linq;
using GeoAPI.Geometries;
using NHibernate.Cfg;
using NHibernate.Criterion;
using NHibernate.Dialect;
using NHibernate.Engine;
using NHibernate.Mapping;
using NHibernate.SqlCommand;

namespace NHibernate.Spatial.Criterion
{
    public static class SpatialRestrictions
    {
        public static AbstractCriterion Eq(string propertyName, IGeometry geometry) { return new SpatialRelationCriterion(propertyName, "ST_Equals", geometry); }
        public static AbstractCriterion Intersects(string propertyName, IGeometry geometry) { return new SpatialRelationCriterion(propertyName, "ST_Intersects", geometry); }
        public static AbstractCriterion Within(string propertyName, IGeometry geometry) { return new SpatialRelationCriterion(propertyName, "ST_Within", geometry); }
        public static AbstractCriterion Overlaps(string propertyName, IGeometry geometry) { return new SpatialRelationCriterion(propertyName, "ST_Overlaps", geometry); }
    }

    /// <summary>function(column, geometry), the geometry passed as an EWKT parameter.</summary>
    public class SpatialRelationCriterion : AbstractCriterion
    {
        private readonly string m_PropertyName;
        private readonly string m_Function;
        private readonly IGeometry m_Geometry;

        public SpatialRelationCriterion(string propertyName, string function, IGeometry geometry)
        {
            m_PropertyName = propertyName;
            m_Function = function;
            m_Geometry = geometry;
        }

        public override SqlString ToSqlString(ICriteria criteria, ICriteriaQuery criteriaQuery)
        {
            string column = criteriaQuery.GetColumnsUsingProjection(criteria, m_PropertyName)[0];
            Parameter parameter = criteriaQuery.NewQueryParameter(GetTypedValues(criteria, criteriaQuery)[0]).Single();
            return new SqlString(m_Function, "(", column, ", ST_GeomFromEWKT(", parameter, "))");
        }

        public override TypedValue[] GetTypedValues(ICriteria criteria, ICriteriaQuery criteriaQuery)
        {
            return new[] { new TypedValue(NHibernateUtil.String, Ewkt.Write(m_Geometry), false) };
        }

        public override IProjection[] GetProjections()
        {
            return null;
        }

        public override string ToString()
        {
            return m_Function + "(" + m_PropertyName + ", " + Ewkt.Write(m_Geometry) + ")";
        }
    }

    /// <summary>PostGIS extended well-known text: SRID=n;POINT(x y z), POLYGON((...),(...)), MULTIPOLYGON(...).</summary>
    internal static class Ewkt
    {
        public static string Write(IGeometry g)
        {
            return "SRID=" + g.SRID + ";" + Text(g);
        }

        private static string Text(IGeometry g)
        {
            if (g is IPoint)
                return "POINT(" + Coordinates(g) + ")";
            if (g is IPolygon)
                return "POLYGON" + Rings((IPolygon)g);
            if (g is IMultiPolygon)
                return "MULTIPOLYGON(" + string.Join(",", ((IMultiPolygon)g).Geometries.Select(p => Rings((IPolygon)p))) + ")";
            if (g is IGeometryCollection)
                return "GEOMETRYCOLLECTION(" + string.Join(",", ((IGeometryCollection)g).Geometries.Select(Text)) + ")";
            return "LINESTRING(" + Coordinates(g) + ")";
        }

        private static string Rings(IPolygon p)
        {
            return "(" + string.Join(",", new[] { p.Shell }.Concat(p.Holes).Select(r => "(" + Coordinates(r) + ")")) + ")";
        }

        private static string Coordinates(IGeometry g)
        {
            return string.Join(",", g.Coordinates.Select(c => c.X.ToString("R", CultureInfo.InvariantCulture) + " " + c.Y.ToString("R", CultureInfo.InvariantCulture)
                + (double.IsNaN(c.Z) ? "" : " " + c.Z.ToString("R", CultureInfo.InvariantCulture))));
        }
    }
}

namespace NHibernate.Spatial.Mapping
{
    /// <summary>Makes sure the database has the PostGIS types and functions the spatial columns and restrictions use.</summary>
    public class SpatialAuxiliaryDatabaseObject : AbstractAuxiliaryDatabaseObject
    {
        /// <summary>
        /// The configuration is ignored here, and both SQL strings are fixed PostGIS extension
        /// statements whatever the dialect, catalog or schema. In NHibernate.Spatial this object
        /// takes its create and drop SQL from the configured spatial dialect.
        /// </summary>
        public SpatialAuxiliaryDatabaseObject(Configuration configuration)
        {
        }

        public override string SqlCreateString(Dialect.Dialect dialect, IMapping p, string defaultCatalog, string defaultSchema)
        {
            return "CREATE EXTENSION IF NOT EXISTS postgis";
        }

        public override string SqlDropString(Dialect.Dialect dialect, string defaultCatalog, string defaultSchema)
        {
            return "DROP EXTENSION IF EXISTS postgis";
        }
    }
}
