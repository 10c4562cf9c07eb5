/*
 * Set of ICurve curves tagged with one level of detail.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface ITerrainIntersection : IGml, IProperty
    {
        LodType LodType { get; }
        ICurve[] Curves { get; }
    }
}
