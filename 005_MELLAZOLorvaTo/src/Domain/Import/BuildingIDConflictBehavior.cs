/*
 * Choices for when an imported building id already exists: overwrite, keep, or fail.
 */
namespace MELLAZO.LorvaTo.Domain.Import
{
    public enum BuildingIDConflictBehavior
    {
        WarnAndOverwrite,
        WarnAndKeep,
        BreakWithError
    }
}
