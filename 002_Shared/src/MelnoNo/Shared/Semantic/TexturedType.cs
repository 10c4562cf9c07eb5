/*
 * Says whether a surface is covered by texture or material; TEXTURE is default.
 */
namespace MelnoNo.Shared.Semantic
{
    public enum TexturedType
    {
        TEXTURE,
        MATERIAL
    }
}
