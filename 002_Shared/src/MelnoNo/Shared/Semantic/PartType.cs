/*
 * Serializable kinds of building part; Roof is 0 and the default, Unknown is 7.
 */
using System;

namespace MelnoNo.Shared.Semantic
{
    [Serializable]
    public enum PartType
    {
        Roof,
        Wall,
        Ground,
        ClosureSurface,
        Floor,
        InteriorWall,
        Ceiling,
        Unknown,
        MULTIPLE
    }
}
