/*
 * GML object that points to exactly one IGeometry.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ITarget : IGml, IProperty
    {
        IGeometry Geometry { get; }
    }
}
