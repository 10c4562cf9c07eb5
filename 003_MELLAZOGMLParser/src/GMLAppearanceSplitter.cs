/*
 * Splits a GML file into several part files by rewriting its SAX event stream. Split opens the
 * input and drives an Expat reader. Its content handler copies every element, attribute and text
 * node into the current part, and rebuilds the root as a CityModel element carrying the collected
 * namespace declarations. A new part starts only where a top-level cityObjectMember directly
 * follows an appearanceMember and the current part exceeds 50 MB. Every part gets the same XML
 * declaration, root start tag and closing tag.
 */
using System.IO;
using System.Text;
using Kds.Xml.Expat;
using Org.System.Xml.Sax;
using Org.System.Xml.Sax.Helpers;

namespace MELLAZO.GMLParser
{
    public class GMLAppearanceSplitter
    {
        #region members
        private readonly string m_GMLFile;
        private readonly string m_OutPath;
        #endregion

        public GMLAppearanceSplitter(string gmlFile, string outPath)
        {
            m_GMLFile = gmlFile;
            m_OutPath = outPath;
        }

        public void Split()
        {
            ExpatReader reader = new ExpatReader();
            bool namespaces   = true;
            bool namespacePrefixes = false;

            // With namespaces on and namespace-prefixes off, xmlns declarations arrive through
            // StartPrefixMapping rather than as attributes.
            reader.SetFeature("http://xml.org/sax/features/namespaces", namespaces);
            reader.SetFeature("http://xml.org/sax/features/namespace-prefixes", namespacePrefixes);

            SaxSplitHandler handler = new SaxSplitHandler(m_GMLFile, m_OutPath);
            reader.ContentHandler = handler;

            FileStream fstream = new FileStream(m_GMLFile, FileMode.Open, FileAccess.Read);
            InputSource<Stream> isource = new InputSource<Stream>(fstream);
            // Closes the input even when parsing throws; the part files are closed by the handler.
            try
            {
                reader.Parse(isource);
            }
            finally
            {
                fstream.Close();
            }
        }

        #region internal classes
        internal class SaxSplitHandler : DefaultHandler
        {
            #region members
            private const string m_Appendix = "_Part";
            
            private readonly string m_Filename;
            private readonly string m_Ext;
            private readonly string m_OutPath;
            /// <summary>
            /// Number of the next part file, reset to 0 in StartDocument.
            /// </summary>
            private int m_iGMLCount;

            private FileStream m_Stream;
            private StreamWriter m_Writer;

            private string  m_sNamespaces;
            /// <summary>
            /// Element nesting depth: 1 is the root, 2 its direct children.
            /// </summary>
            private int     m_iDepth;
            private string  m_RootElement;
            /// <summary>
            /// Local name of the last direct child of the root to close, checked before splitting.
            /// </summary>
            private string  m_LastLevelTwo;
            #endregion

            public SaxSplitHandler(string inPath, string outPath)
            {
                m_Ext       = Path.GetExtension(inPath);
                m_Filename  = Path.GetFileNameWithoutExtension(inPath);
                // A backslash is appended so parts land inside outPath, and the directory is
                // created if missing.
                m_OutPath   = outPath + "\\";

                if (!Directory.Exists(m_OutPath))
                {
                    Directory.CreateDirectory(m_OutPath);
                }
            }

