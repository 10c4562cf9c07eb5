/*
 * A handler with no behaviour of its own: the constructor and both element callbacks pass their
 * arguments straight to SimpleGMLHandler, so parsing under it follows the base class unchanged.
 */
using MELLAZO.GMLParser;
using Org.System.Xml.Sax;

namespace MELLAZO.GMLParser.Handler
{
    class NullHandler : SimpleGMLHandler
    {
        public NullHandler(CityModel model, IGMLParserChunkReceiver receiver, ISaveXMLSwitcher switcher, bool bSaveOtherTags)
            : base(model, receiver, switcher, bSaveOtherTags)
        {

        }

        public override SimpleGMLHandler StartElement(string uri, string localname, string qname, Org.System.Xml.Sax.IAttributes attrs)
        {
            // The handler for the next element is whichever one the base class returns.
            return base.StartElement(uri, localname, qname, attrs);
        }

        public override bool EndElement(string uri, string localname, string qname)
        {
            return base.EndElement(uri, localname, qname);
        }
    }
}
