/*
 * Receives a parsed XML document in pieces: the root element, parts as stream or string with an id
 * and a wrap flag, then the document end.
 */
using System.IO;

namespace GMLParser
{
    public interface IXMLReceiver
    {
        string GetXMLPrePart();
        string GetXMLPostPart();
        
        void OnRootParsed(string rootElement);
        void OnXMLPartParsed(Stream xml, string id, bool bWritePreAndPostPart);
        void OnXMLPartParsed(string xml, string id, bool bWritePreAndPostPart);
        void OnEndDocument();
    }
}
