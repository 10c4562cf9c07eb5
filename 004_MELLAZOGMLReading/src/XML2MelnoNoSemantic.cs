/*
 * Turns one parsed XML fragment into a semantic object, optionally wrapped in the document header
 * and footer and with appearance XML spliced in. OnRootParsed must run first, because it builds
 * the header and footer strings that OnXMLPartParsed appends when bAppendPreAndPostPart is set;
 * until then both are null. Text flows through ITextContainer, which has two forms: an in-memory
 * StringBuilder and a pair of input and output streams. SubString on either form makes a view that
 * shares the source and holds only a start and a length. Appending such a view copies just that
 * range into the output container. The finished output is handed to MelnoNoSemantic,
 * MelnoNozipSemantic or MelnoNozipsecSemantic depending on the zip and encrypt flags.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;

using MELLAZO.GMLParser;
using Shared.Classes;
using ISemantic = MelnoNo.Shared.Common_Interfaces.ISemantic;

namespace MELLAZO.GMLReading
{
    public class XML2MelnoNoSemantic
    {
        #region Writers
        /// <summary>
        /// Lets OnXMLPartParsed and the merge step run unchanged on in-memory text and on streams.
        /// Positions are character indexes in the StringBuilder form and byte offsets in the stream
        /// form.
        /// </summary>
        public interface ITextContainer
        {
            ITextContainer Append(string text);
            ITextContainer Append(ITextContainer text);

            /// <summary>
            /// Returns a new, empty output container of the same kind; the stream form reuses the
            /// same two streams.
            /// </summary>
            ITextContainer CreateContainerWriter();

            int IndexOf(string c, int startIndex, int len);
            int IndexOf(char c, int startIndex, int len);
            char GetChar(int i);
            ITextContainer SubString(int start, int len);
            int Length { get; }

            void Flush();
            /// <summary>
            /// The StringBuilder form returns a string and the stream form returns the output
            /// Stream, so callers cast to match the container type.
            /// </summary>
            object GetXML();
        }

        /// <summary>
        /// A container built with the public constructor sets m_start and m_len to Int32.MinValue
        /// to mean the whole builder. A SubString view shares the same StringBuilder and stores a
        /// real start and length.
        /// </summary>
        public class SBTextContainer : ITextContainer
        {
            #region Fields
            StringBuilder sb;
            int m_start;
            int m_len;
            #endregion

            #region Constructors and methods to create objects
            public SBTextContainer()
            {
                sb = new StringBuilder();
                m_start = Int32.MinValue;
                m_len = Int32.MinValue;
            }
            private SBTextContainer(StringBuilder sb, int start, int len)
            {
                this.sb = sb;
                m_start = start;
                m_len = len;
            }
            public ITextContainer Append(string text)
            {
                sb.Append(text);
                return this;
            }
            /// <summary>
            /// A whole container is copied with ToString. A view is copied in chunks of 1048576
            /// characters through one reusable buffer, so a large range never needs a full-size
            /// string. Any other container type throws.
            /// </summary>
            public ITextContainer Append(ITextContainer text)
            {
                if (text is SBTextContainer)
                {
                    SBTextContainer sbc = (SBTextContainer)text;

                    if (sbc.m_start == Int32.MinValue) sb.Append(sbc.sb.ToString());
                    else
                    {
                        Char[] cA = new char[1048576];

                        for (int i = sbc.m_start; i < sbc.m_start + sbc.Length; i += 1048576)
                        {
                            int copyLen = 1048576;
                            // The last chunk is cut short; e.g. a view at start 10 with length
                            // 2,500,000 copies chunks at 10 and 1,048,586 in full, then 402,848
                            // characters at 2,097,162.
                            if (i + 1048576 > sbc.m_start + sbc.Length) copyLen = sbc.Length + sbc.m_start - i;
                            sbc.sb.CopyTo(i, cA, 0, copyLen);
                            sb.Append(cA, 0, copyLen);
                        }
                    }
                }
                else
                    throw new System.Exception("Klappt nicht");
                return this;
            }
            public ITextContainer CreateContainerWriter()
            {
                return new SBTextContainer();
            }
            /// <summary>
            /// Scans the whole builder in 4096-character blocks copied out with CopyTo and returns
            /// the first index of c, or -1.
            /// </summary>
            public int IndexOf(char c)
            {
                char[] cA = new char[4096];
                for (int i = 0; i < sb.Length; i += 4096)
                {
                    int copyLen = 4096;
                    if (i + 4096 > sb.Length)
                        copyLen = sb.Length - i;
                    sb.CopyTo(i, cA, 0, copyLen);

                    for (int x = 0; x < copyLen; x++)
                        if (cA[x] == c)
                            return i + x;
                }
                return -1;
            }
            /// <summary>
            /// Nicht fertig implementiert, aber das tun wir auch nicht
            /// </summary>
            public int IndexOf(String s, int startIndex, int count)
            {
                // Each block starts 4096 minus s.Length characters after the previous one, so a
                // match that spans a block boundary lies whole in the next block; e.g. for an
                // 8-character s, blocks start at 0, 4088, 8176. Only blocks that start before
                // count are searched.
                Char[] cs = s.ToCharArray();
                Char[] cA = new char[4096];
                for (int i = startIndex; i < sb.Length && i < count; i += 4096 - cs.Length)
                {
                    int copyLen;
                    if (4096 + i > sb.Length)
                        copyLen = sb.Length - i;
                    else
                        copyLen = 4096;
                    sb.CopyTo(i, cA, 0, copyLen);

                    // x stops at copyLen minus s.Length, so x + y stays inside the copied
                    // characters.
                    for (int x = 0; x <= copyLen - cs.Length; x++)
                    {
                        int y;
                        for (y = 0; y < cs.Length; y++)
                        {
                            if (cs[y] != cA[x + y])
                                break;
                        }
                        if (y == cs.Length)
                            return i + x;
                    }
                }
                return -1;
            }
            /// <summary>
            /// Scans from start to the end of the builder in 4096-character blocks and returns the
            /// absolute index of the first c, or -1.
            /// </summary>
            public int IndexOf(char c, int start, int end)
            {
                char[] cA = new char[4096];
                for (int i = start; i < sb.Length; i += 4096)
                {
                    int copyLen;
                    if (4096 + i > sb.Length)
                        copyLen = sb.Length - i;
                    else
                        copyLen = 4096;
                    sb.CopyTo(i, cA, 0, copyLen);

                    for (int x = 0; x < copyLen; x++)
                        if (cA[x] == c)
                            return i + x;
                }
                return -1;
            }
            /// <summary>
            /// i is an absolute index in the shared builder, so on a view it is not shifted by
            /// m_start.
            /// </summary>
            public char GetChar(int i)
            {
                char[] cA = new char[1];
                sb.CopyTo(i, cA, 0, 1);
                return cA[0];
            }
            /// <summary>
            /// No characters are copied here; start is an absolute index in the builder, and a
            /// later Append of the view copies start through start + len.
            /// </summary>
            public ITextContainer SubString(int start, int len)
            {
                return new SBTextContainer(sb, start, len);
            }
            #endregion

            #region Properties
            /// <summary>
            /// A view reports its own length; a whole container reports the builder's current
            /// length.
            /// </summary>
            public int Length
            {
                get
                {
                    if (m_len != Int32.MinValue) return m_len;
                    return sb.Length;
                }
            }
            #endregion

            #region Methods
            /// <summary>
            /// The StringBuilder form keeps no buffer, so there is nothing to flush.
            /// </summary>
            public void Flush() { }

            public object GetXML()
            {
                return sb.ToString();
            }
            #endregion
        }
        /// <summary>
        /// Input is decoded from inStream by a StreamReader, and output goes to outStream through a
        /// StreamWriter; positions and lengths are byte offsets in inStream. A SubString view keeps
        /// only the streams and its start and length, with no reader or writer of its own.
        /// </summary>
        public class StreamTextContainer : ITextContainer
        {
            #region Fields
            Stream inStream;
            Stream outStream;

            StreamReader inReader;
            StreamWriter outWriter;

            int m_start;
            int m_len;
            #endregion

            #region Constructors and methods to create objects
            public StreamTextContainer(Stream inStream, Stream outStream)
            {
                this.inStream = inStream;
                this.outStream = outStream;
                inReader = new StreamReader(this.inStream);
                outWriter = new StreamWriter(this.outStream);

                m_start = Int32.MinValue;
                m_len = Int32.MinValue;
            }
            private StreamTextContainer(Stream inStream, Stream outStream, int start, int len)
            {
                this.inStream = inStream;
                this.outStream = outStream;
                m_start = start;
                m_len = len;
            }
            /// <summary>
            /// Flushes and closes the writer and the output stream; setting outWriter to null turns
            /// any later call into a no-op.
            /// </summary>
            public void Close()
            {
                if (outWriter != null)
                {
                    outWriter.Flush();
                    outWriter.Close();
                    outStream.Close();
                    outWriter = null;
                }
            }
            public ITextContainer Append(string text)
            {
                outWriter.Write(text);
                return this;
            }
            /// <summary>
            /// The writer is flushed first so that text already written reaches outStream before
            /// raw bytes are copied after it. A whole container copies its inStream; a view seeks
            /// to m_start and copies m_len bytes.
            /// </summary>
            public ITextContainer Append(ITextContainer text)
            {
                if (text is StreamTextContainer)
                {
                    StreamTextContainer stc = (StreamTextContainer)text;
                    if (stc.m_start == Int32.MinValue)
                    {
                        outWriter.Flush();
                        MelnoNo.Shared.Tools.CopyStream(stc.inStream, outStream);
                    }
                    else
                    {
                        outWriter.Flush();

                        stc.inStream.Position = stc.m_start;
                        MelnoNo.Shared.Tools.CopyStream(stc.inStream, outStream, stc.m_len);
                    }
                }
                else
                    throw new System.Exception("Klappt nicht");
                return this;
            }
            public ITextContainer CreateContainerWriter()
            {
                return new StreamTextContainer(inStream, outStream);
            }
            /// <summary>
            /// Rewinds the input once and reads blocks of 4096 characters, discarding the reader's
            /// buffer before each read. The result adds the character offset within the block to i,
            /// which grows by 4096 per block.
            /// </summary>
            public int IndexOf(char c)
            {
                char[] cA = new char[4096];
                inStream.Position = 0;
                for (int i = 0; i < inStream.Length; i += 4096)
                {
                    inReader.DiscardBufferedData();
                    inReader.Read(cA, 0, 4096);

                    for (int x = 0; x < 4096; x++)
                    {
                        if (cA[x] == c)
                            return i + x;
                    }
                }
                return -1;
            }
            /// <summary>
            /// Nicht fertig implementiert, aber das tun wir auch nicht
            /// </summary>
            public int IndexOf(String s, int startIndex, int count)
            {
                Char[] cs = s.ToCharArray();
                Char[] cA = new char[4096];
                // Each step advances past the bytes of the first 4096 minus the search length
                // characters, so a match that straddles two blocks is still found.
                for (int i = startIndex; i < inStream.Length && i < count; i += inReader.CurrentEncoding.GetByteCount(cA, 0, 4096 - s.Length))
                {
                    // Dropping the reader's read-ahead before seeking makes ReadBlock decode from
                    // byte i rather than from leftover buffered data.
                    inReader.DiscardBufferedData();
                    inStream.Position = i;
                    inReader.ReadBlock(cA, 0, 4096);

                    // x stays below 4096 minus the search length, so x + y stays inside the block.
                    for (int x = 0; x < 4096 - cs.Length; x++)
                    {
                        int y;
                        for (y = 0; y < cs.Length; y++)
                        {
                            if (cs[y] != cA[x + y]) break;
                        }

                        if (y == cs.Length)
                            return i + inReader.CurrentEncoding.GetByteCount(cA, 0, x);
                    }

                }
                return -1;
            }
            /// <summary>
            /// Seeks once to start and then reads consecutive blocks. i follows the byte position
            /// by adding the encoded size of each 4096-character block, and a hit is returned as a
            /// byte offset in the same way as the string search.
            /// </summary>
            public int IndexOf(char c, int start, int end)
            {
                char[] cA = new char[4096];
                inReader.DiscardBufferedData();
                inStream.Position = start;
                for (int i = start; i < inStream.Length; i += inReader.CurrentEncoding.GetByteCount(cA, 0, 4096))
                {
                    inReader.ReadBlock(cA, 0, 4096);

                    for (int x = 0; x < 4096; x++)
                        if (cA[x] == c)
                            return i + inReader.CurrentEncoding.GetByteCount(cA, 0, x);
                }
                return -1;
            }
            /// <summary>
            /// Seeks to byte i and decodes one character, so i has to fall on the first byte of a
            /// character in the reader's encoding.
            /// </summary>
            public char GetChar(int i)
            {
                char[] cA = new char[1];
                inReader.DiscardBufferedData();
                inStream.Position = i;
                inReader.Read(cA, 0, 1);
                return cA[0];
            }
            /// <summary>
            /// The view keeps a byte start and length in the same streams; nothing is read or
            /// copied until it is appended.
            /// </summary>
            public ITextContainer SubString(int start, int len)
            {
                return new StreamTextContainer(inStream, outStream, start, len);
            }
            #endregion

            #region Properties
            public int Length
            {
                get
                {
                    if (m_len != Int32.MinValue) return m_len;
                    // A whole container reports the input length in bytes, cast to int.
                    return (int)inStream.Length;
                }
            }
            #endregion

            #region Methods
            public void Flush()
            {
                outWriter.Flush();
            }
            /// <summary>
            /// The writer is flushed and the output stream rewound, so the caller reads everything
            /// written from its first byte; the same stream object is returned.
            /// </summary>
            public object GetXML()
            {
                outWriter.Flush();
                outStream.Position = 0;
                return outStream;
            }
            #endregion
        }
        #endregion


        #region Fields
        /// <summary>
        /// Optional; when it is null, OnXMLPartParsed skips the appearance merge entirely.
        /// </summary>
        private readonly IAppearanceDataProvider m_AppearanceDataProvider;

        /// <summary>
        /// Both parts stay null until OnRootParsed has run.
        /// </summary>
        private string m_XMLPrePart = null;
        private string m_XMLPostPart = null;
        #endregion


        #region Constructors and methods to create objects
        public XML2MelnoNoSemantic(IAppearanceDataProvider appearanceDataProvider)
        {
            m_AppearanceDataProvider = appearanceDataProvider;
        }
        #endregion


        #region Methods
        /// <summary>
        /// The header holds the XML declaration, the root start tag exactly as given, and an
        /// opening cityObjectMember tag that uses the root's namespace prefix. The matching closing
        /// tags go into m_XMLPostPart.
        /// </summary>
        public void OnRootParsed(string rootElement)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sb.AppendLine(rootElement);

            String prefix = "";
            int xmlFirstBracket = rootElement.IndexOf('<');
            int cityModelFirstIndex = rootElement.IndexOf("CityModel");

            // For "<core:CityModel ...>", '<' is at 0 and "CityModel" at 6, so the prefix is the 5
            // characters "core:". With no prefix the difference is 1, and if "CityModel" is
            // missing the index is -1; in both cases the prefix stays empty.
            if (cityModelFirstIndex - xmlFirstBracket > 1)
                prefix = rootElement.Substring(xmlFirstBracket + 1, cityModelFirstIndex - xmlFirstBracket - 1);

            sb.Append("<").Append(prefix).Append("cityObjectMember>");

            m_XMLPrePart = sb.ToString();
            // The footer closes cityObjectMember first and CityModel second, mirroring the header.
            m_XMLPostPart = "</" + prefix + "cityObjectMember>\n</" + prefix + "CityModel>";
        }

        public string GetXMLPrePart()
        {
            return m_XMLPrePart;
        }

        public string GetXMLPostPart()
        {
            return m_XMLPostPart;
        }

        /// <summary>
        /// Builds the output in a new container of the same kind as xml, wrapped in the header and
        /// footer when requested. Appearance XML is merged in when the provider returns some for
        /// id. The output is then wrapped in a semantic object chosen by bZip and bEncrypt.
        /// </summary>
        public ISemantic OnXMLPartParsed(ITextContainer xml, string id, bool bZip, bool bEncrypt, string password, bool bAppendPreAndPostPart)
        {
            StringBuilder sbAppearance = null;

            if (m_AppearanceDataProvider != null)
            {
                sbAppearance = BuildBuildingAppearance(id);
            }


            // For streams the output container writes to the same outStream that xml's streams
            // use.
            ITextContainer sb = xml.CreateContainerWriter();

            if (sbAppearance == null)
            {
                if (bAppendPreAndPostPart) sb.Append(m_XMLPrePart);
                sb.Append(xml);
                if (bAppendPreAndPostPart) sb.Append(m_XMLPostPart);
            }
            else
            {
                if (bAppendPreAndPostPart) sb.Append(m_XMLPrePart);
                // If the merge fails it writes nothing, so the output then holds only the header
                // and footer, if requested.
                MergeAppearanceInMelnoNoBuilding(sb, xml, sbAppearance, m_AppearanceDataProvider);
                if (bAppendPreAndPostPart) sb.Append(m_XMLPostPart);
            }


            ISemantic semantic;


            // Zip with encrypt gives MelnoNozipsecSemantic with the password. Zip alone gives
            // MelnoNozipSemantic for strings and null for streams. No zip and no encrypt gives
            // MelnoNoSemantic. Encrypt without zip throws NotImplementedException.
            if (bZip)
            {
                if (bEncrypt)
                {
                    // sb came from xml.CreateContainerWriter, so the type of xml decides whether
                    // GetXML is cast to string or to Stream.
                    if (xml is SBTextContainer)
                        semantic = new MelnoNozipsecSemantic((string)sb.GetXML(), id, password);
                    else if (xml is StreamTextContainer)
                        semantic = new MelnoNozipsecSemantic((Stream)sb.GetXML(), id, password);
                    else
                        throw new System.Exception("Should never reach here: OnXMLPartParsed");
                }
                else
                {
                    if (xml is SBTextContainer)
                        semantic = new MelnoNozipSemantic((string)sb.GetXML(), id);
                    else if (xml is StreamTextContainer)
                        semantic = null;
                    else
                        throw new System.Exception("Should never reach here: OnXMLPartParsed");
                }
            }
            else
            {
                if (bEncrypt)
                {
                    throw new System.NotImplementedException("Wir schreiben keine ungezippte Semantik mit Verschlüsselung");
                }
                else
                {
                    if (xml is SBTextContainer)
                        semantic = new MelnoNoSemantic((string)sb.GetXML(), id);
                    else if (xml is StreamTextContainer)
                        semantic = new MelnoNoSemantic((Stream)sb.GetXML(), id);
                    else
                        throw new System.Exception("Should never reach here: OnXMLPartParsed");
                }
            }

            return semantic;
        }


        /// <summary>
        /// Returns null when the provider has nothing for id. Otherwise it writes one
        /// appearanceMember/Appearance block for each non-null collection, each with a fixed gml
        /// name, the theme unless it is "NoTheme", and a surfaceDataMember for every material and
        /// every texture.
        /// </summary>
        private StringBuilder BuildBuildingAppearance(string id)
        {
            try
            {
                BuildingAppearanceCollectionWithTheme[] bacwtArray;
                if (!m_AppearanceDataProvider.TryGetBuildingAppearances(id, out bacwtArray))
                {
                    return null;
                }

                StringBuilder sb = new StringBuilder();
                string appPrefix = m_AppearanceDataProvider.AppearancePrefix;

                foreach (BuildingAppearanceCollectionWithTheme tmp in bacwtArray)
                {
                    if (tmp != null)
                    {
                        sb.Append("<").Append(appPrefix).Append("appearanceMember>").Append(System.Environment.NewLine);
                        sb.Append("<").Append(appPrefix).Append("Appearance>").Append(System.Environment.NewLine);
                        {
                            sb.Append("<").Append(m_AppearanceDataProvider.GMLPrefix).Append("name>")
                                .Append("FeatureAppearance_as_subset_from_original_CityModelAppearance")
                                .Append("</").Append(m_AppearanceDataProvider.GMLPrefix).Append("name>")
                                .Append(System.Environment.NewLine);

                            if (tmp.Theme != "NoTheme")
                            {
                                // SecurityElement.Escape replaces XML special characters such as <
                                // and & in the theme text.
                                sb.Append("<").Append(m_AppearanceDataProvider.GMLPrefix).Append("theme>")
                                    .Append(System.Security.SecurityElement.Escape(tmp.Theme))
                                    .Append("</").Append(m_AppearanceDataProvider.GMLPrefix).Append("theme>")
                                    .Append(System.Environment.NewLine);
                            }

                            // One surface data entry can produce both a material member and a
                            // texture member; a georeferenced texture throws instead.
                            foreach (Pair<SurfaceDataMember, List<SurfaceDataMember.ITargetable>> pair in tmp)
                            {
                                //X3DMaterial
                                if (pair.value1.HasMaterial())
                                {
                                    sb.Append("<").Append(appPrefix).Append("surfaceDataMember>").Append(System.Environment.NewLine);
                                    X3DMaterial x3DMaterial = pair.value1.Material;
                                    x3DMaterial.AppendXMLString(sb, appPrefix);
                                    sb.Append("</").Append(appPrefix).Append("surfaceDataMember>").Append(System.Environment.NewLine);
                                }

                                //ParameterizedTexture
                                if (pair.value1.HasTexture())
                                {
                                    sb.Append("<").Append(appPrefix).Append("surfaceDataMember>").Append(System.Environment.NewLine);
                                    ParameterizedTexture paraTexture = pair.value1.Texture;
                                    paraTexture.AppendXMLString(sb, appPrefix);
                                    sb.Append("</").Append(appPrefix).Append("surfaceDataMember>").Append(System.Environment.NewLine);
                                }

                                if (pair.value1.HasGeoReferencedTexture())
                                {
                                    throw new NotImplementedException("Implementierungsfehler: Gebäude haben keine GeoReferencedTexture");
                                }
                            }
                        }
                        sb.Append("</").Append(appPrefix).Append("Appearance>").Append(System.Environment.NewLine);
                        sb.Append("</").Append(appPrefix).Append("appearanceMember>").Append(System.Environment.NewLine);
                    }
                }

                return sb;
            }
            catch (Exception)
            {
                // Breaks into an attached debugger and then rethrows the same exception to the
                // caller.
                if (Debugger.IsAttached) Debugger.Break();
                throw;
            }
        }

        /// <summary>
        /// Inserts the appearance XML after the last leading GML property of the building, searched
        /// only before the first "exterior", or in the whole fragment when it has none. If an error
        /// occurs, it returns without writing anything to sb, so the fragment is dropped from the
        /// output.
        /// </summary>
        private static void MergeAppearanceInMelnoNoBuilding(ITextContainer sb, ITextContainer xml, StringBuilder xmlAppearance, IAppearanceDataProvider appearanceDataProvider)
        {
            ITextContainer xml1 = null;
            ITextContainer xml2 = null;
            try
            {
                int endFirstGMLPart = xml.IndexOf("exterior", 0, xml.Length);
                if (endFirstGMLPart == -1)
                {
                    if (Debugger.IsAttached) Debugger.Break();
                    endFirstGMLPart = xml.Length;
                }

                // If the fragment has a cityObjectMember wrapper, start moves past the '>' of its
                // opening tag. end is then the '>' of the first tag after start and becomes the
                // split point when no listed property is found.
                int cityObjectMemberPos = xml.IndexOf("cityObjectMember", 0, endFirstGMLPart);
                int start;
                if (cityObjectMemberPos == -1) start = 0;
                else start = xml.IndexOf('>', cityObjectMemberPos, endFirstGMLPart) + 1;

                int end = xml.IndexOf('>', start, endFirstGMLPart);

                // The names are tried from last to first and the first one found ends the search,
                // so a later entry such as "generalizesTo" wins over "boundedBy".
                string[] gmlSearch = new string[] {
						appearanceDataProvider.GMLPrefix + "boundedBy",
						"creationDate",
						"terminationDate",
						"externalReference",
						"generalizesTo",
					};

                int maxPos = -1;
                for (int i = gmlSearch.Length - 1; i >= 0; i--)
                {
                    string searchString = "<" + gmlSearch[i];
                    maxPos = xml.IndexOf(searchString, 0, endFirstGMLPart);
                    if (maxPos != -1)
                    {
                        // pos is one character past the end of the tag name; e.g. "<creationDate"
                        // found at 100 gives pos 100 + 13 + 1 = 114.
                        int pos = maxPos + searchString.Length + 1;

                        char c = xml.GetChar(pos);
                        // A '/' at pos ends the search with maxPos still at this tag's start.
                        if (c == '/')	//Wenn leeres Ding gefunden wurde, Fehler
                            break;

                        string searchString2 = gmlSearch[i];
                        // Otherwise the name is searched again from pos, which finds its closing
                        // tag, so the split comes after that property's closing '>'.
                        maxPos = xml.IndexOf(searchString2, pos, endFirstGMLPart);
                        if (maxPos != -1)
                            break;

                        if (Debugger.IsAttached) Debugger.Break();
                        return;
                    }
                }

                // With no listed property found, the split falls after the first tag's '>'.
                if (maxPos == -1) maxPos = end;
                end = xml.IndexOf('>', maxPos, sb.Length) + 1;

                // xml1 covers characters or bytes 0 up to end; both parts are views into xml, not
                // copies.
                xml1 = xml.SubString(0, end);
                // The second part starts right at the split, directly after the first part's '>'.
                xml2 = xml.SubString(end, xml.Length - end);
            }
            catch (Exception)
            {
                if (Debugger.IsAttached) Debugger.Break();
                return;
            }

            // Output order is the first part, a newline, the appearance XML, then the rest.
            // Flushing after each step pushes buffered text into the stream before the next raw
            // copy appends after it.
            sb.Append(xml1);
            sb.Flush();
            sb.Append(Environment.NewLine);

            sb.Append(xmlAppearance.ToString());
            sb.Flush();

            sb.Append(xml2);
            sb.Flush();
        }
        #endregion

    }
}
