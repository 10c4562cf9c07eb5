/*
 * Bit flags for session targets; both can be combined as value 3.
 */
using System;

namespace MELLAZO.LorvaTo
{
    [Flags]
    public enum MapSessionType : int
    {
        PlatformDB = 1,
        OwnerDB = 2,
    }
}
