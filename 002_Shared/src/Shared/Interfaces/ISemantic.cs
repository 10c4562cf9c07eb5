/*
 * Semantic record that writes itself to a stream, returning warnings in an out list, and reloads
 * itself from a stream given its ID and type.
 */
using System.Collections.Generic;
using System.IO;

namespace Shared.Interfaces
{
    public interface ISemantic
    {
        string GetID();
        SemanticType GetSemanticType();
        void SerializeToStream(System.IO.Stream stream, out List<MelnoNo.Shared.Warning> occuredWarnings);
        void SerializeFromStream(Stream input, string id, SemanticType type);
    }
}
