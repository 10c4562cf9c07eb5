/*
 * Decides whether object types pass a filter tied to a variant. A filter either holds type flags,
 * matched by bit intersection, or is marked as string-indexed, in which case the provider is asked
 * about each type's group and sub-group indices for this variant. Equality and hashing combine the
 * inherited flags with the variant.
 */
using System;
using Shared.Classes.Tools;

namespace Shared.CCF3
{
    public class ObjectTypeFilter : ObjectType
    {
        private readonly IObjectTypeEnabledProvider _Provider;
        private readonly int _iVariant;

        public ObjectTypeFilter(bool bSetEverySignificantBit)
            : base(bSetEverySignificantBit)
        {
        }

        public ObjectTypeFilter(ObjectTypeFilter copy)
            : base(copy)
        {
            // The provider reference is shared with the copy, not cloned.
            _Provider = copy._Provider;
            _iVariant = copy._iVariant;
        }

        public ObjectTypeFilter(IObjectTypeEnabledProvider provider, int iVariant, bool bSetEverySignificantBit)
            : base(bSetEverySignificantBit)
        {
            _Provider = provider;
            _iVariant = iVariant;
        }

        public ObjectTypeFilter(IObjectTypeEnabledProvider provider, int iVariant, int groupIdx, int subGroupIdx)
        {
            _Provider = provider;
            _iVariant = iVariant;
            Add(ObjectTypeBits.INTERPRET_STRINGINDEX);
        }

        public int iVariant
        {
            get { return _iVariant; }
        }

        public bool MatchesThisFilter(ObjectType type)
        {
            bool bMatches = true;

            if (IsEverything) return true;

            // Indices come from the type's mask: group from bits 12 to 23 and sub-group from bits
            // 0 to 11. A mask with group 3 and sub-group 5 carries 3*4096+5 = 12293.
            if (type.IsStringIndex && IsStringIndex)
            {
                try
                {
                    int groupIdx = type.GroupStringIndex;
                    int subGroupIdx = type.SubGroupStringIndex;

                    bMatches = _Provider.IsGroupIndexEnabled(_iVariant, groupIdx, subGroupIdx);
                }
                catch (NullReferenceException)
                {
                    // Any null reference inside the lookup, including a missing provider, is
                    // reported as a settings problem.
                    throw new NullReferenceException("There is a problem with the client settings ('~/features.js'). You may be required to update the file.");
                }
            }
            else if (type.IsTyped && IsTyped)
            {
                int bits = bitmsk;
                int typebits = System.Convert.ToInt32(type);
                // Example: a filter holding only Building_RoofSurface matches a RoofSurface type,
                // but not a type whose bits share none with it.
                bMatches = (bits & typebits) != 0;
            }
            else
            {
                // Mixed kinds, such as a numeric type against a typed filter, are never filtered
                // out.
                return true;
            }

            return bMatches;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                ObjectTypeFilter objectTypeFilter = (obj as ObjectTypeFilter);

                if (objectTypeFilter != null)
                {
                    return objectTypeFilter._iVariant == _iVariant;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() + _iVariant.GetHashCode();
        }
    }
}
