/*
 * Anything that can derive a string id for a child from a given value.
 */
using System;

namespace MELLAZO.LorvaTo.Domain
{
    public interface IAbstractParentObject
    {
        String GetChildId(object value);
    }
}
