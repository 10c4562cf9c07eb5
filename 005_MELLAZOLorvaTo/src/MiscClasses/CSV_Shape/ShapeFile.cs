/*
 * ShapeFile wraps a pair of native shapelib handles, one for a shapefile's geometry and one for
 * its DBF attribute table. Both are opened from the same filename in the constructor and closed
 * together in Dispose. Attribute access scans the DBF field metadata to find column names, types
 * and indexes, and GetValue uses the column type to pick the typed read. Geometry access reads one
 * record's vertices into managed arrays, which GetGeometryCollection turns into NetTopologySuite
 * geometries wrapped in a one-element collection. The static GetSemanticPreviewer combines both
 * parts to build a tabular preview of point shapefiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using System.Runtime.InteropServices;

using MapTools;
using DBFFieldType = MapTools.ShapeLib.DBFFieldType;

using GeoAPI.Geometries;
using GisSharpBlog.NetTopologySuite.Geometries;

namespace MELLAZO.LorvaTo.MiscClasses.CSV_Shape
{
    public class ShapeFile : IDisposable
    {
        /// <summary>
        /// Coarse geometry family derived from the shapelib type by GetShapeType. None stands for
        /// any type outside the mapped point, line and polygon families.
        /// </summary>
        public enum ShapeType
        {
            None,
            Point,
            Line,
            Polygon,
        };

        /// <summary>
        /// Native handles owned by this instance. They stay open until Dispose, and every native
        /// call below goes through them.
        /// </summary>
        private readonly IntPtr _shp;
        private readonly IntPtr _dbf;
        
        /// <summary>
        /// Fills three outputs for a preview: column names (DBF fields followed by coordinate
        /// columns), the total record count, and at most maxRecordCount rows of formatted values.
        /// The using block disposes the file on every path, including the early return for
        /// non-point shapes. Any exception becomes a one-column result holding the message, a
        /// record count of 0 and a single "Error" row, so callers never see a throw.
        /// </summary>
        public static void GetSemanticPreviewer(string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData)
        {
            try
            {
                using (ShapeFile sf = new ShapeFile(inputFile))
                {
                    columns = new List<string>(sf.FieldCount);
                    // Captured once, so each cell's DBF type can be looked up by column index
                    // below without another scan.
                    List<Pair<string, DBFFieldType>> allColumns = sf.GetAllColumns();

                    foreach (Pair<string, DBFFieldType> nameAndType in allColumns)
                    {
                        columns.Add(nameAndType.value1);
                    }

                    recordCount = sf.RecordCount;

                    ShapeLib.ShapeType shapeLibShapeType = sf.GetShapeLibShapeType();
                    switch (shapeLibShapeType)
                    {
                        // Any type other than the three point variants replaces the header with a
                        // single message column and returns one message row. recordCount has
                        // already been set to the real count by this point.
                        default:
                            columns.Clear();
                            columns.Add("Shape is not a PointShape");
                            previewData = new List<List<string>>() { new List<string>() { "Shape is not a PointShape" } };
                            return;
                        case ShapeLib.ShapeType.Point:
                        case ShapeLib.ShapeType.PointM:
                        case ShapeLib.ShapeType.PointZ:
                            columns.Add("PointX");
                            columns.Add("PointY");
                            if (shapeLibShapeType == ShapeLib.ShapeType.PointZ)
                            {
                                columns.Add("PointZ");
                            }
                            if (shapeLibShapeType == ShapeLib.ShapeType.PointM)
                            {
                                columns.Add("PointM");
                            }
                            break;
                    }

                    // Number of attribute columns, found by subtracting the appended coordinate
                    // headers. Example: 5 DBF fields in a PointZ file give 8 headers and 8 − 3 = 5
                    // attribute columns; a plain Point file gives 7 − 2 = 5.
                    int iColumnsCount = columns.Count - (shapeLibShapeType == ShapeLib.ShapeType.Point ? 2 : 3);
                    previewData = new List<List<string>>();

                    // Rows are capped by both limits. A maxRecordCount of 10 on a 4-record file
                    // yields 4 rows, and 0 or less yields none.
                    for (int iRecordIndex = 0; (iRecordIndex < maxRecordCount) && (iRecordIndex < recordCount); iRecordIndex++)
                    {
                        List<string> record = new List<string>(columns.Count);
                        for (int iColumnIndex = 0; iColumnIndex < iColumnsCount; iColumnIndex++)
                        {
                            object oColumn = sf.GetValue(iRecordIndex, iColumnIndex);

                            string sColumn;
                            // Floating-point values use the invariant culture, so the decimal
                            // separator is a dot whatever the machine's locale. An Invalid field
                            // becomes a marker text, and an unlisted type aborts the whole preview
                            // through the catch below.
                            switch (allColumns[iColumnIndex].value2)
                            {
                                case DBFFieldType.String:
                                    sColumn = (string)oColumn;
                                    break;
                                case DBFFieldType.Date:
                                    sColumn = oColumn.ToString();
                                    break;
                                case DBFFieldType.FloatingPointNumber:
                                    sColumn = ((double)oColumn).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    break;
                                case DBFFieldType.Integer:
                                case DBFFieldType.Logical:
                                    sColumn = oColumn.ToString();
                                    break;
                                case DBFFieldType.Invalid:
                                    sColumn = "[error:FTInvalid]";
                                    break;
                                default:
                                    throw new NotImplementedException("missing case for ShapeLib.DBFFieldType");
                            }
                            record.Add(sColumn);
                        }

                        double[] x, y;
                        double[] z;
                        // Only the first vertex of each record is shown; for these single-point
                        // types, that vertex is the point itself.
                        switch (shapeLibShapeType)
                        {
                            case ShapeLib.ShapeType.Point:
                                {
                                    sf.GetGeomCoordinates(iRecordIndex, out x, out y);
                                    record.Add((x[0]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    record.Add((y[0]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }
                                break;
                            case ShapeLib.ShapeType.PointZ:
                            case ShapeLib.ShapeType.PointM:
                                {
                                    sf.GetGeomCoordinates(iRecordIndex, out x, out y, out z);
                                    record.Add((x[0]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    record.Add((y[0]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                    record.Add((z[0]).ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }
                                break;
                        }
                        previewData.Add(record);
                    }
                }
            }
            catch (Exception ex)
            {
                columns = new List<string>() { ex.Message };
                recordCount = 0;
                previewData = new List<List<string>>() { new List<string> { "Error" } };
            }
            
        }
        
        public ShapeType Type
        {
            get;
            private set;
        }

        public string Filename
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns 0 when the geometry handle is zero; otherwise returns the number of rows
        /// reported by the attribute table.
        /// </summary>
        public int RecordCount
        {
            get
            {
                if (_shp == IntPtr.Zero)
                    return 0;
                return ShapeLib.DBFGetRecordCount(_dbf);
            }
        }
        public int FieldCount
        {
            get
            {
                if (_dbf == IntPtr.Zero)
                    return 0;
                return ShapeLib.DBFGetFieldCount(_dbf);
            }
        }

        /// <summary>
        /// Both handles are opened in "rb+" mode from the same filename. If either one fails to
        /// open, the constructor throws instead of returning a half-usable object.
        /// </summary>
        public ShapeFile(string strFilename)
        {
            this.Filename = strFilename;

            _shp = ShapeLib.SHPOpen(Filename, "rb+");
            _dbf = ShapeLib.DBFOpen(Filename, "rb+");

            if (_shp == IntPtr.Zero || _dbf == IntPtr.Zero)
                throw new Exception("Could not open Shape");
        }

        /// <summary>
        /// Closes both native handles. The instance must not be used afterwards, since every read
        /// goes through these handles.
        /// </summary>
        public void Dispose()
        {
            ShapeLib.SHPClose(_shp);
            ShapeLib.DBFClose(_dbf);
        }

        /// <summary>
        /// Reads record i through SHPReadObject, marshals the native object header into a managed
        /// SHPObject, and copies nVertices X and Y values out of the native vertex arrays. The
        /// copies must happen before SHPDestroyObject, which frees the native object those arrays
        /// belong to.
        /// </summary>
        public void GetGeomCoordinates(int i, out double[] x, out double[] y)
        {
            IntPtr pnt = ShapeLib.SHPReadObject(_shp, i);
            ShapeLib.SHPObject result = new ShapeLib.SHPObject();
            Marshal.PtrToStructure(pnt, result);

            x = new double[result.nVertices];
            y = new double[result.nVertices];
            Marshal.Copy(result.padfX, x, 0, result.nVertices);
            Marshal.Copy(result.padfY, y, 0, result.nVertices);
            ShapeLib.SHPDestroyObject(pnt);
        }

        /// <summary>
        /// Same as the two-array overload, but also copies the Z array. The point, line and polygon
        /// builders below all use this overload.
        /// </summary>
        public void GetGeomCoordinates(int i, out double[] x, out double[] y, out double[] z)
        {
            IntPtr pnt = ShapeLib.SHPReadObject(_shp, i);
            ShapeLib.SHPObject result = new ShapeLib.SHPObject();
            Marshal.PtrToStructure(pnt, result);

            x = new double[result.nVertices];
            y = new double[result.nVertices];
            z = new double[result.nVertices];
            Marshal.Copy(result.padfX, x, 0, result.nVertices);
            Marshal.Copy(result.padfY, y, 0, result.nVertices);
            Marshal.Copy(result.padfZ, z, 0, result.nVertices);
            ShapeLib.SHPDestroyObject(pnt);
        }

        /// <summary>
        /// Chooses the typed DBF read from the column's field type and returns that read's result
        /// as an object. Any other type returns null. Row and column indexes are zero-based, as the
        /// preview loop passes them.
        /// </summary>
        public object GetValue(int index, int columnIndex)
        {
            ShapeLib.DBFFieldType type = GetColumnDataType(columnIndex);

            object ret = null;
            switch(type)
            {
                case ShapeLib.DBFFieldType.Date:
                    ret = ShapeLib.DBFReadDateAttribute(_dbf, index, columnIndex);
                    break;
                case ShapeLib.DBFFieldType.FloatingPointNumber:
                    ret = ShapeLib.DBFReadDoubleAttribute(_dbf, index, columnIndex);
                    break;
                case ShapeLib.DBFFieldType.Integer:
                    ret = ShapeLib.DBFReadIntegerAttribute(_dbf, index, columnIndex);
                    break;
                case ShapeLib.DBFFieldType.String:
                    ret = ShapeLib.DBFReadStringAttribute(_dbf, index, columnIndex);
                    break;
                case ShapeLib.DBFFieldType.Logical:
                    ret = ShapeLib.DBFReadLogicalAttribute(_dbf, index, columnIndex);
                    break;
                default:
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Linear scan over the field names with an exact, case-sensitive match. Returns −1 when no
        /// field has that name.
        /// </summary>
        public int GetColumnIndex(string columnName)
        {
            int idx = -1;
            StringBuilder sb = new StringBuilder();
            int v = -1;
            int v2 = -1;

            for (int i = 0; i < ShapeLib.DBFGetFieldCount(_dbf); i++)
            {
                ShapeLib.DBFGetFieldInfo(_dbf, i, sb, ref v, ref v2);
                if (sb.ToString() == columnName)
                {
                    idx = i;
                    break;
                }
            }
            return idx;
        }

        /// <summary>
        /// Walks the fields up to ColumnIndex and returns the type read at that position.
        /// </summary>
        public ShapeLib.DBFFieldType GetColumnDataType(int ColumnIndex)
        {
            StringBuilder sb = new StringBuilder();
            int v = -1;
            int v2 = -1;

            ShapeLib.DBFFieldType field=DBFFieldType.String;
            for (int i = 0; i < ShapeLib.DBFGetFieldCount(_dbf); i++)
            {
                field = ShapeLib.DBFGetFieldInfo(_dbf, i, sb, ref v, ref v2);
                if (i == ColumnIndex) break;                
            }
            return field;
        }
        /// <summary>
        /// Same scan as the index overload, but stops at the first field whose name equals
        /// ColumnName exactly.
        /// </summary>
        public ShapeLib.DBFFieldType GetColumnDataType(string ColumnName)
        {
            StringBuilder sb = new StringBuilder();
            int v = -1;
            int v2 = -1;

            ShapeLib.DBFFieldType field = DBFFieldType.String;
            for (int i = 0; i < ShapeLib.DBFGetFieldCount(_dbf); i++)
            {
                field = ShapeLib.DBFGetFieldInfo(_dbf, i, sb, ref v, ref v2);
                if (sb.ToString() == ColumnName) break;
            }
            return field;
        }
        /// <summary>
        /// Reuses one StringBuilder for every field, so once the loop stops at columnIndex it holds
        /// that field's name.
        /// </summary>
        public string GetColumnName(int columnIndex)
        {
            StringBuilder sb = new StringBuilder();
            int v = -1;
            int v2 = -1;

            for (int i = 0; i < ShapeLib.DBFGetFieldCount(_dbf); i++)
            {
                ShapeLib.DBFGetFieldInfo(_dbf, i, sb, ref v, ref v2);
                if (i == columnIndex)
                    break;
            }
            return sb.ToString(); 
        }
        /// <summary>
        /// Returns every field's name and type in DBF order, so list position i matches column
        /// index i in GetValue.
        /// </summary>
        public List<Pair<string, DBFFieldType>> GetAllColumns()
        {
            int fieldCount = this.FieldCount;
            List<Pair<string, DBFFieldType>> fieldInfos = new List<Pair<string, DBFFieldType>>(fieldCount);
            for (int i = 0; i < fieldCount; i++)
            {
                StringBuilder sbColumnName = new StringBuilder();
                int nWidth = -1;
                int nDecimals = -1;
                DBFFieldType fieldType = DBFFieldType.String;
                fieldType = ShapeLib.DBFGetFieldInfo(_dbf, i, sbColumnName, ref nWidth, ref nDecimals);
                fieldInfos.Add(new Pair<string, DBFFieldType>(sbColumnName.ToString(), fieldType));
            }
            return fieldInfos;
        }

        /// <summary>
        /// Only the shape type is wanted, so null is passed for both bound arrays and the entity
        /// count is ignored.
        /// </summary>
        public ShapeLib.ShapeType GetShapeLibShapeType()
        {
            int unusedNEntities = -1;
            ShapeLib.ShapeType shapeType = default(ShapeLib.ShapeType);
            double[] unused1DArray = null; //quasi double[]
            double[] unused2DArray = null; //quasi double[]
            ShapeLib.SHPGetInfo(_shp, ref unusedNEntities, ref shapeType, unused1DArray, unused2DArray);
            return shapeType;
        }
        /// <summary>
        /// Point, PointM, PointZ and MultiPoint map to Point; Arc and ArcM map to Line; Polygon and
        /// PolygonM map to Polygon. Every other shapelib type yields None.
        /// </summary>
        public ShapeType GetShapeType()
        {
            int nEntities = -1;
            ShapeLib.ShapeType nShapeType = default(ShapeLib.ShapeType);
            double[] adfMinBound = null;
            double[] adfMaxBound = null;
            ShapeFile.ShapeType shapeTypeMELLAZO = ShapeFile.ShapeType.None;
            ShapeLib.SHPGetInfo(_shp, ref nEntities, ref nShapeType, adfMinBound, adfMaxBound);

            switch (nShapeType)
            {
                case ShapeLib.ShapeType.Point:
                case ShapeLib.ShapeType.PointM:
                case ShapeLib.ShapeType.PointZ:
                case ShapeLib.ShapeType.MultiPoint:
                    shapeTypeMELLAZO = ShapeFile.ShapeType.Point;
                    break;
                case ShapeLib.ShapeType.Arc:
                case ShapeLib.ShapeType.ArcM:
                    shapeTypeMELLAZO = ShapeFile.ShapeType.Line;
                     break;
                case ShapeLib.ShapeType.Polygon:
                case ShapeLib.ShapeType.PolygonM:
                    shapeTypeMELLAZO = ShapeFile.ShapeType.Polygon;
                    break;
            }
            return shapeTypeMELLAZO;
        }

        /// <summary>
        /// Dispatches on the Type property rather than calling GetShapeType, and returns null when
        /// Type is None.
        /// </summary>
        public IGeometryCollection GetGeometryCollection(int i)
        {
            IGeometryCollection geometry = null;
            switch (Type)
            {
                case ShapeType.Point:
                    geometry = CreateGeometryCollectionFromPoint(i);
                    break;
                case ShapeType.Line:
                    geometry = CreateGeometryCollectionFromLineString(i);
                    break;
                case ShapeType.Polygon:
                    geometry = CreateGeometryCollectionFromPolygon(i);
                    break;
            }
            return geometry;
        }

        /// <summary>
        /// Every vertex of the record becomes one coordinate with X, Y and Z in a single
        /// MultiPoint. That MultiPoint is then wrapped as the only member of a geometry collection.
        /// </summary>
        IGeometryCollection CreateGeometryCollectionFromPoint(int index)
        {
            double[] x = null;
            double[] y = null;
            double[] z = null;
            GetGeomCoordinates(index, out x, out y, out z);

            // Convert geom to NTS geometry
            ICoordinateSequence coords = Geometry.DefaultFactory.CoordinateSequenceFactory.Create(x.Length, 3);
            for (int i = 0; i < x.Length; i++)
            {
                coords.SetOrdinate(i, Ordinates.X, x[i]);
                coords.SetOrdinate(i, Ordinates.Y, y[i]);
                coords.SetOrdinate(i, Ordinates.Z, z[i]);
            }

            IMultiPoint geom = Geometry.DefaultFactory.CreateMultiPoint(coords);
            // Update geometry collection
            return Geometry.DefaultFactory.CreateGeometryCollection(new IGeometry[] { geom });
        }

        /// <summary>
        /// All vertices of the record go into one LineString in file order, each with X, Y and Z.
        /// </summary>
        IGeometryCollection CreateGeometryCollectionFromLineString(int iIndex)
        {
            double[] x, y, z;
            GetGeomCoordinates(iIndex, out x, out y, out z);

            // Convert geom to NTS geometry
            ICoordinateSequence coords = Geometry.DefaultFactory.CoordinateSequenceFactory.Create(x.Length, 3);
            for (int i = 0; i < x.Length; i++)
            {
                coords.SetOrdinate(i, Ordinates.X, x[i]);
                coords.SetOrdinate(i, Ordinates.Y, y[i]);
                coords.SetOrdinate(i, Ordinates.Z, z[i]);
            }

            ILineString geom = Geometry.DefaultFactory.CreateLineString(coords);

            // Update geometry collection
            return Geometry.DefaultFactory.CreateGeometryCollection(new IGeometry[] { geom });
        }

        /// <summary>
        /// All vertices of the record form the shell ring of one polygon. The polygon is created
        /// with no holes (the null argument) and becomes the collection's only member.
        /// </summary>
        IGeometryCollection CreateGeometryCollectionFromPolygon(int iIndex)
        {
            double[] x, y, z;
            GetGeomCoordinates(iIndex, out x, out y, out z);

            // Convert geom to NTS geometry
            ICoordinateSequence coords = Geometry.DefaultFactory.CoordinateSequenceFactory.Create(x.Length, 3);
            for (int i = 0; i < x.Length; i++)
            {
                coords.SetOrdinate(i, Ordinates.X, x[i]);
                coords.SetOrdinate(i, Ordinates.Y, y[i]);
                coords.SetOrdinate(i, Ordinates.Z, z[i]);
            }

            ILinearRing lr = Geometry.DefaultFactory.CreateLinearRing(coords);
            IPolygon geom = Geometry.DefaultFactory.CreatePolygon(lr, null);

            // Update geometry collection
            return Geometry.DefaultFactory.CreateGeometryCollection(new IGeometry[] { geom } );
        }
    }
}
