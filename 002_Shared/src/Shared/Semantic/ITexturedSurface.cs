/*
 * A composite surface whose TexturedBy selects texture or material, with the appearance itself in
 * Texture.
 */
namespace Shared.Semantic
{
    public interface ITexturedSurface : ICompositeSurface, ISurface, IGeometry, IGml, IProperty
    {
        TexturedType TexturedBy { get; }
        ISimpleAppearance Texture { get; }
    }
}
