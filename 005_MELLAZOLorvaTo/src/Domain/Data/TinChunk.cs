/*
 * Holds one piece of a triangulated terrain, identified by its set and two grid indices. Vertices
 * are packed as 48-byte records of three decimals, and triangles as 24-byte records of three
 * corner references, each in a byte array. Views such as ByteVertex and ByteTriangle read and
 * write those arrays through per-array MemoryStream/BinaryReader/BinaryWriter trios rebuilt by the
 * Vertices and Indices setters. A triangle corner can carry a grid offset that points into a
 * neighbouring chunk; that chunk is found in the Neighbors dictionary, or fetched through the
 * NHibernate session when GetNeighorsFromSession is set. Assign the buffers before using any view,
 * and set Neighbors before resolving such corners or calling CheckTriangles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using GeoAPI.Geometries;
using MELLAZO.LorvaTo.Interfaces;
using NHibernate;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Identity is Set plus IndexX/IndexY; geometry lives only in the byte buffers, and every
    /// vertex or triangle object handed out is a view over them rather than a copy.
    /// </summary>
    public class TinChunk : ITinChunk
    {
        /// <summary>
        /// decimal is 16 bytes, so one vertex record is 48 bytes: X at 0, Y at 16, Z at 32.
        /// iVertexCount and ByteVertex both divide or multiply by this size, so the buffer layout
        /// and this constant must agree.
        /// </summary>
        internal const int VertexSize = 3*sizeof(decimal);
        /// <summary>
        /// Same three-decimal, 48-byte layout as a vertex record.
        /// </summary>
        internal const int NormalSize = 3*sizeof(decimal);

        /// <summary>
        /// Backing arrays; Vertices and Indices keep them together with a stream trio wrapped
        /// around the same array.
        /// </summary>
        private byte[] m_Vertices;
        private byte[] m_Normals;
        private byte[] m_Indices;

        private readonly TriangleEnumerable m_TriangleEnumerable;		//einmal erzeugtes Enumerable, damit ein einziges Objekt benutzt wird
        private readonly VertexEnumerable m_VertexEnumerable;			//einmal erzeugtes Enumerable, damit ein einziges Objekt benutzt wird

        #region TinChunk virtual public CTor(s)
        /// <summary>
        /// Set, IndexX and IndexY together are what Equals, GetHashCode, ID and the neighbour keys
        /// are built from.
        /// </summary>
        public virtual TerrainSetCommon Set { get; set; }
        public virtual int IndexX { get; set; }
        public virtual int IndexY { get; set; }

        // Wie viel an VertexCount sind tatsächlich vorhanden?
        public virtual int VertexCount { get; protected internal set; }
        // Wie viel an VertexCount sind tatsächlich vorhanden?
        public virtual int iVertexCount
        {
            get
            {
                // A stored count of zero is taken as "unknown", and the count is derived from the
                // buffer instead: 480 bytes / 48 = 10 vertices. Any nonzero stored count is
                // returned as is, even if the buffer holds a different number of records.
                if (VertexCount == 0)
                {
                    if (Vertices == null || Vertices.Length == 0) return 0;
                    else return Vertices.Length/VertexSize;
                }
                return VertexCount;
            }
        }

        // Wie viel Dreiecke sind tatsächlich vorhanden?
        public virtual int TriangleCount { get; protected internal set; }
        // Wie viel Dreiecke sind tatsächlich vorhanden?
        public virtual int iTriangleCount
        {
            get
            {
                // Same fallback as iVertexCount, with 24-byte triangle records: 240 bytes / 24 =
                // 10 triangles.
                if (TriangleCount == 0)
                {
                    if (Indices == null || Indices.Length == 0) return 0;
                    else return Indices.Length/TriangleSize;
                }
                return TriangleCount;
            }
        }

        /// <summary>
        /// The getter hands out the live array, so a caller writing into it changes what every
        /// ByteVertex over this chunk reads next.
        /// </summary>
        public virtual byte[] Vertices
        {
            get { return m_Vertices; }
            // Each assignment builds a new stream, reader and writer over the given array. The
            // stream wraps that array directly, so writes land in it and cannot grow it. A null
            // value (a chunk with no buffers yet) gets a stream over an empty array.
            set
            {
                m_Vertices = value;
                msVertices = new MemoryStream(value ?? new byte[0]);
                wrVertices = new BinaryWriter(msVertices);
                rdVertices = new BinaryReader(msVertices);
            }
        }
        public virtual byte[] Indices
        {
            get { return this.m_Indices; }
            // The stream wraps this same array, so ByteTriangle setters write into the bytes the
            // ByteTriangle constructor decodes with BitConverter.
            set
            {
                m_Indices = value;
                msIndices = new MemoryStream(value ?? new byte[0]);
                wrIndices = new BinaryWriter(msIndices);
                rdIndices = new BinaryReader(msIndices);
            }
        }
        public virtual IGeometry BoundingBox { get; set; }

        /// <summary>
        /// Format is pkId_IndexX_IndexY, for example set 7 at (100, 200) gives "7_100_200".
        /// GetNeighbor and CheckTriangles build keys in the same format, so a Neighbors dictionary
        /// keyed by ID matches their lookups. Set must not be null.
        /// </summary>
        public virtual string ID
        {
            get { return this.Set.pkId + "_" + this.IndexX + "_" + this.IndexY; }
        }
        /// <summary>
        /// Only this class reads it, in GetNeighbor and CheckTriangles. It must be assigned before
        /// any corner with a nonzero offset is resolved, because GetNeighbor calls TryGetValue on
        /// it directly.
        /// </summary>
        public virtual Dictionary<string, ITinChunk> Neighbors { private get; set; }
        /// <summary>
        /// Consulted only when GetNeighorsFromSession is true and a neighbour key is absent from
        /// Neighbors.
        /// </summary>
        public virtual ISession Session { private get; set; }
        public virtual bool GetNeighorsFromSession
        {
            get;
            set;
        }

        #endregion

        #region TinChunk IEnumerables

        /// <summary>
        /// Both properties return the single instance built in the constructor. Each enumeration or
        /// index access on it creates new view objects.
        /// </summary>
        public virtual IIndexAndEnumerableable<ITriangle> ITriangles { get { return m_TriangleEnumerable; } }
        public virtual IIndexAndEnumerableable<IVertex> IVertices { get { return m_VertexEnumerable; } }

        #endregion

        #region TinChunk Memory-Mapping properties

        /// <summary>
        /// Reader and writer share the stream's Position. That is why every ByteVertex and
        /// ByteTriangle access sets Position immediately before it reads or writes.
        /// </summary>
        MemoryStream msVertices { get; set; }
        BinaryWriter wrVertices { get; set; }
        BinaryReader rdVertices { get; set; }


        MemoryStream msNormals { get; set; }
        BinaryWriter wrNormals { get; set; }
        BinaryReader rdNormals { get; set; }


        MemoryStream msIndices { get; set; }
        BinaryWriter wrIndices { get; set; }
        BinaryReader rdIndices { get; set; }

        #endregion

        #region TinChunk CTor(s)

        /// <summary>
        /// Creates the two enumerables once and leaves the buffers null. Because of that, the
        /// stream trios are not created until Vertices or Indices is assigned, and views must not
        /// be read before that.
        /// </summary>
        protected TinChunk()
        {
            m_TriangleEnumerable = new TriangleEnumerable(this);
            m_VertexEnumerable = new VertexEnumerable(this);
            GetNeighorsFromSession = false;
        }

        /// <summary>
        /// Sets identity only. Buffers, counts and bounding box stay unset until Update or the
        /// property setters supply them.
        /// </summary>
        public TinChunk(TerrainSetCommon set, int idxX, int idxY)
            : this()
        {
            Set = set;
            IndexX = idxX;
            IndexY = idxY;
        }

        /// <summary>
        /// Delegates everything to Update, after the base constructor has built the enumerables.
        /// </summary>
        public TinChunk(TinChunk cpy)
            : this()
        {
            Update(cpy);
        }

        /// <summary>
        /// Copies identity, box, counts and buffer references. The setters store the same arrays
        /// and wrap them in new streams, so both chunks share storage, and a write through either
        /// one shows in the other. Neighbors, Session and GetNeighorsFromSession are not copied.
        /// </summary>
        public virtual void Update(TinChunk cpy)
        {

            Set = cpy.Set;
            IndexX = cpy.IndexX;
            IndexY = cpy.IndexY;
            BoundingBox = cpy.BoundingBox;
            Vertices = cpy.Vertices;
            VertexCount = cpy.VertexCount;
            Indices = cpy.Indices;
            TriangleCount = cpy.TriangleCount;

        }
        #endregion

        /// <summary>
        /// Two chunks are equal when Set (compared with ==) and both indices match; buffers are
        /// ignored. null or any non-TinChunk gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is TinChunk)) return false;
            var O = (TinChunk)obj;

            return this.Set == O.Set && this.IndexX == O.IndexX && this.IndexY == O.IndexY;
        }

        /// <summary>
        /// Uses the same three fields as Equals, seed and multiplier 23, so equal chunks hash
        /// alike. A null Set throws here.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 23;
            hash = hash * 23 + this.Set.GetHashCode();
            hash = hash * 23 + this.IndexX.GetHashCode();
            hash = hash * 23 + this.IndexY.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Uses the derived counts, so a chunk with stored counts of zero still reports what its
        /// buffers hold.
        /// </summary>
        public override string ToString()
        {
            return "Triangles: " + this.iTriangleCount + " Vertices: " + this.iVertexCount;
        }

        /// <summary>
        /// Converts the index difference to grid steps of 10, the same step GetNeighbor multiplies
        /// by. With this at 100 and chu at 110 the result is 1, and chu at 90 gives -1. Integer
        /// division truncates, so a difference of 15 gives 1. Results outside Int16 range throw
        /// OverflowException because of checked.
        /// </summary>
        public virtual void GetOffset(ITinChunk chu, out Int16 offsetX, out Int16 offsetY)
        {
            offsetX = checked ((Int16)((chu.IndexX - this.IndexX) / 10));
            offsetY = checked ((Int16)((chu.IndexY - this.IndexY) / 10));
        }

        /// <summary>
        /// Returns v's coordinates exactly as stored.
        /// </summary>
        internal static void GetTranslatedCoords(int IndexX, int IndexY, IVertex v, out decimal x, out decimal y, out decimal z)
        {
            x = v.X;
            y = v.Y;
            z = v.Z;
        }
        /// <summary>
        /// Turns a grid offset back into indices and a key: set 7, this at (100, 200) and offset
        /// (-1, 0) give "7_90_200". A hit in Neighbors is returned directly. On a miss the result
        /// is null unless session fetching is enabled.
        /// </summary>
        private ITinChunk GetNeighbor(Int16 xOffset, Int16 yOffset)
        {
            long setPkId = this.Set.pkId;
            int newIndexX = this.IndexX + xOffset * 10;
            int newIndexY = this.IndexY + yOffset * 10;

            string key = setPkId + "_" + newIndexX + "_" + newIndexY;

            ITinChunk res;
            if (!Neighbors.TryGetValue(key, out res))
            {
                if (!GetNeighorsFromSession)
                {
                    return null;
                }

                // A probe chunk carrying only set and indices; it is passed to Session.Get as the
                // identifier of the neighbour row.
                TinChunk q = new TinChunk(this.Set, newIndexX, newIndexY);

                // NHibernate's Get returns null when no row matches. That null is cached under the
                // key as well, so the session is not queried again for it.
                TinChunk toadd = Session.Get<TinChunk>(q);
                Neighbors.Add(key, toadd);
                return toadd;
            }

            return res;
        }

        /// <summary>
        /// Returns true only if, for every triangle, the key of the chunk owning each corner is in
        /// dic. A zero offset maps to this chunk's own key, so dic must hold this chunk's ID as
        /// well. Scanning stops at the first missing key, and a chunk with no triangles returns
        /// true. Neighbors must be set even though it is not read in the loop.
        /// </summary>
        public virtual bool CheckTriangles(Dictionary<string, TinChunk> dic)
        {
            if (Neighbors == null) throw new NullReferenceException("Field Neighbors must be set");

            bool allPresent = true;
            // The enumerator yields ByteTriangle instances, so this cast holds for triangles
            // coming from this chunk.
            foreach (ByteTriangle tri in ITriangles)
            {
                long setPkId = tri.parent.Set.pkId;

                // Rebuilds the owner's index exactly as GetNeighbor does: an offset of 1 from
                // IndexX 100 gives 110.
                int x1 = tri.parent.IndexX + tri.triangle.Idx1.Offset_X * 10;
                int y1 = tri.parent.IndexY + tri.triangle.Idx1.Offset_Y * 10;
                string key1 = setPkId + "_" + x1 + "_" + y1;
                if (!dic.ContainsKey(key1))
                {
                    allPresent = false;
                    break;
                }

                int x2 = tri.parent.IndexX + tri.triangle.Idx2.Offset_X * 10;
                int y2 = tri.parent.IndexY + tri.triangle.Idx2.Offset_Y * 10;
                string key2 = setPkId + "_" + x2 + "_" + y2;
                if (!dic.ContainsKey(key2))
                {
                    allPresent = false;
                    break;
                }

                int x3 = tri.parent.IndexX + tri.triangle.Idx3.Offset_X * 10;
                int y3 = tri.parent.IndexY + tri.triangle.Idx3.Offset_Y * 10;
                string key3 = setPkId + "_" + x3 + "_" + y3;
                if (!dic.ContainsKey(key3))
                {
                    allPresent = false;
                    break;
                }
            }
            return allPresent;
        }

        /// <summary>
        /// One corner reference is an Int32 point index followed by Int16 X and Y offsets, 8 bytes
        /// in total, so a triangle takes 24 bytes. Triangle 3 therefore starts at byte 72.
        /// </summary>
        internal static int IndexSize = sizeof(int) + 2 * sizeof(short);
        internal static int TriangleSize = 3 * IndexSize;

        /// <summary>
        /// A view onto one vertex record of a chunk's buffer. It stores only the chunk and the byte
        /// offset, and each property access reads or writes the buffer again, so a view always
        /// reflects the current bytes.
        /// </summary>
        internal class ByteVertex : IVertex, IEquatable<IVertex>
        {
            /// <summary>
            /// Byte offsets of the coordinates inside a 48-byte record.
            /// </summary>
            const int XOffset = 0;
            const int YOffset = sizeof(decimal);
            const int ZOffset = 2 * sizeof(decimal);

            internal readonly TinChunk parent;
            /// <summary>
            /// Byte offset of the record, not the vertex number.
            /// </summary>
            readonly int idx;

            /// <summary>
            /// Converts the byte offset back to the vertex number: 96 / 48 = 2.
            /// </summary>
            public int VBIndex
            {
                get { return this.idx / TinChunk.VertexSize; }
            }

            /// <summary>
            /// Takes a vertex number and stores its byte offset: vertex 2 starts at byte 96.
            /// Nothing is checked against the buffer length here; an out-of-range index fails on
            /// the first read.
            /// </summary>
            public ByteVertex(TinChunk parent, int idx)
            {
                this.parent = parent;
                this.idx = idx * VertexSize;
            }

            // Override.Equals für eine gründliche Prüfung neu definieren: zwei Vertices sind gleich, wenn sie die gleichen Koordinaten besitzen.
            public override bool Equals(object obj)
            {
                // Any IVertex is compared by coordinates, whatever its concrete type.
                // obj.GetType() throws on a null argument.
                if (typeof(IVertex).IsAssignableFrom(obj.GetType()))
                    return Equals((IVertex)obj);

                return false;
            }

            /// <summary>
            /// Built from the coordinates, matching Equals, with multiplier 29. Each call reads
            /// three decimals from the buffer.
            /// </summary>
            public override int GetHashCode()
            {
                int code;
                code = this.X.GetHashCode();
                code = 29 * code + this.Y.GetHashCode();
                code = 29 * code + this.Z.GetHashCode();
                return code;
            }

            #region IVertex Members

            /// <summary>
            /// Stops at the first coordinate that differs, reading from both vertices as it goes.
            /// </summary>
            public bool Equals(IVertex vertex)
            {
                if (this.X != vertex.X) return false;
                if (this.Y != vertex.Y) return false;
                if (this.Z != vertex.Z) return false;
                return true;
            }

            public override string ToString()
            {
                return "ByteVertex " + this.X + " " + this.Y + " " + this.Z;
            }
            /// <summary>
            /// Seeks to the record start and reads or writes 16 bytes. The stream wraps a fixed
            /// array, so a write past its end throws instead of growing it.
            /// </summary>
            public decimal X
            {
                get
                {
                    parent.msVertices.Position = idx;
                    return parent.rdVertices.ReadDecimal();
                }
                set
                {
                    parent.msVertices.Position = idx;
                    parent.wrVertices.Write(value);
                    parent.wrVertices.Flush();
                }
            }

            /// <summary>
            /// Only X can be written through this view; setting Y or Z throws
            /// NotImplementedException.
            /// </summary>
            public decimal Y
            {
                get
                {
                    parent.msVertices.Position = idx + YOffset;
                    return parent.rdVertices.ReadDecimal();
                }
                set
                {
                    throw new NotImplementedException("todo: testen");
                }
            }

            public decimal Z
            {
                get
                {
                    parent.msVertices.Position = idx + ZOffset;
                    return parent.rdVertices.ReadDecimal();
                }
                set
                {
                    throw new NotImplementedException("todo: testen");
                }
            }

            #endregion
        }

        /// <summary>
        /// Mirrors ByteVertex over the normal stream. Its constructor always throws, so any path
        /// that creates one ends in NotImplementedException. That includes the n1–n3 getters when
        /// they resolve a corner, and the NormalEnumerable indexer and Current.
        /// </summary>
        internal class ByteNormal : IVertex, IEquatable<IVertex>
        {
            const int XOffset = 0;
            const int YOffset = sizeof(decimal);
            const int ZOffset = 2 * sizeof(decimal);

            internal readonly TinChunk parent;
            readonly int idx;

            public int VBIndex
            {
                get { return this.idx / TinChunk.VertexSize; }
            }

            public ByteNormal(TinChunk parent, int idx)
            {
                throw new NotImplementedException("ByteNormalen können nicht mehr benutzt werden, da TIN Normalen nicht in der DB gespeichert werden");
            }

            // Override.Equals für eine gründliche Prüfung neu definieren: zwei Vertices sind gleich, wenn sie die gleichen Koordinaten besitzen.
            public override bool Equals(object obj)
            {
                if (typeof(IVertex).IsAssignableFrom(obj.GetType()))
                    return Equals((IVertex)obj);

                return false;
            }

            public override int GetHashCode()
            {
                int code;
                code = this.X.GetHashCode();
                code = 29 * code + this.Y.GetHashCode();
                code = 29 * code + this.Z.GetHashCode();
                return code;
            }

            #region IVertex Members

            public bool Equals(IVertex vertex)
            {
                if (this.X != vertex.X) return false;
                if (this.Y != vertex.Y) return false;
                if (this.Z != vertex.Z) return false;
                return true;
            }

            public override string ToString()
            {
                return "NormalSize " + this.X + " " + this.Y + " " + this.Z;
            }
            public decimal X
            {
                get
                {
                    parent.msNormals.Position = idx;
                    return parent.rdNormals.ReadDecimal();
                }
                set
                {
                    parent.msNormals.Position = idx;
                    parent.wrNormals.Write(value);
                    parent.wrNormals.Flush();
                }
            }

            public decimal Y
            {
                get
                {
                    parent.msNormals.Position = idx + YOffset;
                    return parent.rdNormals.ReadDecimal();
                }
                set
                {
                    parent.msNormals.Position = idx + YOffset;
                    parent.wrNormals.Write(value);
                }
            }

            public decimal Z
            {
                get
                {
                    parent.msNormals.Position = idx + ZOffset;
                    return parent.rdNormals.ReadDecimal();
                }
                set
                {
                    parent.msNormals.Position = idx + ZOffset;
                    parent.wrNormals.Write(value);
                }
            }

            #endregion
        }

        /// <summary>
        /// Decodes the triangle's three corner records into a TinChunkTriangle when it is created.
        /// Corner vertices are resolved lazily, possibly from neighbouring chunks, and cached.
        /// Setters update the decoded copy and write the record back into the parent's Indices.
        /// </summary>
        internal class ByteTriangle : ITriangle
        {
            internal readonly TinChunk parent;
            readonly int triIdx;
            internal readonly LorvaTo.Import.GeometryClasses.GeomTinChunk.TinChunkTriangle triangle;

            ByteVertex m_bV1;
            ByteVertex m_bV2;
            ByteVertex m_bV3;

            ByteNormal m_bN1;
            ByteNormal m_bN2;
            ByteNormal m_bN3;

            public ByteTriangle(TinChunk parent, int triIdx)
            {
                this.parent = parent;

                this.triIdx = triIdx;

                // Triangle 3 starts at byte 72. Idx1 is read from 72 (point), 76 (X offset) and 78
                // (Y offset), Idx2 from 80 and Idx3 from 88. An index past the buffer makes
                // BitConverter throw.
                int idx = triIdx * TriangleSize;

                triangle = new LorvaTo.Import.GeometryClasses.GeomTinChunk.TinChunkTriangle();

                triangle.Idx1 = new LorvaTo.Import.GeometryClasses.GeomTinChunk.TinChunkIdx();
                triangle.Idx1.PointIdx = BitConverter.ToInt32(this.parent.Indices, idx);
                triangle.Idx1.Offset_X = BitConverter.ToInt16(this.parent.Indices, (idx + sizeof (int)));
                triangle.Idx1.Offset_Y = BitConverter.ToInt16(this.parent.Indices, (idx + sizeof (int) + sizeof (Int16)));
                idx += IndexSize;

                triangle.Idx2 = new LorvaTo.Import.GeometryClasses.GeomTinChunk.TinChunkIdx();
                triangle.Idx2.PointIdx = BitConverter.ToInt32(this.parent.Indices, (idx));
                triangle.Idx2.Offset_X = BitConverter.ToInt16(this.parent.Indices, (idx + sizeof (int)));
                triangle.Idx2.Offset_Y = BitConverter.ToInt16(this.parent.Indices, (idx + sizeof(int) + sizeof(Int16)));
                idx += IndexSize;

                triangle.Idx3 = new LorvaTo.Import.GeometryClasses.GeomTinChunk.TinChunkIdx();
                triangle.Idx3.PointIdx = BitConverter.ToInt32(this.parent.Indices, idx);
                triangle.Idx3.Offset_X = BitConverter.ToInt16(this.parent.Indices, (idx + sizeof (int)));
                triangle.Idx3.Offset_Y = BitConverter.ToInt16(this.parent.Indices, (idx + sizeof(int) + sizeof(Int16)));
            }
            /// <summary>
            /// Equal when both views refer to the same parent object and their decoded triangles
            /// compare equal with ==. Any other argument falls back to object equality.
            /// </summary>
            public override bool Equals(object obj)
            {
                ByteTriangle bT = obj as ByteTriangle;

                if (bT != null)
                {
                    return bT.parent == this.parent && bT.triangle == this.triangle;
                }

                return base.Equals(obj);
            }


            /// <summary>
            /// Combines the parent's hash, which depends on its identity, with the decoded
            /// triangle's hash.
            /// </summary>
            public override int GetHashCode()
            {
                int hash = 23;
                hash = hash * 23 + this.parent.GetHashCode();
                hash = hash * 23 + this.triangle.GetHashCode();
                return hash;
            }
            #region ITriangle implementation

            /// <summary>
            /// Starts min at the largest values and max at the smallest, so the first corner sets
            /// both. The box then grows to cover all three corners, and its centre is returned.
            /// Reading the corners may resolve neighbouring chunks.
            /// </summary>
            public IVertex GetCenter()
            {
                IVertex min = GeoVector3.CreateMax();
                IVertex max = GeoVector3.CreateMin();

                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, this[0]);
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, this[1]);
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(min, max, this[2]);

                return GeometryHelper.GetCenter(min, max);
            }

            /// <summary>
            /// Returns the cached view if there is one. Otherwise it triggers resolution through
            /// v1–v3 or n1–n3.
            /// </summary>
            public ByteVertex bv1 { get { if (m_bV1 == null) return v1 as ByteVertex; else return m_bV1; } }
            public ByteVertex bv2 { get { if (m_bV2 == null) return v2 as ByteVertex; else return m_bV2; } }
            public ByteVertex bv3 { get { if (m_bV3 == null) return v3 as ByteVertex; else return m_bV3; } }

            public ByteNormal bn1 { get { if (m_bN1 == null) return n1 as ByteNormal; else return m_bN1; } }
            public ByteNormal bn2 { get { if (m_bN2 == null) return n2 as ByteNormal; else return m_bN2; } }
            public ByteNormal bn3 { get { if (m_bN3 == null) return n3 as ByteNormal; else return m_bN3; } }

            /// <summary>
            /// A zero offset means the point is in this chunk. Any other offset goes through
            /// GetNeighbor. If no neighbour is found, null is returned and nothing is cached, so
            /// the next access tries again.
            /// </summary>
            public IVertex v1
            {
                get
                {
                    if (m_bV1 == null)
                    {
                        if (triangle.Idx1.Offset_X != 0 || triangle.Idx1.Offset_Y != 0)
                        {
                            ITinChunk nB = parent.GetNeighbor(triangle.Idx1.Offset_X, triangle.Idx1.Offset_Y);

                            if (nB == null) m_bV1 = null;
                            else
                            {
                                // A neighbour is either a TinChunk or a GeomTinChunk, whose
                                // wrapped chunk supplies the buffer. Any other ITinChunk type
                                // fails this cast.
                                TinChunk tC = (nB is TinChunk) ? (TinChunk)nB : ((LorvaTo.Import.GeometryClasses.GeomTinChunk) nB).m_Wrapped;
                                m_bV1 = new ByteVertex(tC, triangle.Idx1.PointIdx);
                            }
                        }
                        else m_bV1 = new ByteVertex(parent, triangle.Idx1.PointIdx);
                    }
                    return m_bV1;
                }
                // Accepts only ByteVertex. It derives the grid offset from the two chunks with
                // GetOffset and the point number from VBIndex, then overwrites the corner's 8-byte
                // record. The cached m_bV1 is left as it was.
                set
                {
                    if (!(value is ByteVertex)) throw new NotImplementedException("TinChunk[i] { set }");
                    ByteVertex bV = value as ByteVertex;

                    Int16 tmp1, tmp2;
                    // create proper offsets
                    this.parent.GetOffset(bV.parent, out tmp1, out tmp2);
                    triangle.Idx1.Offset_X = tmp1;
                    triangle.Idx1.Offset_Y = tmp2;

                    // now proper index
                    triangle.Idx1.PointIdx = bV.VBIndex;

                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();

                    // Corner slot inside the 24-byte record: 0 for Idx1, 8 for Idx2, 16 for Idx3.
                    int offset = 0;

                    // and write it
                    parent.msIndices.Position = triIdx * TriangleSize + offset;
                    // Written in the same order the constructor reads it: Int32 point, then Int16
                    // X offset, then Int16 Y offset.
                    parent.wrIndices.Write(triangle.Idx1.PointIdx);
                    parent.wrIndices.Write(triangle.Idx1.Offset_X);
                    parent.wrIndices.Write(triangle.Idx1.Offset_Y);
                }
            }

            public IVertex v2
            {
                get
                {
                    if (m_bV2 == null)
                    {
                        // Same resolution as v1, for the second corner record.
                        if (triangle.Idx2.Offset_X != 0 || triangle.Idx2.Offset_Y != 0)
                        {
                            ITinChunk nB = parent.GetNeighbor(triangle.Idx2.Offset_X, triangle.Idx2.Offset_Y);

                            if (nB == null) m_bV2 = null;
                            else
                            {
                                TinChunk tC = (nB is TinChunk) ? (TinChunk)nB : ((LorvaTo.Import.GeometryClasses.GeomTinChunk)nB).m_Wrapped;
                                m_bV2 = new ByteVertex(tC, triangle.Idx2.PointIdx);
                            }
                        }
                        else m_bV2 = new ByteVertex(parent, triangle.Idx2.PointIdx);
                    }
                    return m_bV2;
                }
                set
                {
                    if (!(value is ByteVertex)) throw new NotImplementedException("ByteTriangle.v2 { set }");
                    ByteVertex bV = value as ByteVertex;

                    Int16 tmp1, tmp2;
                    // create proper offsets
                    this.parent.GetOffset(bV.parent, out tmp1, out tmp2);
                    triangle.Idx2.Offset_X = tmp1;
                    triangle.Idx2.Offset_Y = tmp2;

                    // now proper index
                    triangle.Idx2.PointIdx = bV.VBIndex;

                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();

                    // Second slot: for triangle 3 the record is written at 72 + 8 = 80.
                    int offset = IndexSize;

                    // and write it
                    parent.msIndices.Position = triIdx * TriangleSize + offset;
                    parent.wrIndices.Write(triangle.Idx2.PointIdx);
                    parent.wrIndices.Write(triangle.Idx2.Offset_X);
                    parent.wrIndices.Write(triangle.Idx2.Offset_Y);

                }
            }

            public IVertex v3
            {
                get
                {
                    if (m_bV3 == null)
                    {
                        // Same resolution as v1, for the third corner record.
                        if (triangle.Idx3.Offset_X != 0 || triangle.Idx3.Offset_Y != 0)
                        {
                            ITinChunk nB = parent.GetNeighbor(triangle.Idx3.Offset_X, triangle.Idx3.Offset_Y);

                            if (nB == null) m_bV3 = null;
                            else
                            {
                                TinChunk tC = (nB is TinChunk) ? (TinChunk)nB : ((LorvaTo.Import.GeometryClasses.GeomTinChunk)nB).m_Wrapped;
                                m_bV3 = new ByteVertex(tC, triangle.Idx3.PointIdx);
                            }
                        }
                        else m_bV3 = new ByteVertex(parent, triangle.Idx3.PointIdx);
                    }
                    return m_bV3;
                }
                set
                {
                    if (!(value is ByteVertex)) throw new NotImplementedException("ByteTriangle.v3 { set }");
                    ByteVertex bV = value as ByteVertex;

                    Int16 tmp1, tmp2;
                    // create proper offsets
                    this.parent.GetOffset(bV.parent, out tmp1, out tmp2);
                    triangle.Idx3.Offset_X = tmp1;
                    triangle.Idx3.Offset_Y = tmp2;

                    // now proper index
                    triangle.Idx3.PointIdx = bV.VBIndex;

                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();

                    // Third slot: for triangle 3 the record is written at 72 + 16 = 88.
                    int offset = 2 * IndexSize;

                    // and write it
                    parent.msIndices.Position = triIdx * TriangleSize + offset;
                    parent.wrIndices.Write(triangle.Idx3.PointIdx);
                    parent.wrIndices.Write(triangle.Idx3.Offset_X);
                    parent.wrIndices.Write(triangle.Idx3.Offset_Y);

                }
            }

            /// <summary>
            /// Negative values throw. 0 and 1 select v1 and v2, and every other accepted value
            /// selects v3.
            /// </summary>
            public IVertex this[int i]
            {
                get
                {
                    if (i < 0 || i > 3) throw new IndexOutOfRangeException();
                    switch (i)
                    {
                        case 0: return this.v1;
                        case 1: return this.v2;
                        default:
                            return this.v3;
                    }
                }
            }

            /// <summary>
            /// Always false; triangles from this class report no normals.
            /// </summary>
            public bool HasNormals()
            {
                return false;
            }

            /// <summary>
            /// Same neighbour resolution as v1, but it builds a ByteNormal, whose constructor
            /// throws. Only a missing neighbour returns without throwing, in which case it returns
            /// null.
            /// </summary>
            public IVertex n1
            {
                get
                {
                    if (m_bN1 == null)
                    {
                        if (triangle.Idx1.Offset_X != 0 || triangle.Idx1.Offset_Y != 0)
                        {
                            ITinChunk nB = parent.GetNeighbor(triangle.Idx1.Offset_X, triangle.Idx1.Offset_Y);

                            if (nB == null) m_bN1 = null;
                            else
                            {
                                TinChunk tC = (nB is TinChunk) ? (TinChunk)nB : ((LorvaTo.Import.GeometryClasses.GeomTinChunk)nB).m_Wrapped;
                                m_bN1 = new ByteNormal(tC, triangle.Idx1.PointIdx);
                            }
                        }
                        else
                            m_bN1 = new ByteNormal(parent, triangle.Idx1.PointIdx);
                    }
                    return m_bN1;
                }
                // Writes the corner record into the normal stream at the same position the vertex
                // setters use in the index stream.
                set
                {
                    if (!(value is ByteNormal)) throw new NotImplementedException("ByteTriangle.n1 { set }");
                    ByteNormal bV = value as ByteNormal;

                    Int16 tmp1, tmp2;
                    // create proper offsets
                    this.parent.GetOffset(bV.parent, out tmp1, out tmp2);
                    triangle.Idx1.Offset_X = tmp1;
                    triangle.Idx1.Offset_Y = tmp2;

                    // now proper index
                    triangle.Idx1.PointIdx = bV.VBIndex;

                    System.Diagnostics.Debugger.Break();

                    int offset = 0;

                    // and write it
                    parent.msNormals.Position = triIdx * TriangleSize + offset;
                    parent.wrNormals.Write(triangle.Idx1.PointIdx);
                    parent.wrNormals.Write(triangle.Idx1.Offset_X);
                    parent.wrNormals.Write(triangle.Idx1.Offset_Y);
                }
            }

            public IVertex n2
            {
                get
                {
                    if (m_bN2 == null)
                    {
                        if (triangle.Idx2.Offset_X != 0 || triangle.Idx2.Offset_Y != 0)
                        {
                            ITinChunk nB = parent.GetNeighbor(triangle.Idx2.Offset_X, triangle.Idx2.Offset_Y);

                            if (nB == null) m_bN2 = null;
                            else
                            {
                                TinChunk tC = (nB is TinChunk) ? (TinChunk)nB : ((LorvaTo.Import.GeometryClasses.GeomTinChunk)nB).m_Wrapped;
                                m_bN2 = new ByteNormal(tC, triangle.Idx2.PointIdx);
                            }
                        }
                        else m_bN2 = new ByteNormal(parent, triangle.Idx2.PointIdx);
                    }
                    return m_bN2;
                }
                set
                {
                    if (!(value is ByteNormal)) throw new NotImplementedException("ByteTriangle.n2 { set }");
                    ByteNormal bV = value as ByteNormal;

                    Int16 tmp1, tmp2;
                    // create proper offsets
                    this.parent.GetOffset(bV.parent, out tmp1, out tmp2);
                    triangle.Idx2.Offset_X = tmp1;
                    triangle.Idx2.Offset_Y = tmp2;

                    // now proper index
                    triangle.Idx2.PointIdx = bV.VBIndex;

                    System.Diagnostics.Debugger.Break();

                    int offset = IndexSize;

                    // and write it
                    parent.msNormals.Position = triIdx * TriangleSize + offset;
                    parent.wrNormals.Write(triangle.Idx2.PointIdx);
                    parent.wrNormals.Write(triangle.Idx2.Offset_X);
                    parent.wrNormals.Write(triangle.Idx2.Offset_Y);

                }
            }

            public IVertex n3
            {
                get
                {
                    if (m_bN3 == null)
                    {
                        if (triangle.Idx3.Offset_X != 0 || triangle.Idx3.Offset_Y != 0)
                        {
                            ITinChunk nB = parent.GetNeighbor(triangle.Idx3.Offset_X, triangle.Idx3.Offset_Y);

                            if (nB == null) m_bN3 = null;
                            else
                            {
                                TinChunk tC = (nB is TinChunk) ? (TinChunk)nB : ((LorvaTo.Import.GeometryClasses.GeomTinChunk)nB).m_Wrapped;
                                m_bN3 = new ByteNormal(tC, triangle.Idx3.PointIdx);
                            }
                        }
                        else m_bN3 = new ByteNormal(parent, triangle.Idx3.PointIdx);
                    }
                    return m_bN3;
                }
                set
                {
                    if (!(value is ByteNormal)) throw new NotImplementedException("ByteTriangle.n3 { set }");
                    ByteNormal bV = value as ByteNormal;

                    Int16 tmp1, tmp2;
                    // create proper offsets
                    this.parent.GetOffset(bV.parent, out tmp1, out tmp2);
                    triangle.Idx3.Offset_X = tmp1;
                    triangle.Idx3.Offset_Y = tmp2;

                    // now proper index
                    triangle.Idx3.PointIdx = bV.VBIndex;

                    System.Diagnostics.Debugger.Break();

                    int offset = 2 * IndexSize;

                    // and write it
                    parent.msNormals.Position = triIdx * TriangleSize + offset;
                    parent.wrNormals.Write(triangle.Idx3.PointIdx);
                    parent.wrNormals.Write(triangle.Idx3.Offset_X);
                    parent.wrNormals.Write(triangle.Idx3.Offset_Y);

                }
            }

            #endregion

        }
        #region subclass TriangleEnumerable
        /// <summary>
        /// Enumerable subclass for iterating over ByteTriangles. dann so [i] [i+1] [&+2]
        /// </summary>
        private class TriangleEnumerable : IIndexAndEnumerableable<ITriangle>
        {
            /// <summary>
            /// Each enumerable is bound to one chunk for its whole life.
            /// </summary>
            private readonly TinChunk parent;

            public TriangleEnumerable(TinChunk parent)
            {
                this.parent = parent;
            }

            #region IEnumerable<ITriangle>

            /// <summary>
            /// Each call creates a new enumerator, so nested or repeated enumerations keep
            /// independent positions.
            /// </summary>
            public IEnumerator<ITriangle> GetEnumerator()
            {

                return new TriangleEnumerator(parent);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            #endregion

            #region IndexAndEnumerableable implementation

            public ITriangle this[int i]
            {
                get
                {
                    // Checked against iTriangleCount, which falls back to the buffer length.
                    if (i < 0 || i >= parent.iTriangleCount) throw new IndexOutOfRangeException();
                    return new ByteTriangle(parent, i);
                }
                // Triangles cannot be replaced through the indexer; write individual corners
                // through v1–v3 instead.
                set { throw new NotImplementedException("TriangleEnumerable[i] { set }"); }
            }

            #endregion


            #region subclass TriangleEnumerator
            /// <summary>
            /// The position starts before the first item at -1. The count is read again on each
            /// MoveNext, so a buffer reassigned during enumeration changes the limit.
            /// </summary>
            private class TriangleEnumerator : IEnumerator<ITriangle>
            {
                private readonly TinChunk parent;
                private int index = -1;

                public TriangleEnumerator(TinChunk parent)
                {
                    this.parent = parent;
                }

                #region IEnumerator<ITriangle>

                public void Dispose()
                {

                }

                /// <summary>
                /// When the end is passed the position goes back to -1. Current then throws, and
                /// another MoveNext starts again from triangle 0.
                /// </summary>
                public bool MoveNext()
                {
                    index++;

                    if (index < this.parent.iTriangleCount)
                    {
                        return true;
                    }
                    this.index = -1;
                    return false;
                }

                public void Reset()
                {
                    index = -1;
                }

                /// <summary>
                /// Builds a new ByteTriangle on every access, so the corner records are decoded
                /// again each time.
                /// </summary>
                public ITriangle Current
                {
                    get
                    {
                        if (index <= -1) throw new InvalidOperationException();
                        return new ByteTriangle(parent, index);
                    }
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return this.Current; }
                }
                #endregion

            }
            #endregion
        }

        /// <summary>
        /// Enumerable subclass for iterating over vertices, i.e. exactly a Vertex Buffer dann so [i] [i+1] [&+2]
        /// </summary>
        private class VertexEnumerable : IIndexAndEnumerableable<IVertex>
        {
            /// <summary>
            /// Each enumerable is bound to one chunk for its whole life.
            /// </summary>
            private readonly TinChunk parent;

            public VertexEnumerable(TinChunk parent)
            {
                this.parent = parent;
            }

            #region IEnumerable<IVertex>

            /// <summary>
            /// A new enumerator per call, as with triangles.
            /// </summary>
            public IEnumerator<IVertex> GetEnumerator()
            {
                return new VertexEnumerator(parent);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            #endregion

            #region IndexAndEnumerableable<IVertex> implementation

            public IVertex this[int i]
            {
                get
                {
                    // Checked against iVertexCount, which falls back to the buffer length.
                    if (i < 0 || i >= parent.iVertexCount) throw new IndexOutOfRangeException();
                    return new ByteVertex(parent, i);
                }
                // Vertex views cannot be replaced through the indexer; write coordinates through
                // the view instead.
                set { throw new NotImplementedException("VertexEnumerable[i] { set }"); }
            }

            #endregion

            #region subclass VertexEnumerator
            /// <summary>
            /// Same position handling as TriangleEnumerator, starting at -1 and resetting to -1
            /// when the end is passed.
            /// </summary>
            private class VertexEnumerator : IEnumerator<IVertex>
            {
                private readonly TinChunk parent;
                private int index = -1;

                public VertexEnumerator(TinChunk parent)
                {
                    this.parent = parent;
                }

                #region IEnumerator<IVertex>

                public void Dispose()
                {

                }

                public bool MoveNext()
                {
                    index++;

                    // The limit is iVertexCount, so vertices are listed even when only the buffer
                    // length is known.
                    if (index < this.parent.iVertexCount)
                    {
                        return true;
                    }
                    this.index = -1;
                    return false;
                }

                public void Reset()
                {
                    index = -1;
                }

                /// <summary>
                /// Each access returns a new view over the same record; views compare equal by
                /// coordinates.
                /// </summary>
                public IVertex Current
                {
                    get
                    {
                        if (index <= -1) throw new InvalidOperationException();
                        return new ByteVertex(parent, index);
                    }
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return this.Current; }
                }
                #endregion
            }

            #endregion
        }

        /// <summary>
        /// Enumerable subclass for iterating over normals, i.e. exactly a Normal Buffer dann so [i] [i+1] [&+2]
        /// </summary>
        private class NormalEnumerable : IIndexAndEnumerableable<IVertex>
        {
            /// <summary>
            /// Uses vertex numbering for normals, one per vertex.
            /// </summary>
            private readonly TinChunk parent;

            public NormalEnumerable(TinChunk parent)
            {
                this.parent = parent;
            }

            #region IEnumerable<IVertex>

            /// <summary>
            /// A new enumerator per call.
            /// </summary>
            public IEnumerator<IVertex> GetEnumerator()
            {
                return new NormalEnumerator(parent);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return this.GetEnumerator();
            }

            #endregion

            #region IndexAndEnumerableable<IVertex> implementation

            /// <summary>
            /// Bounded by iVertexCount because normals are indexed like vertices. Any index that
            /// passes the check reaches the ByteNormal constructor, which throws.
            /// </summary>
            public IVertex this[int i]
            {
                get
                {
                    if (i < 0 || i >= parent.iVertexCount) throw new IndexOutOfRangeException();
                    return new ByteNormal(parent, i);
                }
                set { throw new NotImplementedException("NormalEnumerable[i] { set }"); }
            }

            #endregion

            #region subclass NormalEnumerator
            /// <summary>
            /// Same position handling as the other enumerators.
            /// </summary>
            private class NormalEnumerator : IEnumerator<IVertex>
            {
                private readonly TinChunk parent;
                private int index = -1;

                public NormalEnumerator(TinChunk parent)
                {
                    this.parent = parent;
                }

                #region IEnumerator<IVertex>

                public void Dispose()
                {

                }

                /// <summary>
                /// Bounded by the stored VertexCount rather than iVertexCount, so a stored count of
                /// zero yields an empty enumeration even when the vertex buffer is full.
                /// </summary>
                public bool MoveNext()
                {
                    index++;

                    if (index < this.parent.VertexCount)
                    {
                        return true;
                    }
                    this.index = -1;
                    return false;
                }

                public void Reset()
                {
                    index = -1;
                }

                /// <summary>
                /// Constructs a ByteNormal, so reading Current throws NotImplementedException.
                /// </summary>
                public IVertex Current
                {
                    get
                    {
                        if (index <= -1) throw new InvalidOperationException();
                        return new ByteNormal(parent, index);
                    }
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return this.Current; }
                }
                #endregion
            }

            #endregion
        }
        #endregion
    }
}
