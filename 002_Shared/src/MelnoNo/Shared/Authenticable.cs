using System;

namespace MelnoNo.Shared
{
    /// <summary>
    /// Base of the XML documents whose content is authenticated as a whole (permissions,
    /// features); the document classes derive from it and add their own content.
    /// </summary>
    [Serializable]
    public abstract class Authenticable
    {
    }
}
