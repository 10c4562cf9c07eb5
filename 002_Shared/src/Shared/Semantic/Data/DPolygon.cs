/*
 * Stores a polygon as an array of located points plus hole surfaces, an optional ring id, an
 * orientation and a part type. GetObjectData writes each point relative to an offset taken from
 * the BuildingWrapper in the StreamingContext. It writes floats when every point fits within the
 * wrapper's minimumDelta and doubles otherwise, and packs that choice into the orientation byte.
 * The deserialization constructor reverses this against the same wrapper, adding the offset back,
 * and also feeds the wrapper: it registers the ring id, raises highestPoint and appends itself to
 * the polygon list. The wrapper must therefore be set up before reading starts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Shared.Classes;
using GeoVector3 = MelnoNo.Shared.GeoVector3;

namespace Shared.Semantic.Data
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    [Serializable]
    public sealed class DPolygon : DSurface, IPolygon, ISurface, IGeometry, IGml, IProperty, ISerializable
    {
        private OrientionType _orientation;
        /// <summary>Speichert die Bedeutung des Polygons.</summary>
        private PartType _partType;

        private Location[] _points;
        private ISurface[] holes;
        private string ringId;
        public string RingId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return ringId; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { ringId = value; }
        }
        public Location[] Points
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _points; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _points = value; }
        }
        public ISurface[] Holes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return holes; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { holes = value; }
        }


        public override OrientionType Orientation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return this._orientation; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { this._orientation = value; }
        }
        public override LodType LodType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return base.LodType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { lodType = value; }
        }
        /// <summary>
        /// der Wert für diese Klasse immer false.
        /// </summary>
        public override bool isComposite
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return false; }
        }
        public override PartType BuildingPartType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _partType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Unknown is ignored, so once a part type is set only another known type can
                // replace it; the parameterless constructor sets Unknown through the field
                // directly.
                if (value != PartType.Unknown)
                    _partType = value;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DPolygon(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            RingId = info.GetString("RingId");
            if (RingId != null)
            {
                // A ring id, when present, is added to the wrapper's id list together with this
                // polygon.
                getContext(context).idList.Add(RingId, this);
            }

            GeoVector3 offset = getContext(context).offset;
            
            // The top bit 0x80 flags double precision and the remaining bits hold the orientation.
            // For example, 0x82 yields orientation value 2 with doubles, and 0x02 yields the same
            // orientation with floats.
            byte b = (byte)info.GetValue("Orientation-NeedFloat-HasHoles", typeof(byte));
            _orientation = (OrientionType)(b & ~0x80);

            bool nf = ((b & 0x80) > 0);

            int size = info.GetInt32("MembersSize");
            _partType = (PartType)(byte)info.GetValue("PartType", typeof(byte));
            _points = new Location[size];
            // Point i occupies the keys 3i, 3i+1 and 3i+2, so point 1 reads X, Y and Z from "3",
            // "4" and "5". The stored values are distances from the wrapper's offset, which is
            // added back here.
            for (int i = 0; i < size; i++)
			{
                GeoVector3 geo = new GeoVector3();
                if (nf)
                {
                    geo.X = (decimal)info.GetDouble((i * 3).ToString()) + offset.X;
                    geo.Y = (decimal)info.GetDouble((i * 3 + 1).ToString()) + offset.Y;
                    geo.Z = (decimal)info.GetDouble((i * 3 + 2).ToString()) + offset.Z;
                }
                else
                {
                    geo.X = (decimal)info.GetSingle((i * 3).ToString()) + offset.X;
                    geo.Y = (decimal)info.GetSingle((i * 3 + 1).ToString()) + offset.Y;
                    geo.Z = (decimal)info.GetSingle((i * 3 + 2).ToString()) + offset.Z;
                }
                Location loc = new Location(geo);
                _points[i] = loc;
                // Tracks the point with the largest Y across all polygons read with this wrapper,
                // and replaces highestPoint only on a strictly greater Y.
                if (loc.Geo.Y > getContext(context).highestPoint.Y)
                {
                    getContext(context).highestPoint = loc.Geo;
			    }

            }
            holes = (ISurface[])info.GetValue("Holes", typeof(ISurface[]));
            getContext(context).polygons.Add(this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("RingId", RingId);
            GeoVector3 offset = getContext(context).offset;
            // needFloat returns true when every point survives float conversion within
            // minimumDelta, so nf is true when at least one coordinate needs a double. The same
            // flag later picks GetDouble or GetSingle when reading.
            bool nf = !needFloat(offset, Points,this.getContext(context).minimumDelta);
            GeoVector3 geo0 = _points.Length > 0 ? _points[0].Geo : new GeoVector3();
            info.AddValue("MembersSize", _points.Length);
            byte b = (byte)_orientation;
            // Orientation values must stay below 0x80, because the top bit carries the precision
            // flag.
            b |= (byte)(nf? 0x80 : 0);
            
            info.AddValue("Orientation-NeedFloat-HasHoles",b);
            info.AddValue("PartType", (byte)_partType);
            // Subtracting the offset keeps the stored numbers small, which lets more coordinates
            // keep their precision as floats.
            for (int i = 0; i < _points.Length; i++)
            {
                Location loc = _points[i];
                if (nf)
                {
                    info.AddValue((i * 3).ToString(), (double)(loc.Geo.X - offset.X));
                    info.AddValue((i * 3 + 1).ToString(), (double)(loc.Geo.Y - offset.Y));
                    info.AddValue((i * 3 + 2).ToString(), (double)(loc.Geo.Z - offset.Z));
                }
                else
                {
                    info.AddValue((i * 3).ToString(), (float)(loc.Geo.X - offset.X));
                    info.AddValue((i * 3 + 1).ToString(), (float)(loc.Geo.Y - offset.Y));
                    info.AddValue((i * 3 + 2).ToString(), (float)(loc.Geo.Z - offset.Z));
                }
            }
            info.AddValue("Holes", holes);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DPolygon()
        {
            _points = new Location[] {};
            holes = new ISurface[] { };
            _partType = PartType.Unknown;
        }
    }
}
