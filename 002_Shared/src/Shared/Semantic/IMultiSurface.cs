/*
 * A set of surfaces that share one part type and one LOD level.
 */
using System;
using Shared.Semantic;

namespace Shared.Semantic
{
    public interface IMultiSurface : IGml, IProperty
    {
        PartType Type { get; }
        LodType LodType { get; }
        ISurface[] Surfaces { get; }
    }
}
