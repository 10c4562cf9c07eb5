using Kds.Xml.Expat;
using Org.System.Xml.Sax;
using System;
using Tools=MelnoNo.Shared.Tools;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MELLAZO.LorvaTo.Interfaces.Import;
using GMLParser;

namespace MELLAZO.GMLParser
{
    /// <summary>
    /// SAX-basierter Parser, der GML-Dateien in ein CityModel einliest.
    /// </summary>
    public class GMLParser : IDisposable, IProgressParser
    {
        /// <summary>
        /// Wenn in der XML-Datei ein Element keine ID hat, so bekommt es in dieser Parser-Klasse trotzdem eine zufällige ID vergeben.
        /// Dieser String wird als Prefix für diese zufällige ID genutzt.
        /// </summary>
        private const string m_NoIDPrefix = "NOGMLID_";

        /// <summary>
        /// Guards against a second Parse on the same instance while one runs; it is cleared in the
        /// finally block of Parse and in Dispose.
        /// </summary>
        private bool m_bParsing;
        internal GMLStatistics m_GMLStatistics;
        protected IXmlReader m_XMLReader;

        // die interessanten Fälle
        internal SaxGMLHandler m_ParserHandler;

        // settings
        private bool m_bReadBuildings;
        private bool m_bReadTIN;
        private Stream m_XMLStream;

        /// <summary>
        /// Buildings sollen eingelesen werden.
        /// </summary>
        public bool ReadBuildings
        {
            get{return m_bReadBuildings;}
            set { m_bReadBuildings=value;}
        }
        
        /// <summary>
        /// TINs sollen eingelesen werden.
        /// </summary>
        public bool ReadTIN
        {
            get { return m_bReadTIN; }
            set { m_bReadTIN = value; }
        }

        /// <summary>
        /// Konstruktor parsed nichts. Einstellungen können vorgenommen werden (ReadBuildings,ReadTIN)
        /// Parsen geht mit den Methoden Parse(...)
        /// </summary>
        public GMLParser()
        {
            m_bParsing = false;
        }

        /// <summary>
        /// Statistik über den Parsvorgang. Kann zur UI-Anzeige im Catcher von Parse() genutzt werden.
        /// </summary>
        public GMLStatistics GMLStatistics
        {
            get { return m_GMLStatistics; }
        }

        /// <summary>
        /// Die Leseposition im aktuellem Stream (XML-Datei)
        /// </summary>
        public long StreamPos
        {
            // Returns 0 when no stream is set or the stream cannot report its position, e.g. after
            // it was closed at the end of Parse, so progress polling never throws.
            get
            {
                long iRet;
                if (m_XMLStream != null)
                {
                    try
                    {
                        iRet = m_XMLStream.Position;
                    }
                    catch (Exception)
                    {
                        iRet = 0;
                    }
                }
                else
                {
                    return 0;
                }
                return iRet;
            }
        }
        /// <summary>
        /// Die Länge des gerade gelesen Streams (XML-Datei)
        /// </summary>
        public long StreamLength
        {
            // Same rule as StreamPos: 0 for no stream, or for a stream that cannot report its
            // length.
            get
            {
                long iRet;
                if (m_XMLStream != null)
                {
                    try
                    {
                        iRet = m_XMLStream.Length;
                    }
                    catch (Exception)
                    {
                        iRet = 0;
                    }
                }
                else
                {
                    return 0;
                }
                return iRet;
            }
        }

        /// <summary>
        /// Resourcen innerhalb des Streams freigeben
        /// </summary>
        public void Dispose()
        {
            if (m_XMLStream != null)
            {
                try
                {
                    m_XMLStream.Close();
                }
                catch (Exception)
                {
                }
                m_XMLStream = null;
            }
            // Cleared only after the stream reference is dropped, so a UI that polls the parsing
            // flag sees the end only when the cleanup is complete.
            m_bParsing = false; // erst das parsing als beendet erklären, wenn die ganzen Referenzen aufgeräumt sind. Nur so ist UI (sinnvoll) vergleichbar.
        }

