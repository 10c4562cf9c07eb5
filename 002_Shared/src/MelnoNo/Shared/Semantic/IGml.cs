/*
 * GML metadata that most semantic interfaces inherit: generics, external references, creation and
 * termination dates, ID, envelope, description, name.
 */
using System;

namespace MelnoNo.Shared.Semantic
{
    public interface IGml : IProperty
    {
        IGeneric[] Generics { get; }
        IExternalReference[] ExternalReferences { get; }

        DateTime CreationDate { get; }
        DateTime TerminationDate { get; }

        string ID { get; }

        IEnvelope BoundingBox { get; }
        string Description { get; }
        string Name { get; }
    }
}
