/*
 * A target entry that holds the geometry it refers to.
 */
namespace Shared.Semantic
{
    public interface ITarget : IGml, IProperty
    {
        IGeometry Geometry { get; }
    }
}
