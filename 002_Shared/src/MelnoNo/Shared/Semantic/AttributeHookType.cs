/*
 * Attribute hook kinds; Unknown and None both equal -1, so HookOnBuildingId is 0 and the default.
 */
namespace MelnoNo.Shared.Semantic
{
    public enum AttributeHookType
    {
        Unknown = -1,
        None = Unknown,
        HookOnBuildingId,
        HookOnReferencePoint,
        HookOnBoth,
        MixedHooks
    }
}
