// Stand-in for Kds.Xml.Expat.ExpatReader (the Expat SAX reader, not served), written over
// System.Xml's XmlReader: the members the callers use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Org.System.Xml.Sax;

namespace Kds.Xml.Expat
{
    public class ExpatReader : IXmlReader
    {
        private const string XmlnsUri = "http://www.w3.org/2000/xmlns/";
        private bool m_Namespaces = true, m_NamespacePrefixes;
        private volatile bool m_Aborted;

        public IContentHandler ContentHandler { get; set; }

        public void SetFeature(string name, bool value)
        {
            if (name == "http://xml.org/sax/features/namespaces") m_Namespaces = value;
            else if (name == "http://xml.org/sax/features/namespace-prefixes") m_NamespacePrefixes = value;
            else throw new ArgumentException("Feature not recognized: " + name);
        }

        /// <summary>Stops all further events; Parse returns after the current one.</summary>
        public void Abort() { m_Aborted = true; }

        public void Parse(InputSource input)
        {
            Stream stream = ((InputSource<Stream>)input).Source;
            m_Aborted = false;
            var settings = new XmlReaderSettings { CloseInput = false, DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
            IContentHandler h = ContentHandler;
            using (XmlReader r = XmlReader.Create(stream, settings))
            {
                h.StartDocument();
                var prefixes = new List<string[]>();
                // Only elements, end tags, text, CDATA and whitespace inside the root raise events
                // here. Processing instructions are skipped, whereas the Expat reader reports them
                // to the content handler.
                while (!m_Aborted)
                {
                    XmlNodeType type; string uri, local, qName, text = null; bool empty = false;
                    var atts = new Attributes();
                    prefixes.Clear();
                    try
                    {
                        if (!r.Read()) break;
                        type = r.NodeType; uri = r.NamespaceURI; local = r.LocalName; qName = r.Name;
                        if (type == XmlNodeType.Element)
                        {
                            empty = r.IsEmptyElement;
                            while (r.MoveToNextAttribute())
                            {
                                bool isNs = r.NamespaceURI == XmlnsUri;
                                if (isNs && m_Namespaces)
                                    prefixes.Add(new[] { r.Prefix == "xmlns" ? r.LocalName : "", r.Value });
                                if (!isNs || m_NamespacePrefixes || !m_Namespaces)
                                    atts.Add(r.Name, m_Namespaces ? r.LocalName : "", r.Value);
                            }
                            r.MoveToElement();
                        }
                        else if (type == XmlNodeType.Text || type == XmlNodeType.CDATA ||
                                 ((type == XmlNodeType.Whitespace || type == XmlNodeType.SignificantWhitespace) && r.Depth > 0))
                        {
                            text = r.Value;
                        }
                    }
                    catch (XmlException x)
                    {
                        throw new SaxParseException(new ParseError(x.Message, x.LineNumber, x.LinePosition), x);
                    }
                    if (!m_Namespaces) { uri = ""; local = ""; }
                    if (type == XmlNodeType.Element)
                    {
                        foreach (string[] p in prefixes)
                        {
                            h.StartPrefixMapping(p[0], p[1]);
                            if (m_Aborted) return;
                        }
                        h.StartElement(uri, local, qName, atts);
                        if (empty && !m_Aborted) h.EndElement(uri, local, qName);
                    }
                    else if (type == XmlNodeType.EndElement)
                    {
                        h.EndElement(uri, local, qName);
                    }
                    else if (text != null)
                    {
                        h.Characters(text.ToCharArray(), 0, text.Length);
                    }
                }
                if (!m_Aborted) h.EndDocument();
            }
        }

        /// <summary>Attributes of one element in document order, looked up by their qName.</summary>
        private class Attributes : IAttributes
        {
            private readonly List<string[]> m_List = new List<string[]>();

            public void Add(string qName, string localName, string value) { m_List.Add(new[] { qName, localName, value }); }
            public int Length { get { return m_List.Count; } }
            public string GetQName(int index) { return m_List[index][0]; }
            public string GetLocalName(int index) { return m_List[index][1]; }
            public string GetValue(int index) { return m_List[index][2]; }
            public string GetValue(string qName) { int i = IndexOf(qName); return i < 0 ? null : m_List[i][2]; }
            public bool IsSpecified(string qName) { return IndexOf(qName) >= 0; }

            private int IndexOf(string qName)
            {
                for (int i = 0; i < m_List.Count; i++)
                {
                    if (m_List[i][0] == qName) return i;
                }
                return -1;
            }
        }
    }
}
