/*
 * Answers whether an object type, addressed by group index, subgroup index and variant, is
 * enabled.
 */
namespace Shared.CCF3
{
    public interface IObjectTypeEnabledProvider
    {
        bool IsGroupIndexEnabled(int groupIdx, int subGroupIdx, int iVariant);
    }
}
