/*
 * A polygon surface made of boundary Location points, with its holes given as surfaces.
 */
using Shared.Classes;

namespace Shared.Semantic
{
    public interface IPolygon : ISurface, IGeometry, IGml, IProperty
    {
        Location[] Points { get; }
        ISurface[] Holes { get; }
    }
}
