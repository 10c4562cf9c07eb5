/*
 * Surface built from inner surfaces, and usable as a surface itself.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ICompositeSurface : ISurface, IGeometry, IGml, IProperty
    {
        ISurface[] InnerSurfaces { get; }
    }
}
