#pragma warning disable 1591

namespace MELLAZO.LorvaTo.Import
{
    /// <summary>
    /// Zero means no error. Values are implicit, so inserting a member shifts every one after it.
    /// </summary>
    public enum ProblemType
    {
        //no error
        Unknown = 0,

        //degradations
        BuildingDropped,
        /// <summary>
        /// A building was updated... only exporter / converter will produce such warnings
        /// </summary>
        BuildingUpdated,
        TinPartDropped,

        //geometric problems
        SurfaceDropped,
        SurfaceError,
        GeometryCrap,

        //others
        TextureCrap,
        MissingTexture,
        DoubleTexture,
        TextureError,
        TerrainTextureError,
        MaterialError,
        MelnoNo,
        _3DS,
        Semantic,
        NotImplemented,
        DoubleBuildingID,
        General,
        DBError,
        Exception,
        MellaZoException,
        DataError,
        FatalError,
        PROBLEM_GENERAL_INFORMATION,
        PROBLEM_GENERAL_WARNING,
    }
}
#pragma warning restore 1591
