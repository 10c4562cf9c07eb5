/*
 * City furniture with extra element strings and its geometries grouped per LOD.
 */
namespace Shared.Semantic
{
    public interface ICityFurniture : IGml, IProperty
    {
        string[] AdditionalElements { get; }
        ILodXGeometry[] Geometries { get; }
    }
}
