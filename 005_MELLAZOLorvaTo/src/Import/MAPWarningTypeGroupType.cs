/*
 * Three buckets for warnings, the same split the import log counts as geometry, texture and other.
 */
#pragma warning disable 1591

namespace MELLAZO.LorvaTo.Import
{
    public enum MAPWarningTypeGroupType
    {
        Geometry,
        Texture,
        Other
    }
}

#pragma warning restore 1591
