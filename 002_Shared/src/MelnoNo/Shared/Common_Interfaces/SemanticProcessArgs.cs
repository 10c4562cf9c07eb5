using System;
using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Result of one conversion of an ISemanticConverter, passed with its onEntryReady event.
    /// </summary>
    public class SemanticProcessArgs : EventArgs
    {
        /// <summary>
        /// The warnings of that conversion.
        /// </summary>
        public List<Warning> Warnings { get; set; }
    }
}
