/*
 * Polygon surface with boundary Location points and hole surfaces.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IPolygon : ISurface, IGeometry, IGml, IProperty
    {
        Location[] Points { get; }

        ISurface[] Holes { get; }
    }
}
