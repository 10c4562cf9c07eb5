/*
 * City furniture with extra element strings and per-LOD geometry wrappers.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ICityFurniture : IGml, IProperty
    {
        string[] AdditionalElements { get; }
        ILodXGeometry[] Geometries { get; }
    }
}