            #region ContentHandler Members
            public override void StartElement(string uri, string localname, string qname, IAttributes attrs)
            {
                m_iDepth++;
                // The root start tag is built once, from the prefix mappings gathered before it
                // plus its own attributes. The root's end tag comes from WriteEnd, not EndElement.
                if (m_iDepth == 1)
                {
                    string sNamespaces = string.IsNullOrEmpty(m_sNamespaces)
                                       ? ""
                                       : ((" " + this.m_sNamespaces));
                    string sAttributes = SimpleGMLHandler.saveAttributes(attrs);
                    this.m_RootElement = "<CityModel" + sNamespaces + sAttributes + ">";
                    WriteStart();
                    return;
                }

                // 52428800 bytes is 50 × 1024 × 1024. Splitting only at this boundary keeps each
                // cityObjectMember whole in one part. Text still held in the writer's buffer is
                // not yet counted in Length.
                if (m_iDepth == 2 &&
                    m_LastLevelTwo == "appearanceMember" &&
                    localname == "cityObjectMember" &&
                    m_Stream.Length > 52428800) //50 MByte
                {
                    WriteEnd();
                    m_Writer.Close();
                    m_Stream.Close();

                    // GetNextFilename advances the counter, so this gives _Part1, _Part2 and so
                    // on.
                    m_Stream = new FileStream(GetNextFilename(), FileMode.Create);
                    m_Writer = new StreamWriter(m_Stream);
                    WriteStart();
                }

                m_Writer.Write("<");
                m_Writer.Write(qname);
                string attributes;
                if ((attributes = saveAttributes(attrs)) != null)
                {
                    m_Writer.Write(attributes);
                }
                m_Writer.Write(">");
            }

            public override void EndElement(string uri, string localname, string qname)
            {
                m_iDepth--;
                // Depth 0 means the root has closed; its end tag is written by EndDocument.
                if (m_iDepth == 0)
                {
                    return;
                }
                m_Writer.Write("</");
                m_Writer.Write(qname);
                m_Writer.Write(">");

                if (m_iDepth == 1)
                {
                    m_LastLevelTwo = localname;
                    // After a direct child of the root closes and the part has passed 0xA00000
                    // bytes (10 MiB), the writer is flushed so Length tracks the written size.
                    if (m_Stream.Length > 0xA00000)
                    {
                        m_Writer.Flush();
                    }
                }
            }

            public override void Characters(char[] chars, int start, int length)
            {
                // Text is escaped again because the parser delivers it with entities already
                // resolved.
                m_Writer.Write(System.Security.SecurityElement.Escape(new string(chars, start, length)));
            }

            public override void StartDocument()
            {
                m_iGMLCount = 0;
                m_iDepth = 0;

                m_Stream = new FileStream(GetNextFilename(), FileMode.Create);
                m_Writer = new StreamWriter(m_Stream);
            }

            /// <summary>
            /// Builds xmlns="uri" or xmlns:prefix="uri". The first declaration is tab-indented and
            /// later ones start on new lines, forming the namespace text placed in the root tag.
            /// </summary>
            public override void StartPrefixMapping(string prefix, string uri)
            {
                string ns = "xmlns";
                if (prefix.Length > 0)
                {
                    ns += (":" + prefix + "=\"");
                }
                else
                {
                    ns += "=\"";
                }
                ns += uri + "\"";

                if (m_sNamespaces == null)
                    m_sNamespaces = "\t" + ns;
                else
                    m_sNamespaces += "\n\t\t\t" + ns;
            }

            /// <summary>
            /// Closes the root of the last part and releases its writer and stream.
            /// </summary>
            public override void EndDocument()
            {
                WriteEnd();
                m_Writer.Close();
                m_Stream.Close();
            }
            #endregion

            #region private class methods
            /// <summary>
            /// For input "city.gml" and output "out", the first call returns "out\city_Part0.gml".
            /// </summary>
            private string GetNextFilename()
            {
                return m_OutPath + m_Filename + m_Appendix + (m_iGMLCount++) + m_Ext;
            }

            private void WriteStart()
            {
                m_Writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                m_Writer.WriteLine(m_RootElement);
            }

            private void WriteEnd()
            {
                m_Writer.WriteLine("</CityModel>");
            }

            /// <summary>
            /// Returns null when there are no attributes, so the caller writes nothing; otherwise
            /// each attribute is preceded by one space.
            /// </summary>
            private static string saveAttributes(IAttributes attrs)
            {
                if (attrs == null || attrs.Length == 0)
                {
                    return null;
                }
                StringBuilder attributes = new StringBuilder(100);

                for (int i = 0; i < attrs.Length; ++i)
                {
                    attributes.Append(" ");
                    // Attribute values are written with XML special characters escaped.
                    attributes.Append(attrs.GetQName(i) + "=\"" + System.Security.SecurityElement.Escape(attrs.GetValue(i)) + "\"");
                }
                return attributes.ToString();
            }
            #endregion
        }
        #endregion
    }
}
