/*
 * Context for importing terrain parts. It is told each point, each triangle and imported point
 * counts, and finds existing chunks by set and grid index.
 */
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Import.GeometryClasses
{
    public interface ITinPartPreparatory : ITrianglePreparatory
    {
        void InformPoint(GeomTinPoint p);
        void InformTriangle(Triangle t);
        void InformImportedTINPoint(int count);

        TinChunk GetExistingChunk(TerrainSetCommon set, int idxX, int idxY);
    
        TerrainSetCommon TerrainSet { get; }
        IGeoBox TerrainImportRegion { get; }
    }
}
