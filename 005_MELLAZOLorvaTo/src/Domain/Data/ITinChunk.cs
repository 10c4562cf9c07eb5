/*
 * A grid cell of a triangulated terrain, placed by X and Y index in a terrain set. It exposes
 * triangles and vertices as indexable sequences and as raw bytes with counts, plus a bounding box,
 * write-only neighbors, and GetOffset toward another chunk.
 */
using System.Collections.Generic;
using GeoAPI.Geometries;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Domain.Data
{
    public interface ITinChunk
    {
        IIndexAndEnumerableable<ITriangle> ITriangles { get; }

        TerrainSetCommon Set { get; set; }

        int IndexX { get; set; }
        int IndexY { get; set; }

        byte[] Vertices { get; set; }
        byte[] Indices { get; set; }

        IGeometry BoundingBox { get; set; }
        string ID { get; }

        IIndexAndEnumerableable<IVertex> IVertices { get; }

        Dictionary<string, ITinChunk> Neighbors { set; }

        int iTriangleCount { get; }
        int iVertexCount { get; }

        void GetOffset(ITinChunk chu, out short offsetX, out short offsetY);
    }
}
