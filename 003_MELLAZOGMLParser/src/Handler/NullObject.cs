/*
 * A GML object built like any other, but its Serialize writes nothing, so it adds no output.
 */
using System.IO;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser.Handler
{
    internal class NullObject : SimpleGMLObject
    {
        public NullObject(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
        :base(parent, qname, attrs, bHasSimpleObjects)
        { }

        public override void Serialize(TextWriter write)
        { }
    }
}
