/*
 * Builds one tile of a triangle mesh during import and turns it into the byte arrays that the
 * wrapped TinChunk stores. Most properties pass straight through to a new TinChunk created for the
 * given set and tile indices. While importing, TryAddPoint gives each distinct vertex a running
 * index, AddTriangle records triangles whose corners are point indices with tile offsets and notes
 * which neighbouring offsets they reach, and UpdateBoundingBox widens the extent. PrepareByteArray
 * then serialises vertices and triangles and drops the lookup structures, and FillBoundingBox
 * stores the extent as a polygon, so all adding must happen before PrepareByteArray.
 */
using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;
using System.IO;
using System.Diagnostics;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared;
using MELLAZO.LorvaTo;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public class GeomTinChunk : ITinChunk
    {
        /// <summary>
        /// Every property below reads or writes this chunk; the wrapper itself holds only the
        /// import-time collections.
        /// </summary>
        public readonly TinChunk m_Wrapped;

        #region properties

        public IIndexAndEnumerableable<ITriangle> ITriangles
        {
            get { return m_Wrapped.ITriangles; }
        }

        public IIndexAndEnumerableable<MelnoNo.Shared.Common_Interfaces.IVertex> IVertices
        {
            get { return m_Wrapped.IVertices; }
        }

        public virtual TerrainSetCommon Set
        {
            get
            {
                return m_Wrapped.Set;
            }
            set
            {
                m_Wrapped.Set = value;
            }
        }

        public virtual int IndexX
        {
            get
            {
                return m_Wrapped.IndexX;
            }
            set
            {
                m_Wrapped.IndexX = value;
            }
        }

        public virtual int IndexY
        {
            get
            {
                return m_Wrapped.IndexY;
            }
            set
            {
                m_Wrapped.IndexY = value;
            }
        }

        public Dictionary<string, ITinChunk> Neighbors
        {
            set
            {
                m_Wrapped.Neighbors = value;
            }
        }

        public byte[] Vertices
        {
            get
            {
                return m_Wrapped.Vertices;
            }
            set
            {
                m_Wrapped.Vertices = value;
            }
        }

        public byte[] Indices
        {
            get
            {
                return m_Wrapped.Indices;
            }
            set
            {
                m_Wrapped.Indices = value;
            }
        }

        public IGeometry BoundingBox
        {
            get
            {
                return m_Wrapped.BoundingBox;
            }
            set
            {
                m_Wrapped.BoundingBox = value;
            }
        }

        /// <summary>
        /// The setter writes VertexCount on the wrapped chunk while the getter reads iVertexCount
        /// from it; only PrepareByteArray sets it.
        /// </summary>
        public int iVertexCount
        {
            get
            {
                return m_Wrapped.iVertexCount;
            }
            private set
            {
                m_Wrapped.VertexCount = value;
            }

        }

        public int iTriangleCount
        {
            get
            {
                return m_Wrapped.iTriangleCount;
            }
            private set
            {
                m_Wrapped.TriangleCount = value;
            }

        }

        public string ID
        {
            get
            {
                return m_Wrapped.ID;
            }
        }

        public void GetOffset(ITinChunk chu, out short offsetX, out short offsetY)
        {
            m_Wrapped.GetOffset(chu, out offsetX, out offsetY);
        }
        #endregion

        #region constructors
        #region constructor
        /// <summary>
        /// The existing chunk is only a data source: a new TinChunk is always created, and
        /// existing's box, triangles and vertices are copied into the working collections. The
        /// collections are created first because AddTriangle and the vertex loop write into them.
        /// </summary>
        public GeomTinChunk(TinChunk existing, Dictionary<string, ITinChunk> neighbors, TerrainSetCommon set, int idxX, int idxY)
        {
            m_Wrapped = new TinChunk(set, idxX, idxY);

            Neighbors = neighbors;

            m_listTriangles = new List<TinChunkTriangle>();
            m_dicPoints = new Dictionary<IVertex, int>();
            m_listPoints = new List<IVertex>();
            min = GeoVector3.CreateMax();
            max = GeoVector3.CreateMin();
            m_dicOtherReferences = new Dictionary<Pair<short>, object>();
            if (existing != null)
            {

                // Starts the extent from the existing box so later UpdateBoundingBox calls only
                // widen it.
                Tools.Geomtry.GetBoundingBox(existing.BoundingBox, out min, out max);

                foreach (TinChunk.ByteTriangle xmlTriangle in existing.ITriangles)
                {
                    AddTriangle(xmlTriangle.triangle);
                }

                // Vertices keep their stored order, so index n in the copied triangles still names
                // the n-th point; Dictionary.Add throws if the same vertex appears twice.
                foreach (var xmlVertex in existing.IVertices)
                {
                    int idx = m_dicPoints.Count;
                    m_dicPoints.Add(xmlVertex, idx);
                    m_listPoints.Add(xmlVertex);
                }
            }
        }
        #endregion
        #endregion

        #region helpers

        /// <summary>
        /// One triangle given as three corner references, each of which may carry a non-zero tile
        /// offset.
        /// </summary>
        internal class TinChunkTriangle
        {
            public TinChunkIdx Idx1;
            public TinChunkIdx Idx2;
            public TinChunkIdx Idx3;

            public override string ToString()
            {
                return Idx1 + " " + Idx2 + " " + Idx3;
            }

            public override bool Equals(object obj)
            {
                TinChunkTriangle obj2 = obj as TinChunkTriangle;
                if (obj2 == null) return base.Equals(obj);
                return obj2.Idx1 == Idx1 && obj2.Idx2 == Idx2 && obj2.Idx3 == Idx3;
            }

            public override int GetHashCode()
            {
                int hash = 27;
                hash = (hash * 23) + Idx1.GetHashCode();
                hash = (hash * 23) + Idx2.GetHashCode();
                hash = (hash * 23) + Idx3.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Corner reference made of a point index and a tile offset; IsHomeIndex is true only for
        /// offset (0, 0).
        /// </summary>
        internal class TinChunkIdx
        {
            public int PointIdx;
            public short Offset_X;
            public short Offset_Y;

            public TinChunkIdx()
            {
            }

            public override string ToString()
            {
                return PointIdx + "_" + Offset_X + "_" + Offset_Y;
            }

            public override bool Equals(object obj)
            {
                TinChunkIdx obj2 = obj as TinChunkIdx;
                if (obj2 != null)
                {
                    return obj2.Offset_X == this.Offset_X && obj2.Offset_Y == this.Offset_Y && obj2.PointIdx == this.PointIdx;
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Mixes both offsets and the index, the same three fields Equals compares, so equal
            /// corners hash alike.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 23;
                hash = (hash * 23) + Offset_X.GetHashCode();
                hash = (hash * 23) + Offset_Y.GetHashCode();
                hash = (hash * 23) + PointIdx.GetHashCode();
                return hash;
            }

            public bool IsHomeIndex()
            {
                return Offset_X == 0 && Offset_Y == 0;
            }
        }
        #endregion

        /// <summary>
        /// Every non-zero offset becomes a key of m_dicOtherReferences once; for corners at offsets
        /// (0, 0), (1, 0) and (1, 0) only (1, 0) is added. The values stay null, so the dictionary
        /// serves as a set of referenced offsets.
        /// </summary>
        internal void AddTriangle(TinChunkTriangle t)
        {
            m_listTriangles.Add(t);

            Pair<short> P1 = new Pair<short>(t.Idx1.Offset_X, t.Idx1.Offset_Y);
            Pair<short> P2 = new Pair<short>(t.Idx2.Offset_X, t.Idx2.Offset_Y);
            Pair<short> P3 = new Pair<short>(t.Idx3.Offset_X, t.Idx3.Offset_Y);

            if (P1.value1 != 0 || P1.value2 != 0)
            {
                if (!m_dicOtherReferences.ContainsKey(P1)) m_dicOtherReferences.Add(P1, null);
            }
            if (P2.value1 != 0 || P2.value2 != 0)
            {
                if (!m_dicOtherReferences.ContainsKey(P2)) m_dicOtherReferences.Add(P2, null);
            }
            if (P3.value1 != 0 || P3.value2 != 0)
            {
                if (!m_dicOtherReferences.ContainsKey(P3)) m_dicOtherReferences.Add(P3, null);
            }
        }

        /// <summary>
        /// The helper's results are ignored and min and max are readonly fields, so any widening
        /// has to happen on the vertex objects passed in.
        /// </summary>
        internal void UpdateBoundingBox(IVertex tmin, IVertex tmax)
        {
            MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, tmin);
            MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, tmax);
        }

        #region normals / positions
        /// <summary>
        /// Returns true with a new index for an unseen vertex, or false with the earlier index for
        /// a known one; indices run 0, 1, 2 in insertion order and match the positions in
        /// m_listPoints that PrepareByteArray writes out.
        /// </summary>
        internal bool TryAddPoint(IVertex p, out int idx)
        {
            try
            {
                if (!m_dicPoints.TryGetValue(p, out idx))
                {
                    idx = m_dicPoints.Count;
                    m_dicPoints.Add(p, idx);
                    m_listPoints.Add(p);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Stops in an attached debugger, then rethrows, so the exception still reaches the
                // caller.
                if (Debugger.IsAttached) Debugger.Break();
                throw;
            }
        }
        #endregion

        #region helpers

        internal void PrepareByteArray()
        {
            // Each vertex takes three 16-byte decimals, 48 bytes, so 10 points give a 480-byte
            // array. A MemoryStream over a fixed array cannot grow, so writing more than this size
            // would throw.
            int count = m_dicPoints.Count * (sizeof(decimal) * 3);
            Vertices = new byte[count];
            iVertexCount = m_dicPoints.Count;

            MemoryStream stream = new MemoryStream(Vertices);
            BinaryWriter writer = new BinaryWriter(stream);

            foreach (var p in m_listPoints)
            {
                if (p is GeomTinPoint)
                {
                    ((GeomTinPoint)p).IsNormalSet();
                }

                decimal px, py, pz;
                // Coordinates are written as translated for this tile's IndexX and IndexY, in x,
                // y, z order.
                TinChunk.GetTranslatedCoords(IndexX, IndexY, p, out px, out py, out pz);
                writer.Write(px);
                writer.Write(py);
                writer.Write(pz);
            }
            writer.Flush();


            // Each triangle is written as three corners of a 4-byte PointIdx followed by two
            // 2-byte offsets, 24 bytes per triangle, into an array sized from
            // TinChunk.TriangleSize.
            int size = m_listTriangles.Count * TinChunk.TriangleSize;

            Indices = new byte[size];
            iTriangleCount = m_listTriangles.Count;

            MemoryStream stream1 = new MemoryStream(Indices);
            BinaryWriter writer1 = new BinaryWriter(stream1);

            foreach (var t in m_listTriangles)
            {
                writer1.Write(t.Idx1.PointIdx);
                if (t.Idx1.Offset_X == 0 && t.Idx1.Offset_Y == 0)
                {
                    writer1.Write(t.Idx1.Offset_X);
                }
                else
                    writer1.Write(t.Idx1.Offset_X);
                writer1.Write(t.Idx1.Offset_Y);

                writer1.Write(t.Idx2.PointIdx);
                if (t.Idx2.Offset_X == 0 && t.Idx2.Offset_Y == 0)
                {
                    writer1.Write(t.Idx2.Offset_X);
                }
                else
                    writer1.Write(t.Idx2.Offset_X);
                writer1.Write(t.Idx2.Offset_Y);

                writer1.Write(t.Idx3.PointIdx);

                if (t.Idx3.Offset_X == 0 && t.Idx3.Offset_Y == 0)
                {
                    writer1.Write(t.Idx3.Offset_X);
                }
                else
                    writer1.Write(t.Idx3.Offset_X);
                writer1.Write(t.Idx3.Offset_Y);
            }

            writer1.Flush();

            // The lookup structures are released after writing, so AddTriangle and TryAddPoint
            // fail on null collections from here on; m_listPoints is kept.
            m_dicPoints = null;
            m_listTriangles = null;
        }
        #endregion

        #region bounding box
        internal void FillBoundingBox()
        {
            // Breaks into an attached debugger and throws rather than build a polygon while min.X
            // or max.X still holds a decimal extreme, the state of an extent that no point has
            // widened.
            if (min.X == decimal.MaxValue || max.X == decimal.MinValue)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw new Exception("FillBoundingBox failed");
            }
            // The tile extent is stored as a 3D polygon, while TerrainTextureSetInfo builds a 2D
            // one for the whole set.
            BoundingBox = Tools.Geomtry.GetPolygon3D(min, max);
        }

        #endregion
        #region xml structures

        /// <summary>
        /// m_listTriangles and m_dicPoints live only until PrepareByteArray; m_dicPoints maps each
        /// vertex to its index in m_listPoints.
        /// </summary>
        private List<TinChunkTriangle> m_listTriangles;
        private Dictionary<IVertex, int> m_dicPoints;
        private readonly List<IVertex> m_listPoints;

        private readonly IVertex min;
        private readonly IVertex max;

        /// <summary>
        /// dictionary of references to other chunks
        /// </summary>
        internal readonly Dictionary<Pair<short>, object> m_dicOtherReferences;
        #endregion
    }
}
