/*
 * Base for geometry types: carries a LOD level and returns its own appearance.
 */
namespace Shared.Semantic
{
    public interface IGeometry : IGml, IProperty
    {
        LodType LodType { get; }
        IAppearance getAppereance();
    }
}