        /// <overloads>
        /// Interessanter Einstiegspunkt in den Parser: Parsen von GML in CityModel.
        /// </overloads>
        /// <summary>
        /// Parsen von GML in CityModel
        /// Dieser Parser hier soll in diversen Projekten generisch genutzt werden können.
        /// </summary>
        /// <param name="sXmlFile">Option 1: Dateiadresse der Eingangsdatei. Es wird auf der Datei eine exklusiven Zugriff bekommen </param>
        /// <returns>Datenmodell der GML-Datei</returns>
        public CityModel Parse(string sXmlFile)
        {
            return Parse(sXmlFile, null, null, null, null);
        }

        /// <summary>
        /// Parsen von GML in CityModel
        /// </summary>
        /// <param name="xmlStream"> Option 2: Dateistream eigener Wahl. Durch den Aufrufer open lassen oder per Dispose() schließen.</param>
        /// <returns>Datenmodell der GML-Datei</returns>
        public CityModel Parse(Stream xmlStream)
        {
            return Parse(xmlStream, null, null, null, null);
        }

        /// <summary>
        /// Parsen von GML in CityModel
        /// </summary>
        /// <param name="sXmlFile">Option 1: Dateiadresse der Eingangsdatei. Es wird auf der Datei eine exklusiven Zugriff bekommen</param>
        /// <param name="receiver">interface für den Receiver für Geometrieupdates</param>
        /// <param name="xmlReceiver">interface für den Empfänger eines Chunks OHNE Geometrien</param>
        /// <param name="metaReceiver">interface für den Empfänger von Meta-Daten wie Header.</param>
        /// <param name="appearanceDataProvider">Interface für die Param Datum Provides</param>
        /// <returns> Datenmodell der GML-Datei</returns>
        public CityModel Parse(string sXmlFile, IGMLParserChunkReceiver receiver, IXMLReceiver xmlReceiver, IMetaDataReceiver metaReceiver, IAppearanceDataProvider appearanceDataProvider)
        {
            // Opening the file is tried up to six times, 100 ms apart, to ride out a file that
            // another process still holds; on the sixth failure the last exception goes to the
            // caller.
            int iTry = 0;
            for (; ; )
            {
                try
                {
                    // FileMode.Open with read access and FileShare.None gives this parser exclusive access
                    // to the file while it parses.
                    m_XMLStream = new FileStream(sXmlFile, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                    break;
                }
                catch (Exception)
                {
                    iTry++;
                    if (iTry > 5)
                    {
                        throw;
                    }
                    System.Threading.Thread.Sleep(100);
                }
            }

            return Parse(false, receiver, xmlReceiver,metaReceiver, appearanceDataProvider);
        }

        /// <summary>
        /// Parsen von GML in CityModel
        /// </summary>
        /// <param name="xmlStream"> Option 2: Dateistream eigener Wahl. Durch den Aufrufer open lassen oder per Dispose() schließen.</param>
        /// <param name="receiver">interface für den Receiver für Geometrieupdates</param>
        /// <param name="xmlReceiver">interface für den Empfänger eines Chunks OHNE Geometrien</param>
        /// <param name="metaReceiver">interface für den Empfänger von Meta-Daten wie Header.</param>
        /// <param name="appearanceDataProvider">Interface für die Param Datum Provides</param>
        /// <returns> Datenmodell der GML-Datei</returns>
        public CityModel Parse(Stream xmlStream, IGMLParserChunkReceiver receiver, IXMLReceiver xmlReceiver, IMetaDataReceiver metaReceiver, IAppearanceDataProvider appearanceDataProvider)
        {
            // The stream is closed in the finally block of Parse even though the caller passed it
            // in, so it cannot be reused after this call.
            m_XMLStream = xmlStream;
            return Parse(false, receiver,xmlReceiver, metaReceiver, appearanceDataProvider);
        }

        /// <summary>
        /// Parsen von GML in CityModel
        /// </summary>
        /// <param name="bSaveOtherTags">Schwerer Treiber zum Testen: geparste GML-Subelemente (wie "< gml:boundary/>") mitsichern? true=Ja</param>
        /// <param name="receiver">interface für den Receiver für Geometrieupdates</param>
        /// <param name="xmlReceiver">interface für den Empfänger eines Chunks OHNE Geometrien</param>
        /// <param name="metaReceiver">interface für den Empfänger von Meta-Daten wie Header.</param>
        /// <param name="appearanceDataProvider">Interface für die Param Datum Provides</param>
        /// <returns>Datenmodell der GML-Datei</returns>
        private CityModel Parse(bool bSaveOtherTags,IGMLParserChunkReceiver receiver, IXMLReceiver xmlReceiver, IMetaDataReceiver metaReceiver, IAppearanceDataProvider appearanceDataProvider)
        {
            // Only one parse per instance at a time: the reader, handler and statistics are
            // instance fields that a second parse would overwrite.
            if (m_bParsing)
            {
                throw new Exception("Keine paralleles Parsen möglich");
            }
            // The shared parse mode in Tools is reset first so that nothing left from an earlier
            // parse affects this one.
            Tools.ResetParseMode();
            CityModel model=null;
            try
            {
                m_bParsing = true;
                ExpatReader reader = new ExpatReader();
                const bool bNamespaceProcessing = true;
                // With namespace processing on and prefixes off, StartElement gets the namespace
                // URI and local name, and xmlns attributes come through StartPrefixMapping instead
                // of the attribute list.
                const bool bNamespacePrefixes = false; // damit es passend Named ist
                reader.SetFeature("http://xml.org/sax/features/namespaces", bNamespaceProcessing);
                reader.SetFeature("http://xml.org/sax/features/namespace-prefixes", bNamespacePrefixes);

                // New statistics for each parse, so counts and warnings never carry over from a
                // previous file.
                m_GMLStatistics = new GMLStatistics();
                m_GMLStatistics.Warnings = new Dictionary<string, int>();

                model = new CityModel(receiver,appearanceDataProvider,null,"CityModel",null,bSaveOtherTags);
                m_ParserHandler = new SaxGMLHandler(m_GMLStatistics, reader, model, receiver, metaReceiver, xmlReceiver, appearanceDataProvider, m_bReadBuildings, m_bReadTIN, bSaveOtherTags);
                reader.ContentHandler = m_ParserHandler;

                // Length is read before parsing; a stream that does not support Length throws here
                // and goes to the general catch, which rethrows.
                m_GMLStatistics.XMLFileSize = m_XMLStream.Length;
                InputSource<Stream> is_ = new InputSource<Stream>(m_XMLStream);
                // The reader is published under the lock so that CancelParse on another thread
                // sees either null or a reader it can abort.
                lock (this)
                {
                    m_XMLReader = reader;
                }
                m_XMLReader.Parse(is_);
                lock (this)
                {
                    m_XMLReader = null;
                }

            }
            catch (SaxParseException x)
            {
                // A malformed file leaves no partial result: objects, appearances and LOD flags
                // are reset and the model is returned empty.
                if (model != null)
                {
                    model.CityObjects.Clear();
                    model.m_AppearanceMembers = null;
                    for (int i = 0; i < model.LOD.Length; i++)
                    {
                        model.LOD[i] = false;
                    }
                }                
                // Earlier warnings are dropped so that the parse error is the only warning, with
                // count 1.
                m_GMLStatistics.Warnings.Clear();
                string sMessage = "Error while Parsing. SaxParseException: " + x.Error.Message + " in LineNumber " + x.Error.LineNumber.ToString() + " and ColumnNumber " + x.Error.ColumnNumber.ToString()+". Skipped this file.";
                m_GMLStatistics.Warnings.Add(sMessage, 1);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // nur für die UI gedacht. Da kann es beim Abbruch durch den User zu einer ThreadAbortedException kommen.
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                throw;
            }
            finally
            {
                // Runs for every outcome, so the stream is closed even when it came from the
                // caller.
                if (m_XMLStream != null)
                {
                    m_XMLStream.Close();
                }
                m_bParsing = false;
            }
            return model;
        }

        /// <summary>
        /// Bricht das laufende Parsen ab, falls gerade geparst wird.
        /// </summary>
        public void CancelParse()
        {
            // Same lock as in Parse, so the reader cannot be cleared between the null check and
            // Abort; with no parse running this does nothing.
            lock (this)
            {
                if (m_XMLReader != null)
                {
                    m_XMLReader.Abort();
                }
            }
        }

        /// <summary>
        /// SAX-Handler, der die Elemente an die GML-Handler weiterreicht und bei Bedarf die XML-Abschnitte sichert.
        /// </summary>
        internal class SaxGMLHandler : Org.System.Xml.Sax.Helpers.DefaultHandler, ISaveXMLSwitcher
        {
            private enum XML_SAVEMODE
            {
                StringBuilder,
                FileStream
            }

            /// <summary>
            /// Ab dieser Größe wird der XML-Abschnitt in eine temporäre Datei ausgelagert.
            /// </summary>
            private const int XML_SAVEMODE_THRESHOLD = 5242880;

            internal int DebugXMLLine;
            private readonly IXmlReader m_Parent;
            protected readonly CityModelHandler m_CityModelHandler;
            private bool m_bSaveCurrentXML;
            private StringBuilder m_CurrentXML=null;
            private FileStream m_CurrentXML_FileDump = null;
            private StreamWriter m_CurrentXML_FileDumpWriter = null;
            private readonly IXMLReceiver m_XmlReceiver;
            private readonly GMLStatistics m_GMLStatistics;
            private readonly IGMLParserChunkReceiver m_ParserChunkReceiver;
            private readonly IMetaDataReceiver m_MetadataReceiver;
            private readonly IAppearanceDataProvider m_AppearanceDataProvider;

            protected SimpleGMLHandler m_curHandler;
            protected CityModel m_Model;
            protected bool m_bSaveOtherTags;
            private readonly Dictionary<string,string> m_PrefixMapping;

            public SaxGMLHandler(GMLStatistics statistics,
                                    IXmlReader parent,
                                    CityModel model, 
                                    IGMLParserChunkReceiver receiver,
                                    IMetaDataReceiver metaReceiver,
                                    IXMLReceiver xmlreceiver,
                                    IAppearanceDataProvider appearanceDataProvider,
                                    bool bReadBuildings, bool bReadTIN, bool bSaveOtherTags)
                : base()
            {
                m_MetadataReceiver = metaReceiver;
                m_GMLStatistics = statistics;
                m_bSaveOtherTags = bSaveOtherTags;
                m_Parent = parent;
                m_AppearanceDataProvider = appearanceDataProvider;
                m_Model = model;

                m_XmlReceiver = xmlreceiver;
                
                // m_bSaveCurrentXML already defaults to false; this only makes it explicit that
                // nothing is saved when there is no XML receiver.
                if (m_XmlReceiver == null)
                {
                    m_bSaveCurrentXML = false;
                }
                m_CurrentXML = new StringBuilder();
                m_PrefixMapping = new Dictionary<string, string>();
                m_ParserChunkReceiver = receiver;

                // curHandler ist der root-Handler
                m_CityModelHandler = new CityModelHandler(m_GMLStatistics, model,this,receiver,metaReceiver,appearanceDataProvider, bReadBuildings, bReadTIN, bSaveOtherTags);
                // The CityModelHandler is the root of the handler chain; StartElement and
                // EndElement move m_curHandler down and back up this chain.
                m_curHandler = m_CityModelHandler;
                m_curHandler.resetHandler(m_curHandler, m_Model, m_Model.QName);
            }

            public override void EndDocument()
            {
                try
                {
                    if (m_ParserChunkReceiver != null)
                    {
                        // The last chunk has to be flushed here because the receiver only gets
                        // chunks when a flush happens during parsing.
                        if (m_Model.CityObjects.Count > 0)
                        {
                            // check results
                            if (!ImplicitGeometryPool.AllInstancesHaveMappedPrototypes(m_Model))
                            {
                                if (System.Diagnostics.Debugger.IsAttached)
                                {
                                    System.Diagnostics.Debugger.Break();
                                }
                            }
                            // The last chunk which was not yet "flushed" because the parser didn't hit an implicit geometry element.
                            m_Model.FlushCityObjects();
                        }

                        // Appearance data left over after parsing is handed on, one chunk per
                        // member with entries, then cleared so that the same data is not sent
                        // twice.
                        if (m_Model.m_AppearanceMembers != null)
                        {
                            foreach (AppearanceMember member in m_Model.m_AppearanceMembers)
                            {
                                if (member.SurfaceDataMembers.Count > 0)
                                {
                                    m_ParserChunkReceiver.OnAppearanceChunkParsed(member);
                                    member.SurfaceDataMembers.Clear();
                                }
                            }
                        }

                        m_ParserChunkReceiver.OnModelReady(m_Model);
                    }
                    if (m_XmlReceiver != null)
                    {
                        m_XmlReceiver.OnEndDocument();
                    }
                }
                finally
                {
                    // Runs even when a receiver throws, so the implicit-geometry state of this
                    // model is always released.
                    ImplicitGeometryPool.EndModel(m_Model); // liquidate!
                }
            }

            public override void StartElement(string uri,  String localname, String qname, IAttributes attrs)
            {
                // wird für die StringBuilder-Nutzung benötigt
                if (m_GMLStatistics.XMLElements == 0)
                {
                    // A root element other than CityModel stops the parse at once through the
                    // reader, without an exception from this handler.
                    if (localname != "CityModel")
                    {
                        this.m_Parent.Abort();
                        return;
                    }
                    if (m_XmlReceiver != null)
                    {
                        string sNamespaces = string.IsNullOrEmpty(m_Model.Namespaces) ? "" : " " + m_Model.Namespaces;
                        string sAttributes = SimpleGMLHandler.saveAttributes(attrs);
                        string sXMLStart = "<CityModel" + sNamespaces + sAttributes + ">";

                        m_XmlReceiver.OnRootParsed(sXMLStart);
                    }
                }
                var qname2 = qname;
                // srsName values are collected only from GML-namespace elements; each distinct
                // value is recorded once.
                if (attrs != null && attrs.Length > 0 && uri == "http://www.opengis.net/gml")
                {
                    for (int i = 0; i < attrs.Length; i++)
                    {
                        var name = attrs.GetLocalName(i);
                        if (name == "srsName")
                        {
                            var srsName = attrs.GetValue(i);
                            if (!m_Model.SrsNames.Contains(srsName))
                            {
                                m_Model.SrsNames.Add(srsName);
                            }
                        }
                    }
                }

                m_GMLStatistics.XMLElements++;
                // The current handler returns the handler for the child, which can be itself, so
                // m_curHandler always points at the innermost open element.
                m_curHandler = m_curHandler.StartElement(uri, localname, qname2, attrs);

                // The element is saved after the handler ran, because the handler may switch
                // saving on through SaveXML for an element that starts an object.
                if (m_bSaveCurrentXML)
                {
                    AddThisStartElement(uri,localname,qname2,attrs);
                }
            }

            public override void EndElement(string uri,  String localname,  String qname)
            {
                try
                {
                    // True means the current handler's element is closed, so control goes back to
                    // the parent handler.
                    bool bReleaseHandler = m_curHandler.EndElement(uri, localname, qname);
                    if (bReleaseHandler)
                    {
                        if (this.m_curHandler.m_Switcher != null)
                        {
                            // A handler with a switcher ends saving through SaveXML(false), which
                            // hands the collected section to the receiver; otherwise the closing
                            // tag is only appended.
                            this.m_curHandler.m_Switcher.SaveXML(false);
                        }
                        else if (m_bSaveCurrentXML)
                        {
                            AddThisEndElement(uri,localname,qname);
                        }

                        m_curHandler = this.m_curHandler.ParentHandler;
                    }
                    else if (m_bSaveCurrentXML)
                    {
                        AddThisEndElement(uri, localname, qname);
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // ist hier ein bissel doppelt in Bezug auf Expat.Abort und den Threadabbruch
                }
                catch (Exception x)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break(); // Pech: xml-Daten sind verloren: die Debugposition wird ja automatisch hierhin gesetzt.
                    }
                    throw;
                }
            }

            /// <summary>
            /// Reicht den Zeicheninhalt an den aktuellen Handler weiter und sichert ihn bei Bedarf.
            /// </summary>
            /// <param name="chars">inhalt eines Elements oder teilinhalt</param>
            /// <param name="start">übergeben an child-Handler</param>
            /// <param name="length">übergeben an child-Handler</param>
            public override void Characters(char[] chars, int start, int length)
            {
                try
                {
                    // SAX may deliver an element's text in several pieces; each piece is forwarded
                    // and appended as it comes.
                    m_curHandler.Characters(chars, start, length);
                    if (m_bSaveCurrentXML)
                    {
                        m_CurrentXML.Append(System.Security.SecurityElement.Escape(new string(chars, start, length)));
                    }
                }
                catch (Exception x)
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        System.Diagnostics.Debugger.Break();
                    }
                    throw x;
                }
            }

