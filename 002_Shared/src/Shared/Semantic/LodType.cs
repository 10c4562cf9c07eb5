/*
 * Level of detail; each member's value equals its LOD number, and Unknown is 0.
 */
namespace Shared.Semantic
{
    public enum LodType
    {
        Unknown = 0,
        Lod1 = 1,
        Lod2 = 2,
        Lod3 = 3,
        Lod4 = 4
    }
}
