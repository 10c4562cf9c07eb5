/*
 * Holds texture coordinates as a single string.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ITextureCoordinate
    {
        string TextureCoordinates { get; }
    }
}
