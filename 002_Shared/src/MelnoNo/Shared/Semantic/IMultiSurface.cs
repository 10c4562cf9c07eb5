/*
 * Group of surfaces that share one part type and level of detail.
 */
using System;

namespace MelnoNo.Shared.Semantic
{
    public interface IMultiSurface : IGml, IProperty
    {
        PartType Type { get; }
        LodType LodType { get; }
        ISurface[] Surfaces { get; }
    }
}
