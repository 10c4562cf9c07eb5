/*
 * Texture kinds; UNKNOWN is 2, so the zero default is SPECIFIC.
 */
namespace Shared.Semantic
{
    public enum TextureType
    {
        SPECIFIC = 0,
        TYPICAL = 1,
        UNKNOWN = 2
    }
}
