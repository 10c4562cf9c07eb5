// Stand-in for the SAX API Org.System.Xml.Sax (not served): the members the callers use.
using System;

namespace Org.System.Xml.Sax
{
    public interface IAttributes
    {
        int Length { get; }
        string GetQName(int index);
        string GetLocalName(int index);
        string GetValue(int index);
        string GetValue(string qName);
        bool IsSpecified(string qName);
    }

    /// <summary>
    /// Only six content events are declared here. The SAX content handler interface also has
    /// end-prefix-mapping, ignorable-whitespace, processing-instruction and skipped-entity events,
    /// which this stub neither declares nor raises.
    /// </summary>
    public interface IContentHandler
    {
        void StartDocument();
        void EndDocument();
        void StartPrefixMapping(string prefix, string uri);
        void StartElement(string uri, string localName, string qName, IAttributes atts);
        void EndElement(string uri, string localName, string qName);
        void Characters(char[] ch, int start, int length);
    }

    public class InputSource { }

    public class InputSource<T> : InputSource
    {
        public InputSource(T source) { Source = source; }
        public T Source { get; }
    }

    public interface IXmlReader
    {
        IContentHandler ContentHandler { get; set; }
        void SetFeature(string name, bool value);
        void Parse(InputSource input);
        void Abort();
    }

    public class ParseError
    {
        public ParseError(string message, long lineNumber, long columnNumber)
        {
            Message = message; LineNumber = lineNumber; ColumnNumber = columnNumber;
        }
        public string Message { get; }
        public long LineNumber { get; }
        public long ColumnNumber { get; }
    }

    public class SaxParseException : Exception
    {
        public SaxParseException(ParseError error, Exception inner) : base(error.Message, inner) { Error = error; }
        public ParseError Error { get; }
    }
}

namespace Org.System.Xml.Sax.Helpers
{
    /// <summary>Handler that ignores every event; subclasses override what they need.</summary>
    public class DefaultHandler : IContentHandler
    {
        public virtual void StartDocument() { }
        public virtual void EndDocument() { }
        public virtual void StartPrefixMapping(string prefix, string uri) { }
        public virtual void StartElement(string uri, string localName, string qName, IAttributes atts) { }
        public virtual void EndElement(string uri, string localName, string qName) { }
        public virtual void Characters(char[] ch, int start, int length) { }
    }
}
