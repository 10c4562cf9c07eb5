/*
 * Curve geometry defined by an ordered array of Location points.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ILineString : ICurve, IGeometry, IGml, IProperty
    {
        Location[] Points { get; }
    }
}
