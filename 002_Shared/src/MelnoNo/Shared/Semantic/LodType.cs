/*
 * Levels of detail one to four; Unknown is zero and the default.
 */
namespace MelnoNo.Shared.Semantic
{
    public enum LodType
    {
        Unknown,
        Lod1,
        Lod2,
        Lod3,
        Lod4,
    }
}
