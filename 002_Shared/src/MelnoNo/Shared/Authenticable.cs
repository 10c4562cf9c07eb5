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
        /// <summary>
        /// Hash of the document, read and written with it (as the Shared.* tree's
        /// CompactCityFeature serializer does).
        /// </summary>
        public string AuthHash { get; set; }
    }
}
