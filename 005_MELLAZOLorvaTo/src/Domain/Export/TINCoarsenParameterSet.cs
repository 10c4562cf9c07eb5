/*
 * Presets for thinning a terrain triangulation; zero means no coarsening.
 */
namespace MELLAZO.LorvaTo.Domain.Export
{
    public enum TINCoarsenParameterSet
    {
        No_coarse = 0,
        Default_CostBased = 1,
        Percent_50 = 2,
        Percent_10 = 3,
        Percent_1 = 4,
    }
}
