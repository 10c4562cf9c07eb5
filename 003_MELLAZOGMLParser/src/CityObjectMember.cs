using MelnoNo.Shared;
using MelnoNo.Shared.Common_Interfaces;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// Base of top-level city objects; holds the gml:id when the derived class reads it.
    /// </summary>
    public abstract class CityObjectMember : SimpleGMLObject
    {
        internal string m_ID;

        /// <summary>
        /// For debugging: Current line in xml file.
        /// </summary>
        public int DebugLine;

        protected CityObjectMember(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
            : base(parent, qname, attrs, bHasSimpleObjects)
        {
            DebugLine = -1; //default to no line as a starting point;
        }

        public string ID
        {
            get { return m_ID; }
        }
    }
}
