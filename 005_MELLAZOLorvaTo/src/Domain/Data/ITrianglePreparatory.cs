using MELLAZO.LorvaTo.Import;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Data needed to normalize the triangles of a TIN part.
    /// </summary>
    public interface ITrianglePreparatory
    {
        // basic ITin Chunk information //
        long TinPart { get; }

        // to normalize tins //
        MelnoNo.Shared.CullMode CullMode { get; }
        MelnoNo.Shared.CoordinateSystemAxis Easting { get; }
        GeoReference GeoReference { get; }
    }
}
