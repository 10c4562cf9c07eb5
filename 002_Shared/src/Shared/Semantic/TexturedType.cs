/*
 * Whether a surface uses a texture or a material; the zero default is TEXTURE.
 */
namespace Shared.Semantic
{
    public enum TexturedType
    {
        TEXTURE = 0,
        MATERIAL = 1
    }
}