            /// <summary>
            /// Hilfsmethode für Bugfixing per Hand in der MELLAZO.
            /// </summary>
            /// <param name="chars"></param>
            /// <param name="start"></param>
            /// <param name="length"></param>
            [System.Diagnostics.Conditional("DEBUG")]
            private void DebugCountLines(char[] chars, int start, int length)
            {
                for (int i = start; i < start + length; i++)
                {
                    if (chars[i] == '\n')
                    {
                        DebugXMLLine++;
                    }
                }
            }

            /// <summary>
            /// Registriert ein Namensraum-Präfix und sichert die Namensraumdeklaration bei Bedarf für die Ausgabe.
            /// </summary>
            /// <param name="prefix">prefix Namensraum prefix (für Namensraummapping um Geschwindigkeit zu gewinnen und Fehleranfälligkeit zu reduzieren)</param>
            /// <param name="uri">uri Namensraum uri</param>
            public override void StartPrefixMapping(string prefix, string uri)
            {
                // Only the first URI for a prefix is kept; a later redeclaration of the same
                // prefix in a nested scope is ignored.
                if (string.IsNullOrEmpty(uri) || m_PrefixMapping.ContainsKey(prefix))
                {
                    return;
                }

                m_PrefixMapping[prefix] = uri;
                if (uri == "http://www.opengis.net/melnono/appearance/1.0" && m_AppearanceDataProvider != null)
                {
                    m_AppearanceDataProvider.AppearancePrefix = prefix;
                }
                else if (uri == "http://www.opengis.net/gml" && m_AppearanceDataProvider != null)
                {
                    m_AppearanceDataProvider.GMLPrefix = prefix;
                }
                // The xmlns declarations are collected into m_sNamespaces, which is written into
                // the root tag passed to OnRootParsed.
                if (m_bSaveOtherTags || m_XmlReceiver != null)
                {
                    string sNamespace = "xmlns";
                    if (prefix.Length > 0)
                    {
                        sNamespace += ":" + prefix + "=\"";
                    }
                    else
                    {
                        sNamespace += "=\"";
                    }
                    sNamespace += uri + "\"";
                    if (m_Model.m_sNamespaces == null)
                    {
                        m_Model.m_sNamespaces = "\t" + sNamespace;
                    }
                    else
                    {
                        m_Model.m_sNamespaces += "\n\t\t\t" + sNamespace;
                    }
                }
            }

