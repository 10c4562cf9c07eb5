/*
 * Composite surface textured either by a texture or a material, as TexturedBy tells.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ITexturedSurface : ICompositeSurface, ISurface, IGeometry, IGml, IProperty
    {
        TexturedType TexturedBy { get; }
        ISimpleAppearance Texture { get; }
    }
}
