/*
 * A surface carries the building part it belongs to, a composite flag and an orientation. Both
 * enums are serializable, and their zero defaults are UNKNOWN and Roof, so an unset PartType reads
 * as Roof rather than Unknown.
 */
using System;
using Shared.Semantic;

namespace Shared.Semantic
{
    [Serializable]
    public enum OrientionType
    {
        UNKNOWN, POSITIVE, NEGATIVE
    }

    [Serializable]
    public enum PartType
    {
        Roof, Wall, Ground, ClosureSurface, Floor, InteriorWall, Ceiling, Unknown, MULTIPLE
    }

    public interface ISurface : IGeometry, IGml, IProperty
    {

        PartType BuildingPartType { get; }
        bool isComposite { get; }
        OrientionType Orientation { get; }
    }
}