            public override void StartDocument()
            {
                base.StartDocument();
                if (m_MetadataReceiver != null)
                {
                    // The dictionary is handed over by reference; prefixes registered later in
                    // StartPrefixMapping still show up in it.
                    m_MetadataReceiver.SetNamespaces(m_PrefixMapping);
                }
            }

            /// <summary>
            /// Wenn du was nicht gespeichert haben willst, dann lass aber mindestens ' ' als Underkant an StringBuilder! 
            /// Das wird zumindest im CityObjectHandler.EndObject() genutzt. Einfach rausnehmen, wenn ihr das anders macht.
            /// </summary>
            /// <param name="bSave">true, wenn Geparstes als XML-Datei gesichert werden soll (wenn die Property im StringBuilder gesetzt ist), false wenn nicht mehr gezeichnet werden soll.</param>
            public void SaveXML(bool bSave)
            {
                if (m_XmlReceiver == null)
                {
                    return;
                }
                // Only the change from saving to not saving sends a section; SaveXML(true) while
                // already saving keeps what has been collected.
                if (m_bSaveCurrentXML && !bSave && m_XmlReceiver != null)
                {
                    if ((m_CurrentXML.Length > 0) || (m_CurrentXML_FileDump != null))
                    {
                        // The section belongs to the last city object added, or, for a group, to
                        // the last group member, because that is the object being parsed.
                        CityObjectMember currObj = m_Model.CityObjects[m_Model.CityObjects.Count - 1];
                        if (currObj is CityObjectGroup)
                        {
                            CityObjectGroup cog = (CityObjectGroup)currObj;
                            GroupMember gm = cog.GroupMember[cog.GroupMember.Count - 1];
                            currObj = gm.GMLObject;
                        }
                        // Objects without a gml:id get "NOGMLID_" plus a new GUID, so each section
                        // the receiver gets has a key.
                        if (string.IsNullOrEmpty(currObj.ID))
                        {
                            currObj.m_ID = m_NoIDPrefix + Guid.NewGuid().ToString();
                        }

                        if (XMLMode() == XML_SAVEMODE.StringBuilder)
                        {
                            m_XmlReceiver.OnXMLPartParsed(m_CurrentXML.ToString(), currObj.ID, true);
                            m_CurrentXML = new StringBuilder();
                        }
                        else
                        {
                            System.Diagnostics.Debug.Assert(XMLMode() == XML_SAVEMODE.FileStream);

                            // flush StringBuilder
                            m_CurrentXML_FileDumpWriter.Write(m_CurrentXML.ToString());
                            m_CurrentXML = new StringBuilder();
                            // mit XML-Datei-Postfix abschließen
                            m_CurrentXML_FileDumpWriter.Write(m_XmlReceiver.GetXMLPostPart());
                            m_CurrentXML_FileDumpWriter.Flush();
                            // Rewound so that the receiver reads the file from the start.
                            m_CurrentXML_FileDump.Position = 0;
                            m_XmlReceiver.OnXMLPartParsed(m_CurrentXML_FileDump, currObj.ID,false);
                            m_CurrentXML_FileDumpWriter.Close();
                            m_CurrentXML_FileDump.Close();
                            m_CurrentXML_FileDump.Dispose();
                            // The temporary file exists only while the receiver is called; the
                            // receiver has to be done with the stream when the call returns.
                            File.Delete(m_CurrentXML_FileDump.Name);
                            m_CurrentXML_FileDump = null;
                            m_CurrentXML_FileDumpWriter = null;
                            if (m_ParserChunkReceiver != null && ImplicitGeometryPool.AllInstancesHaveMappedPrototypes(m_Model))
                            {
                                m_Model.FlushCityObjects();
                            }
                        }
                        m_CurrentXML_FileDump = null;
                    }
                }
                this.m_bSaveCurrentXML = bSave;
            }

