/*
 * Texture appearance with a map string, a coordinate string, a TextureType and a repeat flag.
 */
namespace Shared.Semantic
{
    public interface ISimpleTexture: ISimpleAppearance, IGml, IProperty
    {
        string TextureMap { get; }
        string TextureCoordinates { get; }
        TextureType TextureType { get; }
        bool repeat { get; }
    }
}
