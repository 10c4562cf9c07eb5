/*
 * Declares a disposable geometry source for conversion. It is set up with a model owner base
 * string, can take a semantic receiver, and reports the model bounding box. It returns buildings,
 * terrain triangles and terrain texture pairs for a region. Every region query comes in two
 * overloads, one for an IGeoBox and one for an arbitrary IGeometry. Results are handed back
 * through out lists, not return values.
 */
namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    using MelnoNo.Shared.Common_Classes;
    using MelnoNo.Shared.Common_Interfaces;
    using GeoAPI.Geometries;
    using MELLAZO.LorvaTo.Domain.Data;
    using System;
    using System.Collections.Generic;

    public interface ICCFGeometryProvider : IDisposable
    {
        void InitGeometryProvider(string modelOwnerBase);

        void SetSemanticReceiver(ISemanticReceiver receiver);

        IGeoBox GetModelBoundingBox();

        void GetGeometryBuildings(IGeoBox boundingBox, BuildingIntersectionMode mode, out IList<Building> geometryIntersect);

        void GetGeometryTerrain(IGeoBox boundingBox, out IList<ITriangle> tinCrosses);

        void GetGeometryTerrainTextures(IGeoBox boundingBox, out IList<Pair<string>> textures);

        /// <summary>
        /// Same building query as the box overload, but the region is any IGeometry, for example a
        /// polygon.
        /// </summary>
        void GetGeometryBuildings(IGeometry poly, BuildingIntersectionMode mode, out IList<Building> geometryIntersect);

        void GetGeometryTerrain(IGeometry poly, out IList<ITriangle> tinCrosses);

        void GetGeometryTerrainTextures(IGeometry poly, out IList<Pair<string>> textures);

        void GetOverlays(out List<object> todo_instancesWithProperties, out List<object> todo_overlays);
    }
}
