/*
 * A curve geometry given as an array of Location points.
 */
using Shared.Classes;

namespace Shared.Semantic
{
    public interface ILineString : ICurve, IGeometry, IGml, IProperty
    {
        Location[] Points { get; }
    }
}
