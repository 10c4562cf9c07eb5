/*
 * Base geometry that carries a level of detail and its appearance lookup.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IGeometry : IGml, IProperty
    {
        IAppearance getAppereance();
        LodType LodType { get; }
    }
}
