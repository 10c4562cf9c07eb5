using System.Collections.Generic;
using System.IO;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// The interfaced used by an ISemanticReceiver and ISemanticConverter to be abstract.
    /// </summary>
    public interface ISemantic
    {
        #region Interface methods

        /// <summary>
        /// Identifier of the semantic object; SerializeFromStream receives it separately because it
        /// is not read from the stream.
        /// </summary>
        string GetID();
        SemanticType GetSemanticType();

        /// <summary>
        /// Writes the object and reports problems as warnings instead of throwing, so one bad
        /// attribute does not end a whole import.
        /// </summary>
        void SerializeToStream(Stream stream, out List<Warning> occuredWarnings);
        /// <summary>
        /// Reads the object back; id and type are passed in by the caller, so the stream must be
        /// read with the same SemanticType that was used to write it.
        /// </summary>
        void SerializeFromStream(Stream input, string id, SemanticType type);

        #endregion
    }
}
