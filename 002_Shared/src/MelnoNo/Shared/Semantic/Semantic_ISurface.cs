/*
 * Semantic surface with part type, composite flag and orientation, apart from the
 * Common_Interfaces ISurface; UNKNOWN orientation is default.
 */
using System;

namespace MelnoNo.Shared.Semantic
{
    public interface ISurface : IGeometry, IGml, IProperty
    {
        PartType BuildingPartType { get; }
        bool isComposite { get; }
        OrientionType Orientation { get; }
    }

    [Serializable]
    public enum OrientionType
    {
        UNKNOWN,
        POSITIVE,
        NEGATIVE
    }
}
