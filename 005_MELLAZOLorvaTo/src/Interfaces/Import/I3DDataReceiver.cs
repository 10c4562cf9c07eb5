/*
 * Declares the disposable callback target that an import parser feeds. It also serves as an
 * implicit geometry pool and prototype getter, and exposes a metadata receiver and a working
 * directory path. It receives model start and end, cancel requests, errors and warnings, and a geo
 * reference. It also receives terrain texture resolution changes, geometry groups, implicit
 * geometry keyed by prototype, TIN parts, group semantics, surface textures and materials, and
 * terrain textures with world files.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    using MELLAZO.LorvaTo.Import;

    /// <summary>
    /// IImplicitGeometryPool already extends IImplicitPrototypGetter, so listing the getter again
    /// adds no members.
    /// </summary>
    public interface I3DDataReceiver : System.IDisposable, IImplicitGeometryPool, IImplicitPrototypGetter
    {
        // convenience

        IMetaDataReceiver MetaDataReceiver { get; }

        // model common

        void OnStartNewModel(string workingDirectoryPath, MelnoNo.Shared.CoordinateSystemAxis eastingCoordinate, MelnoNo.Shared.CullMode cullMode);

        /// <summary>
        /// Overload of the model start that takes only the working directory, without the easting
        /// axis and cull mode.
        /// </summary>
        void OnStartNewModel(string workingDirectoryPath);

        void OnEndModel();

        void OnCancelRequest();

        string WorkingDirectoryPath { get; set; }

        // problem handling

        void OnErrorOccured(string errorDescription, System.Exception e);

        void OnWarningOccured(MelnoNo.Shared.Warning warning);

        /// <summary>
        /// Warnings arrive either as a Warning object or as a problem type and subtype with one or
        /// several key-value detail pairs.
        /// </summary>
        void OnWarningOccured(MELLAZO.LorvaTo.Import.ProblemType type, MAPWarningType subtype, System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> details);

        void OnWarningOccured(MELLAZO.LorvaTo.Import.ProblemType type, MAPWarningType subtype, System.Collections.Generic.KeyValuePair<string, string> detail);

        // general model data

        /// <param name="geoReference">whole model related geometry refering to an earth related coordinate system</param>
        void OnAddGeoReference(GeoReference geoReference);

        // terrain related

        void OnAddChangeTerrainTextureResolution(float newResolution);

        // geometry related

        void OnNewGroup(System.Collections.Generic.List<MELLAZO.LorvaTo.Import.GeometryClasses.GeomGroup> groups);

        // On new group geometry
        // Dictionary has IPrototype as a Key and all GeomRelatedInstaces (LOD Hierarchy)
        // represent the new group - with each group multiple prototyped instances
        // will be added
        void OnNewImplicitGeometry(System.Collections.Generic.Dictionary<MELLAZO.LorvaTo.Domain.Data.IPrototype, System.Collections.Generic.List<MELLAZO.LorvaTo.Import.GeometryClasses.GeomImplicitInstance>> dicImplicites);

        void OnAddTIN(MELLAZO.LorvaTo.Import.GeometryClasses.GeomTinPart tin);

        void OnNewGroupSemantic(string groupID, MelnoNo.Shared.Common_Interfaces.ISemantic semantic);

        void OnUpdateTexture(string surfaceID, string strTexturePath, System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<MelnoNo.Shared.Common_Interfaces.IVertexTextureCoordinate>> textureCoords);

        void OnUpdateMaterial(string surfaceID, MELLAZO.LorvaTo.Domain.Data.Material material);

        void OnTerrainTexture(string strTexturePath, WorldFile worldFile, bool preferDiscWorldFile);

        void OnTerrainTexture(string strTexturePath, WorldFile worldFile);

        /// <summary>
        /// Batch form of OnTerrainTexture: each Triple carries the texture path, its world file and
        /// the prefer-disc flag.
        /// </summary>
        void OnTerrainTextures(System.Collections.Generic.List<MelnoNo.Shared.Common_Classes.Triple<string, MELLAZO.LorvaTo.Import.WorldFile, bool>> Texture_WorldFile_PreferDisc);
    }
}
