/*
 * Texture kinds specific, typical or unknown; SPECIFIC is zero and the default.
 */
namespace MelnoNo.Shared.Semantic
{
    public enum TextureType
    {
        SPECIFIC,
        TYPICAL,
        UNKNOWN
    }
}
