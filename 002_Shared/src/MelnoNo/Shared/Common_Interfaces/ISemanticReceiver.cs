using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Interface to be exposed to outsiders to receive Semantic Objects. Used by the 
    /// GML Importer and ZippyGML-Converter to just send the semantic objects, without knowing
    /// where they go next.
    /// </summary>
    public interface ISemanticReceiver
    {
        /// <summary>
        /// Receivers with this set to false may be skipped by senders, so no semantic objects need
        /// to be built for them.
        /// </summary>
        bool SemanticEnabled { get; }
        /// <summary>
        /// Tells whether semantic data should also be written in binary form (see
        /// SemanticType.MelnoNobinary).
        /// </summary>
        bool BinarySemanticEnabled { get; }

        #region Interface Methods

        /// <summary>
        /// Called once per parsed semantic object; the sender does not know where the object goes
        /// next.
        /// </summary>
        void OnSemanticParsed(ISemantic semantic);
        /// <summary>
        /// Blocks until queued semantic data has been written; a caller should use it before it
        /// closes or disposes shared streams.
        /// </summary>
        void WaitUntilSemanticIsWritten();
        /// <summary>
        /// Signals that no more semantic objects will follow.
        /// </summary>
        void OnSemanticReady();

        #endregion
    }
}
