/*
 * An outer building installation with LOD geometries and bounding envelopes; it redeclares
 * CreationDate and Generics from IGml.
 */
using System;

namespace Shared.Semantic
{
    public interface IOuterBuildingInstallation : IBuildingInstallation, IGml, IProperty
    {
        DateTime CreationDate { get; }
        IGeneric[] Generics { get; }
        ILodXGeometry[] Geometries { get; }
        IEnvelope[] BoundedByBoxes { get; }
    }
}
