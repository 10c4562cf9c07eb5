/*
 * Exposes texture coordinates as a single string.
 */
namespace Shared.Semantic
{
    public interface ITextureCoordinate
    {
        string TextureCoordinates { get; }
    }
}
