/*
 * Outer building installation with creation date, generics, per-LOD geometries and bounding
 * envelopes, redeclaring two IGml members.
 */
using System;

namespace MelnoNo.Shared.Semantic
{
    public interface IOuterBuildingInstallation : IBuildingInstallation, IGml, IProperty
    {
        DateTime CreationDate { get; }

        IGeneric[] Generics { get; }
        ILodXGeometry[] Geometries { get; }

        IEnvelope[] BoundedByBoxes { get; }
    }
}
