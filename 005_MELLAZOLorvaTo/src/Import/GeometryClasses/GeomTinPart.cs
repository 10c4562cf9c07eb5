/*
 * Collects triangles and, for database insertion, regroups them into chunks keyed by 10-unit cells
 * of the X/Y plane. Triangles arrive through the IList members. PrepareForDBInsert then lets each
 * triangle check itself against the preparatory and drops those that fail. Each survivor goes to
 * the chunk of its centre, and each vertex is stored in the chunk of its own cell, recorded with a
 * cell offset. Finally every chunk builds its byte array and bounding box, the triangle list is
 * discarded, and only TinChunks remains.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public class GeomTinPart : IList<ITriangle>
    {
        #region m_member
        /// <summary>
        /// Set to null by PrepareForDBInsert; from then on every IList member except Clear throws
        /// NullReferenceException.
        /// </summary>
        private List<ITriangle> m_Triangles;
        #endregion

        #region properties
        /// <summary>
        /// Null until PrepareForDBInsert runs, and it stays null if no triangle survived; keys have
        /// the form id_cellX_cellY.
        /// </summary>
        public Dictionary<string,ITinChunk> TinChunks { get; private set; }
        #endregion


        #region Konstruktion

        public GeomTinPart()
        {
            m_Triangles = new List<ITriangle>();
        }
        #endregion

        public void AddRange(IEnumerable<ITriangle> list)
        {
            m_Triangles.AddRange(list);
        }

        /// <summary>
        /// Call once, after all triangles have been added, because this consumes the triangle list.
        /// </summary>
        public void PrepareForDBInsert(ITinPartPreparatory preparatory)
        {
            Dictionary<string, ITinChunk> dic = GenerateChunks(preparatory);
            //Die Chunk-Bytearrays bauen 
            if (dic != null)
            {
                // Every value that GenerateChunks puts into the dictionary is a GeomTinChunk, so
                // this cast holds.
                foreach (GeomTinChunk c in dic.Values)
                {
                    c.PrepareByteArray();
                    c.FillBoundingBox();
                }
            }
            TinChunks = dic;
            m_Triangles = null;
        }

        private Dictionary<string, ITinChunk> GenerateChunks(ITinPartPreparatory preparatory)
        {
            Dictionary<string, ITinChunk> dic = null;
            List<Triangle> restTriangles = null;
            #region check Dreiecke
            int count = 0;
            // Each element must be a Triangle, or the foreach cast throws InvalidCastException.
            foreach (Triangle t in this)
            {
                bool ok = t.PrepareForDBInsert(preparatory);
                if (!ok)
                {
                    if (restTriangles == null) restTriangles = new List<Triangle>(); //Dreiecke die nicht in die DB eingefügt werden können
                    restTriangles.Add(t);
                }
                count++;
            }

            // Failing triangles are removed only after the loop, because changing the list during
            // enumeration would throw InvalidOperationException.
            if (restTriangles != null)
            {
                // If every triangle failed, null is returned before anything is removed.
                if (restTriangles.Count == Count)
                {
                    return null; //Es ist kein gültiges Dreieck mehr enthalten, das in die DB passt
                }

                //entferne alle, die nicht eingefügt werden können
                foreach (Triangle t in restTriangles)
                {
                    Remove(t);
                }
            }

            // This also covers an empty part: with no triangles, restTriangles stays null, nothing
            // is removed, and null is returned here.
            if (Count == 0) { return null; }
            #endregion
            dic = new Dictionary<string, ITinChunk>();
            #region Dreiecke mit Punkten in die Chunks einordnen
            foreach (Triangle t in this)
            {
                preparatory.InformPoint(t.p1);
                preparatory.InformPoint(t.p2);
                preparatory.InformPoint(t.p3);
                preparatory.InformTriangle(t);
                IVertex center = t.GetCenter();

                string chunkpkid;
                int idx_X;
                int idx_Y;

                // The triangle belongs to the chunk of its centre, so a triangle crossing a cell
                // border is owned by one chunk while its vertices may sit in neighbouring chunks.
                GetChunkPkid(preparatory.TinPart, center, out chunkpkid, out idx_X, out idx_Y);

                //Hole TinChunk
                GeomTinChunk chunk;
                ITinChunk pChunk;
                if (!dic.TryGetValue(chunkpkid, out pChunk))
                {
                    // A chunk met for the first time is built around whatever GetExistingChunk
                    // returns for that cell and cached in dic, so later triangles in the same cell
                    // reuse it.
                    TinChunk pT = preparatory.GetExistingChunk(preparatory.TerrainSet, idx_X, idx_Y);
                    chunk = new GeomTinChunk(pT, dic, preparatory.TerrainSet, idx_X, idx_Y);
                    dic.Add(chunkpkid, chunk);
                }
                else
                {
                    chunk = (GeomTinChunk)pChunk;
                }

                #region BoundingBoxUpdaten
                // Fresh extremes for each triangle, grown by its three vertices, give this
                // triangle's own box. That box is then merged into the owning chunk and into each
                // vertex's chunk.
                IVertex chunkMax = MelnoNo.Shared.GeoVector3.CreateMax();
                IVertex chunkMin = MelnoNo.Shared.GeoVector3.CreateMin();
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(chunkMax, chunkMin, t.v1);
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(chunkMax, chunkMin, t.v2);
                MelnoNo.Shared.Tools.UpdateBoundinBoxSize(chunkMax, chunkMin, t.v3);
                #endregion

                #region Dreieck hinzufügen
                GeomTinChunk.TinChunkTriangle tri = new GeomTinChunk.TinChunkTriangle();
                GeomTinChunk ch1;
                GeomTinChunk ch2;
                GeomTinChunk ch3;
                // Each vertex index records the point's position in its own chunk and that chunk's
                // cell relative to the owning chunk's cell.
                tri.Idx1 = AddAndGetTinChunkIdx(preparatory, dic, t.v1, preparatory.TerrainSet, idx_X, idx_Y, out ch1);
                tri.Idx2 = AddAndGetTinChunkIdx(preparatory, dic, t.v2, preparatory.TerrainSet, idx_X, idx_Y, out ch2);
                tri.Idx3 = AddAndGetTinChunkIdx(preparatory, dic, t.v3, preparatory.TerrainSet, idx_X, idx_Y, out ch3);


                chunk.AddTriangle(tri);
                chunk.UpdateBoundingBox(chunkMax, chunkMin);
                ch1.UpdateBoundingBox(chunkMax, chunkMin);
                ch2.UpdateBoundingBox(chunkMax, chunkMin);
                ch3.UpdateBoundingBox(chunkMax, chunkMin);
                #endregion



            }
            #endregion
            return dic;
        }

        /// <summary>
        /// Finds or creates the chunk for the vertex's own cell, adds the point there, and returns
        /// its index together with its offset from the triangle's cell, counted in whole cells.
        /// </summary>
        private static GeomTinChunk.TinChunkIdx AddAndGetTinChunkIdx(ITinPartPreparatory preparatory, Dictionary<string, ITinChunk> dic, IVertex p, TerrainSetCommon set, int triX, int triY, out GeomTinChunk pChunk)
        {
            int chunk_X;
            int chunk_Y;
            GetChunkPkid(p, out chunk_X, out chunk_Y);

            short offsetX = 0;
            short offsetY = 0;
            try
            {
                // Example: a triangle cell X of 120 and a vertex cell X of 130 give offset 1, and
                // a vertex cell of 110 gives -1. The checked cast throws OverflowException when
                // the offset leaves the short range; the exception is rethrown after breaking into
                // an attached debugger.
                offsetX = checked((short)((chunk_X - triX) / 10));
                offsetY = checked((short)((chunk_Y - triY) / 10));
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }

            string chunkpkid = set.pkId + "_" + chunk_X + "_" + chunk_Y;
            ITinChunk pPreChunk;
            #region Hole Chunk
            if (!dic.TryGetValue(chunkpkid, out pPreChunk))
            {
                TinChunk pT = preparatory.GetExistingChunk(set, chunk_X, chunk_Y);
                pChunk = new GeomTinChunk(pT, dic, set, chunk_X, chunk_Y);
                dic.Add(chunkpkid, pChunk);
            }
            else
            {
                pChunk = (GeomTinChunk)pPreChunk;
            }
            #endregion
            #region update Point
            GeomTinChunk.TinChunkIdx idx = new GeomTinChunk.TinChunkIdx();
            idx.Offset_X = offsetX;
            idx.Offset_Y = offsetY;
            // The preparatory's imported-point count grows only when TryAddPoint reports the point
            // as new to this chunk.
            bool isNew = pChunk.TryAddPoint(p, out idx.PointIdx);
            if (isNew) preparatory.InformImportedTINPoint(1); 
            #endregion

            return idx;
        }

        private static void GetChunkPkid(long setId, IVertex v, out string chunkpkid, out int idx_X, out int idx_Y)
        {
            idx_X = GetChunkIdx(v.X);
            idx_Y = GetChunkIdx(v.Y);
            chunkpkid = setId + "_" + idx_X + "_" + idx_Y;
        }

        private static void GetChunkPkid(IVertex v, out int idx_X, out int idx_Y)
        {
            idx_X = GetChunkIdx(v.X);
            idx_Y = GetChunkIdx(v.Y);
        }

        /// <summary>
        /// Truncates toward zero twice. For example, 123.7 becomes 123, then 12, then 120, and -15
        /// becomes -15, then -1, then -10. Any value from -9.99 to 9.99 gives 0, so cell 0 spans 20
        /// units. Values beyond the int range throw OverflowException on the cast.
        /// </summary>
        private static int GetChunkIdx(decimal d)
        {
            return 10 * (((int)d) / 10);
        }

        #region Interface IList
        public IEnumerator<ITriangle> GetEnumerator()
        {
            return m_Triangles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(ITriangle item)
        {
            m_Triangles.Add(item);
        }

        /// <summary>
        /// Guards against null so that Clear still works after PrepareForDBInsert has discarded the
        /// list.
        /// </summary>
        public void Clear()
        {
            if (m_Triangles != null)
            {
                m_Triangles.Clear();
            }
        }

        public bool Contains(ITriangle item)
        {
            return m_Triangles.Contains(item);
        }

        public void CopyTo(ITriangle[] array, int arrayIndex)
        {
            m_Triangles.CopyTo(array, arrayIndex);
        }

        public bool Remove(ITriangle item)
        {
            return m_Triangles.Remove(item);
        }

        public int Count
        {
            get { return m_Triangles.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public int IndexOf(ITriangle item)
        {
            return m_Triangles.IndexOf(item);
        }

        public void Insert(int index, ITriangle item)
        {
            m_Triangles.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            m_Triangles.RemoveAt(index);
        }

        public ITriangle this[int index]
        {
            get
            {
                return m_Triangles[index];
            }
            set
            {
                m_Triangles[index] = value;
            }
        }
        #endregion
    }
}
