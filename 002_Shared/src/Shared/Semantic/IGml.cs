/*
 * Common GML data for semantic objects: ID, name, description, creation and termination dates,
 * bounding envelope, generic attributes and external references.
 */
using System;
using SlimMath;

namespace Shared.Semantic
{
    public interface IGml : IProperty
    {
        IGeneric[] Generics { get; }
        IExternalReference[] ExternalReferences { get; }
        DateTime CreationDate { get; }
        DateTime TerminationDate { get; }
        String ID { get; }
        IEnvelope BoundingBox { get; }
        String Description { get; }
        String Name { get; }
    }
}
