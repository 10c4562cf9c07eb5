/*
 * A terrain intersection given as curves at one LOD level.
 */
namespace Shared.Semantic
{
    public interface ITerrainIntersection : IGml, IProperty
    {
        LodType LodType { get; }
        ICurve[] Curves { get; }
    }
}
