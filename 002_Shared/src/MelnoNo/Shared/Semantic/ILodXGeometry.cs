/*
 * Groups several geometries under one level of detail.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ILodXGeometry : IGml, IProperty
    {
        IGeometry[] Geometries { get; }
        LodType LodType { get; }
    }
}
