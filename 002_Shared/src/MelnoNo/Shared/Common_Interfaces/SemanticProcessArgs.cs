using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Result of one conversion of an ISemanticConverter, passed with its onEntryReady event.
    /// </summary>
    public class SemanticProcessArgs : EventArgs
    {
    }
}
