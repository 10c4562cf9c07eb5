/*
 * A surface built from inner surfaces; since it is an ISurface itself, composites can nest.
 */
namespace Shared.Semantic
{
    public interface ICompositeSurface : ISurface, IGeometry, IGml, IProperty
    {
        ISurface[] InnerSurfaces { get; }
    }
}
