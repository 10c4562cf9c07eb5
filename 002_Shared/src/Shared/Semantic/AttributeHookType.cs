/*
 * Where attributes attach: to a building ID, a reference point, both, or mixed; Unknown is -1, so
 * the others count 0 to 3.
 */
namespace Shared.Semantic
{
    public enum AttributeHookType
    {
        Unknown = -1,
        HookOnBuildingId,
        HookOnReferencePoint,
        HookOnBoth,
        MixedHooks
    }
}
