/*
 * Simple appearance naming a texture map, its coordinate string, texture type and repeat flag.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ISimpleTexture : ISimpleAppearance, IGml, IProperty
    {
        string TextureMap { get; }
        string TextureCoordinates { get; }
        TextureType TextureType { get; }
        bool repeat { get; }
    }
}
