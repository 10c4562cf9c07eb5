/*
 * Stores a curve as an array of locations and serializes its vertices as flat coordinate triples
 * taken relative to an offset held in the shared serialization context. On write, the context
 * offset and minimum delta are passed to needFloat, and its result decides whether every
 * coordinate is stored as a double or as a float. That flag is written so the reader picks the
 * matching getter. On read, each value is converted back to decimal and the same offset is added,
 * rebuilding one Location per vertex.
 */
namespace Shared.Semantic.Data
{
    using Intf = Shared.Semantic;
    using Shared.Classes;
    using GeoVector3 = MelnoNo.Shared.GeoVector3;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class DLineString : DCurve, ILineString, ICurve, IGeometry, IGml, IProperty
    {
        #region Fields private

        private Location[] _points;

        #endregion Fields private

        #region Instance Constructor(s)

        public DLineString(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            var offset = getContext(context).offset;
            // This is the vertex count, not the coordinate count. Each vertex i uses the keys i*3,
            // i*3+1 and i*3+2; for example, vertex 2 reads keys "6", "7" and "8".
            var length = info.GetInt32("size");

            var isDouble = info.GetBoolean("double");
            _points = new Location[length];
            for (var i = 0; i < length; ++i)
            {
                var vertex = new GeoVector3();
                if (isDouble)
                {
                    vertex.X = (decimal)info.GetDouble((i * 3).ToString()) + offset.X;
                    vertex.Y = (decimal)info.GetDouble((i * 3 + 1).ToString()) + offset.Y;
                    vertex.Z = (decimal)info.GetDouble((i * 3 + 2).ToString()) + offset.Z;
                }
                else
                {
                    vertex.X = (decimal)info.GetSingle((i * 3).ToString()) + offset.X;
                    vertex.Y = (decimal)info.GetSingle((i * 3 + 1).ToString()) + offset.Y;
                    vertex.Z = (decimal)info.GetSingle((i * 3 + 2).ToString()) + offset.Z;
                }
                _points[i] = new Location(vertex);
            }
        }

        public DLineString()
        {
            _points = new Location[0];
        }

        #endregion Instance Constructor(s)

        #region Instance method(s) 'Public'

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            var surfaceOffset = getContext(context).offset;
            // One flag is chosen for the whole line, so every vertex is written with the same
            // precision.
            var isDouble = needFloat(surfaceOffset, Points, getContext(context).minimumDelta);

            info.AddValue("double", isDouble);
            info.AddValue("size", _points.Length);
            for (var i = 0; i < _points.Length; ++i)
            {
                var point = _points[i];
                if (isDouble)
                {
                    // Subtracting the offset here and adding it back in the constructor only
                    // round-trips if the writer and reader see the same context offset.
                    info.AddValue((i * 3).ToString(), (double)(point.Geo.X - surfaceOffset.X));
                    info.AddValue((i * 3 + 1).ToString(), (double)(point.Geo.Y - surfaceOffset.Y));
                    info.AddValue((i * 3 + 2).ToString(), (double)(point.Geo.Z - surfaceOffset.Z));
                }
                else
                {
                    // The float branch keeps fewer significant digits, so coordinates come back
                    // rounded relative to their decimal originals.
                    info.AddValue((i * 3).ToString(), (float)(point.Geo.X - surfaceOffset.X));
                    info.AddValue((i * 3 + 1).ToString(), (float)(point.Geo.Y - surfaceOffset.Y));
                    info.AddValue((i * 3 + 2).ToString(), (float)(point.Geo.Z - surfaceOffset.Z));
                }
            }
        }

        #endregion Instance method(s) 'Public'

        #region signatures from Interface 'ILineString'

        public Location[] Points
        {
            get
            {
                return _points;
            }

            set
            {
                _points = value;
            }
        }

        #endregion signatures from Interface 'ILineString'

        #region signatures from Interface 'IGeometry'

        /// <summary>
        /// The getter defers to the base implementation, while the setter writes the inherited
        /// lodType field directly instead of calling the base setter.
        /// </summary>
        public override LodType LodType
        {
            get
            {
                return base.LodType;
            }
            set
            {
                lodType = value;
            }
        }

        #endregion signatures from Interface 'IGeometry'
    }
}
