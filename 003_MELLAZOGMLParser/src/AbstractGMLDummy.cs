/*
 * A placeholder GML object that passes its parent, qualified name and attributes to the base class
 * and writes nothing when serialized.
 */
using System.IO;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser
{
    public class AbstractGMLDummy : SimpleGMLObject
    {
        public AbstractGMLDummy(SimpleGMLObject parent, string qname, IAttributes attrs, bool bHasSimpleObjects)
            : base(parent, qname, attrs, bHasSimpleObjects)
        {
        }

        public override void Serialize(TextWriter write)
        {
        }
    }
}