            private static string saveAttributes(IAttributes attrs)
            {
                // Returns null rather than an empty string when there are no attributes; callers
                // then append nothing.
                if (attrs == null || attrs.Length == 0)
                {
                    return null;
                }
                StringBuilder ret = new StringBuilder(100);
                for (int i = 0; i < attrs.Length; i++)
                {
                    ret.Append(" ");
                    // Attribute values are written with XML special characters escaped.
                    ret.Append(attrs.GetQName(i) + "=\"" + System.Security.SecurityElement.Escape(attrs.GetValue(i)) + "\"");
                }
                return ret.ToString();
            }


            /// <summary>
            /// zum Sichern des XML-Contents
            /// </summary>
            /// <param name="uri"></param>
            /// <param name="localname"></param>
            /// <param name="qname"></param>
            /// <param name="attrs"></param>
            public void AddThisStartElement(string uri, string localname, string qname, IAttributes attrs)
            {
                m_CurrentXML.Append("<");
                m_CurrentXML.Append(qname);
                string sAttributes=null;
                if ((sAttributes = saveAttributes(attrs)) != null)
                {
                    m_CurrentXML.Append(sAttributes);
                }
                m_CurrentXML.Append(">");
            }
            /// <summary>
            /// zum Sichern des XMl-Contents
            /// </summary>
            /// <param name="uri"></param>
            /// <param name="localname"></param>
            /// <param name="qname"></param>
            public void AddThisEndElement(string uri, string localname, string qname)
            {
                m_CurrentXML.Append("</");
                m_CurrentXML.Append(qname);
                m_CurrentXML.Append(">");
                // When the section in memory passes the threshold, it moves to a temporary file
                // that starts with the receiver's prefix.
                if (XMLMode() == XML_SAVEMODE.StringBuilder && m_CurrentXML.Length > XML_SAVEMODE_THRESHOLD)
                {
                    // VORSICHT: wir nutzen CityModel/CityObject für m_CurrentXml für CityModel im 1. Schritt! Wir müssen aber wissen welches CityObject geschrieben wird.
                    int iLast = m_Model.CityObjects.Count-1;
                    CityObjectMember lastObj = m_Model.CityObjects[iLast];
                    m_Model.CityObjects.RemoveAt(iLast);
                    if (m_ParserChunkReceiver != null && ImplicitGeometryPool.AllInstancesHaveMappedPrototypes(m_Model))
                    {
                        m_Model.FlushCityObjects();
                    }
                    m_Model.CityObjects.Add(lastObj);
                    // Wechsele in den 'Stream'-Modus
                    string sXmlFile= Path.GetTempFileName();
                    m_CurrentXML_FileDump = new FileStream(sXmlFile, FileMode.Create);
                    m_CurrentXML_FileDumpWriter = new StreamWriter(m_CurrentXML_FileDump);
                    m_CurrentXML_FileDumpWriter.Write(m_XmlReceiver.GetXMLPrePart());
                }
                // In file mode the buffer is emptied to disk each time it reaches the threshold,
                // so memory stays at about 5 MiB per section.
                if (XMLMode() == XML_SAVEMODE.FileStream && m_CurrentXML.Length >= XML_SAVEMODE_THRESHOLD)
                {
                    m_CurrentXML_FileDumpWriter.Write(m_CurrentXML.ToString());
                    m_CurrentXML_FileDumpWriter.Flush();
                    // The capacity is reserved once at the threshold size so the buffer does not
                    // grow again step by step for each following block.
                    if (m_CurrentXML.Capacity < XML_SAVEMODE_THRESHOLD)
                    {
                        m_CurrentXML = new StringBuilder(XML_SAVEMODE_THRESHOLD);
                    }
                    else
                    {
                        m_CurrentXML.Remove(0, m_CurrentXML.Length);
                    }
                }

            }

            private XML_SAVEMODE XMLMode()
            {
                // The mode is derived from whether the temporary file is open, so opening or
                // clearing that field is what switches the mode.
                return m_CurrentXML_FileDump == null ? XML_SAVEMODE.StringBuilder : XML_SAVEMODE.FileStream;
            }
        }
    }
}
