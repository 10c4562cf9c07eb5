/*
 * Turns an XML document describing compact city geometry into a graph of Shared.XML objects by
 * walking the base class's XmlReader, with one recursive-descent method per element type.
 * Read12_CompactCityGeometry checks the root and hands off to Read11, which reads the tile list
 * through Read10; Read10 calls Read9 once per tile, and Read9 calls the readers for the geometry
 * box, overlapping boxes (block and tile references), geometry parts and ID bindings. Every method
 * shares the same Reader and the name fields filled in by InitIDs, so InitIDs must run before any
 * read. Each method returns with the reader just past its own element's end tag, which is what
 * lets the caller's loop carry on with the next sibling. Repeated children are collected in
 * growable buffers and trimmed at the end, single-valued members are guarded by per-call flags,
 * and anything unexpected goes to the base class's unknown-node handling.
 */
namespace Shared.Xml.CompactCityGeometry {
    
    
    /// <summary>
    /// Holds no state besides the atomised names; all position and progress live in the base
    /// class's Reader, so one instance reads one document at a time.
    /// </summary>
    public class XmlSerializationReaderCompactCityGeometry : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Each idN_ field holds a name string added to the reader's NameTable by InitIDs, and
        /// every LocalName and NamespaceURI test below compares against these fields; until InitIDs
        /// has run they are null, no element would match, and the root check would throw.
        /// </summary>
        private string id16_Bind;
        
        private string id3_use32BitIndices;
        
        private string id8_Tile;
        
        private string id32_Height;
        
        private string id22_Textured;
        
        private string id21_GeometryPart;
        
        private string id33_Depth;
        
        private string id19_SurfaceID;
        
        private string id9_IndexX;
        
        private string id18_BuildingID;
        
        private string id26_MinIndex;
        
        private string id17_StartIndex;
        
        private string id31_Width;
        
        private string id28_BlockReference;
        
        private string id6_BlockIndexZ;
        
        private string id13_OverlappingGeometryBoxes;
        
        private string id24_TextureSize;
        
        private string id1_CompactCityGeometry;
        
        private string id4_TileList;
        
        private string id10_IndexZ;
        
        /// <summary>
        /// Used as the namespace in every element and attribute match, and as both the name and the
        /// namespace an xsi:type must carry to be accepted.
        /// </summary>
        private string id2_Item;
        
        private string id11_VerticeCount;
        
        private string id27_NumVertices;
        
        private string id7_BlockSize;
        
        private string id29_TileReference;
        
        private string id30_CenterPoint;
        
        private string id25_FaceCount;
        
        private string id5_BlockIndexX;
        
        private string id12_GeometryBox;
        
        private string id15_IDBindings;
        
        private string id20_Count;
        
        private string id23_TextureOffset;
        
        private string id14_GeometryPartList;

        /// <summary>
        /// Public entry point. MoveToContent positions the reader on the first content node, and
        /// that node must be an element named CompactCityGeometry in the expected namespace. A root
        /// element with another name throws. If the reader is not on an element at all, for example
        /// at the end of an empty input, the node goes to UnknownNode and null is returned. The
        /// result is typed object, so callers cast it to Shared.XML.CompactCityGeometry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object Read12_CompactCityGeometry() {
            object o = null;
            // MoveToContent passes over the XML declaration, whitespace, comments and processing
            // instructions, so the test below sees the root element and not the prolog.
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                if (((Reader.LocalName == this.id1_CompactCityGeometry) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // isNullable false means an xsi:nil on the root is not honoured. checkType
                    // true means an xsi:type on the root is validated by Read11.
                    o = this.Read11_CompactCityGeometry(false, true);
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                this.UnknownNode(null, "http://www.visualizing.org/CityEngine:CompactCityGeometry");
            }
            return ((object)(o));
        }
        
        /// <summary>
        /// Builds the root object from two optional children, use32BitIndices and TileList, which
        /// may appear in either order. The root takes no attributes of its own. The xsi:type check
        /// runs before anything is created, and every reader below repeats it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.CompactCityGeometry Read11_CompactCityGeometry(bool isNullable, bool checkType) {
            // Read while the reader is still on the start tag, before ReadNull and the attribute
            // loop, because both the type and the nil marker are attributes of the current
            // element.
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            // Only callers that pass isNullable true honour xsi:nil, and in this reader only the
            // Bind entries are read that way. ReadNull consumes a nil element, so the early return
            // below leaves the reader correctly placed past it.
            if (isNullable) {
                isNull = this.ReadNull();
            }
            // An xsi:type is accepted only when both its name and its namespace equal id2_Item;
            // any other type name throws CreateUnknownTypeException before an object is built. An
            // element with no xsi:type skips this check.
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            // Members the document never sets keep whatever values the Shared.XML constructor
            // gives them.
            Shared.XML.CompactCityGeometry o = new Shared.XML.CompactCityGeometry();
            // paramsRead[i] becomes true once member i has been set, here 0 for use32BitIndices
            // and 1 for TileList. A second element with the same name then fails its match and
            // falls through to UnknownNode, so the first occurrence wins instead of being
            // overwritten.
            bool[] paramsRead = new bool[2];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // Namespace declarations are passed over, and any other attribute on the root is
                // reported as unknown.
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)));
                }
            }
            // Returns from the attribute list to the element node; IsEmptyElement and
            // ReadStartElement both need the reader positioned on the element itself.
            Reader.MoveToElement();
            // A self-closing root is consumed whole, and both members keep their constructor
            // values.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            // Steps inside the element; MoveToContent then skips whitespace and comments ahead of
            // the first child.
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // These counters are handed to CheckReaderCount at the end of each pass so that it can
            // detect a loop in which the reader stops moving forward.
            int whileIterations0 = 0;
            int readerCount0 = this.ReaderCount;
            // Children are read until this element's end tag. Testing for None stops the loop when
            // the input ends before the end tag arrives.
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && (Reader.LocalName == this.id3_use32BitIndices)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // ReadElementString consumes the whole child element and returns its text.
                        // XmlConvert.ToBoolean accepts the XML Schema forms true, false, 1 and 0
                        // and throws FormatException on anything else, such as yes.
                        o.use32BitIndices = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && (Reader.LocalName == this.id4_TileList)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Read10 consumes the whole TileList element, including its end tag, and
                        // returns the built object.
                        o.TileList = this.Read10_TileList(false, true);
                        paramsRead[1] = true;
                    }
                    else {
                        // Elements with other names, repeats of a child already read, and
                        // non-element content such as stray text all end up here. UnknownNode
                        // raises the serializer's unknown-node events and moves past the node; the
                        // string lists the children expected at this level.
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:use32BitIndices, http://w" +
                                "ww.visualizing.org/CityEngine/CompactCityGeometry:TileList");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:use32BitIndices, http://w" +
                            "ww.visualizing.org/CityEngine/CompactCityGeometry:TileList");
                }
                // Skips whitespace after each child so that the loop test sees the next element or
                // the end tag.
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes the root's end tag, leaving the reader after the document element.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a TileList. The block position and size come from integer attributes BlockIndexX,
        /// BlockIndexZ and BlockSize, and the body holds any number of Tile elements, which are
        /// gathered into the CCGTile array in document order. An attribute that is absent leaves
        /// the constructor's value, and a non-integer value throws from XmlConvert.ToInt32.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.TileList Read10_TileList(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.TileList o = new Shared.XML.TileList();
            // a_1 is a growable buffer and ca_1 is the number of tiles stored so far. The buffer
            // may be longer than ca_1 until ShrinkArray trims it to size.
            Shared.XML.CCGTile[] a_1 = null;
            int ca_1 = 0;
            bool[] paramsRead = new bool[4];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // Attributes are matched by local name and namespace. Unlike the root, TileList
                // carries real data in its attributes.
                if (((!paramsRead[1] 
                            && (Reader.LocalName == this.id5_BlockIndexX)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // XmlConvert.ToInt32 parses with the invariant culture. A value outside the
                    // Int32 range, such as 3000000000, throws OverflowException instead of
                    // wrapping.
                    o.BlockIndexX = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[1] = true;
                }
                else if (((!paramsRead[2] 
                            && (Reader.LocalName == this.id6_BlockIndexZ)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    o.BlockIndexZ = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[2] = true;
                }
                else if (((!paramsRead[3] 
                            && (Reader.LocalName == this.id7_BlockSize)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    o.BlockSize = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[3] = true;
                }
                else if (!this.IsXmlnsAttribute(Reader.Name)) {
                    // Unrecognised attributes other than namespace declarations are reported to
                    // UnknownNode along with the three expected names.
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:BlockIndexX, http://www." +
                            "visualizing.org/CityEngine/CompactCityGeometry:BlockIndexZ, http://www.visualiz" +
                            "ing.org/CityEngine/CompactCityGeometry:BlockSize");
                }
            }
            // Back on the element so that the empty-element test below applies to TileList and not
            // to its last attribute.
            Reader.MoveToElement();
            // With a self-closing TileList, a_1 is still null. ShrinkArray called with isNullable
            // true then returns null, so CCGTile ends up null rather than an empty array, and
            // callers must allow for that.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                o.CCGTile = ((Shared.XML.CCGTile[])(this.ShrinkArray(a_1, ca_1, typeof(Shared.XML.CCGTile), true)));
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations5 = 0;
            int readerCount5 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((Reader.LocalName == this.id8_Tile) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // EnsureArrayIndex returns the buffer, grown first if ca_1 has reached its
                        // length, so the store below always has room.
                        a_1 = ((Shared.XML.CCGTile[])(this.EnsureArrayIndex(a_1, ca_1, typeof(Shared.XML.CCGTile))));
                        // The post-increment stores the tile at the current count and then
                        // advances it. With three Tile elements ca_1 takes the values 0, 1 and 2
                        // in turn and ends at 3.
                        a_1[ca_1++] = this.Read9_CCGTile(false, true);
                    }
                    else {
                        // Only Tile children are expected; anything else is skipped without
                        // breaking the tile count.
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:Tile");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:Tile");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations5, ref readerCount5);
            }
            // ShrinkArray copies the first ca_1 entries into an array of exactly that length, so
            // three tiles give a three-element CCGTile. With no tiles the property becomes null,
            // as in the empty-element case.
            o.CCGTile = ((Shared.XML.CCGTile[])(this.ShrinkArray(a_1, ca_1, typeof(Shared.XML.CCGTile), true)));
            // Consumes the TileList end tag, leaving Read11's loop at the root's next child.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Tile element. It takes no attributes and up to seven kinds of child: the
        /// integers IndexX, IndexZ and VerticeCount, the nested GeometryBox,
        /// OverlappingGeometryBoxes and GeometryPartList structures, and IDBindings. The first six
        /// are single-valued and guarded by paramsRead; IDBindings has no guard.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.CCGTile Read9_CCGTile(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.CCGTile o = new Shared.XML.CCGTile();
            // The bindings list is created up front whenever the constructor left it null, so even
            // a tile without bindings comes back with an empty list, unlike the array members
            // elsewhere, which end up null when they have no entries.
            if ((o.IDBindings == null)) {
                o.IDBindings = new System.Collections.Generic.List<Shared.XML.IDBinding>();
            }
            System.Collections.Generic.List<Shared.XML.IDBinding> a_8 = o.IDBindings;
            // Indices 0 to 5 guard the six single-valued children in the order they are tested
            // below.
            bool[] paramsRead = new bool[7];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // A tile has no recognised attributes; any attribute other than a namespace
                // declaration is reported as unknown.
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            // A self-closing Tile returns with only the bindings list set here; every other member
            // keeps its default.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations6 = 0;
            int readerCount6 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && (Reader.LocalName == this.id9_IndexX)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // The child's text is parsed as Int32. An empty IndexX element yields an
                        // empty string, which XmlConvert.ToInt32 rejects with FormatException.
                        o.IndexX = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && (Reader.LocalName == this.id10_IndexZ)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.IndexZ = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && (Reader.LocalName == this.id11_VerticeCount)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.VerticeCount = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] 
                                && (Reader.LocalName == this.id12_GeometryBox)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Nested structures are read by their own methods, each of which returns
                        // with the reader past the child's end tag so that this loop resumes at
                        // the next sibling.
                        o.GeometryBox = this.Read2_GeometryBox(false, true);
                        paramsRead[3] = true;
                    }
                    else if (((!paramsRead[4] 
                                && (Reader.LocalName == this.id13_OverlappingGeometryBoxes)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Read5 fills separate block and tile reference arrays from this one child
                        // element.
                        o.OverlappingGeometryBoxes = this.Read5_OverlappingGeometryBoxes(false, true);
                        paramsRead[4] = true;
                    }
                    else if (((!paramsRead[5] 
                                && (Reader.LocalName == this.id14_GeometryPartList)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Read7 returns the part list with its parts already trimmed into an
                        // array.
                        o.GeometryPartList = this.Read7_GeometryPartList(false, true);
                        paramsRead[5] = true;
                    }
                    else if (((Reader.LocalName == this.id15_IDBindings) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // IDBindings has no paramsRead guard, so each occurrence is read and its
                        // Bind entries are appended to the same list: two IDBindings elements
                        // holding two Bind each give four entries. An IDBindings marked xsi:nil is
                        // consumed by ReadNull and leaves the list as it was, not null.
                        if (!this.ReadNull()) {
                            if ((o.IDBindings == null)) {
                                o.IDBindings = new System.Collections.Generic.List<Shared.XML.IDBinding>();
                            }
                            // a_8_0 refers to the same list object as o.IDBindings, so each Add
                            // below writes straight into the tile's list.
                            System.Collections.Generic.List<Shared.XML.IDBinding> a_8_0 = o.IDBindings;
                            // An empty IDBindings element adds nothing but still counts as read.
                            if (Reader.IsEmptyElement) {
                                Reader.Skip();
                            }
                            else {
                                Reader.ReadStartElement();
                                Reader.MoveToContent();
                                int whileIterations1 = 0;
                                int readerCount1 = this.ReaderCount;
                                while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                                            && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                                    if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                                        // Only Bind children are accepted inside IDBindings; any
                                        // other node goes to UnknownNode with null as the owning
                                        // object.
                                        if (((Reader.LocalName == this.id16_Bind) 
                                                    && (Reader.NamespaceURI == this.id2_Item))) {
                                            if ((a_8_0 == null)) {
                                                Reader.Skip();
                                            }
                                            else {
                                                // Read8 is called with isNullable true, so a Bind
                                                // carrying xsi:nil adds a null entry to the list
                                                // instead of an IDBinding, and users of the list
                                                // must expect nulls.
                                                a_8_0.Add(this.Read8_IDBinding(true, true));
                                            }
                                        }
                                        else {
                                            this.UnknownNode(null, "http://www.visualizing.org/CityEngine/CompactCityGeometry:Bind");
                                        }
                                    }
                                    else {
                                        this.UnknownNode(null, "http://www.visualizing.org/CityEngine/CompactCityGeometry:Bind");
                                    }
                                    Reader.MoveToContent();
                                    this.CheckReaderCount(ref whileIterations1, ref readerCount1);
                                }
                                // Consumes the IDBindings end tag; the outer loop then carries on
                                // with the tile's next child.
                                this.ReadEndElement();
                            }
                        }
                    }
                    else {
                        // Also reached by a second IndexX, GeometryBox or any other guarded child,
                        // which is skipped instead of overwriting the first value.
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:IndexX, http://www.vis" +
                                "ualizing.org/CityEngine/CompactCityGeometry:IndexZ, http://www.visualizing.org" +
                                "/CityEngine/CompactCityGeometry:VerticeCount, http://www.visualizing.org/CityEn" +
                                "gine/CompactCityGeometry:GeometryBox, http://www.visualizing.org/CityEngine/Com" +
                                "pactCityGeometry:OverlappingGeometryBoxes, http://www.visualizing.org/CityEngin" +
                                "e/CompactCityGeometry:GeometryPartList, http://www.visualizing.org/CityEngine/C" +
                                "ompactCityGeometry:IDBindings");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:IndexX, http://www.vis" +
                            "ualizing.org/CityEngine/CompactCityGeometry:IndexZ, http://www.visualizing.org" +
                            "/CityEngine/CompactCityGeometry:VerticeCount, http://www.visualizing.org/CityEn" +
                            "gine/CompactCityGeometry:GeometryBox, http://www.visualizing.org/CityEngine/Com" +
                            "pactCityGeometry:OverlappingGeometryBoxes, http://www.visualizing.org/CityEngin" +
                            "e/CompactCityGeometry:GeometryPartList, http://www.visualizing.org/CityEngine/C" +
                            "ompactCityGeometry:IDBindings");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations6, ref readerCount6);
            }
            // Consumes the Tile end tag so that Read10's loop sees the next Tile or the end of the
            // list.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Bind element whose data sits entirely in attributes: StartIndex as an Int32,
        /// and BuildingID and SurfaceID as strings. Missing attributes leave the constructor's
        /// values, and any child content is reported as unknown.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.IDBinding Read8_IDBinding(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.IDBinding o = new Shared.XML.IDBinding();
            bool[] paramsRead = new bool[3];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // Flags 0 to 2 correspond to StartIndex, BuildingID and SurfaceID, in that order.
                if (((!paramsRead[0] 
                            && (Reader.LocalName == this.id17_StartIndex)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // A non-integer StartIndex throws FormatException, which aborts the entire
                    // read and not just this binding.
                    o.StartIndex = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[0] = true;
                }
                else if (((!paramsRead[1] 
                            && (Reader.LocalName == this.id18_BuildingID)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // Both identifiers are taken verbatim from the attribute values, with no
                    // trimming, parsing or checking that they refer to anything.
                    o.BuildingID = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (((!paramsRead[2] 
                            && (Reader.LocalName == this.id19_SurfaceID)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    o.SurfaceID = Reader.Value;
                    paramsRead[2] = true;
                }
                else if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:StartIndex, http://www." +
                            "visualizing.org/CityEngine/CompactCityGeometry:BuildingID, http://www.visualiz" +
                            "ing.org/CityEngine/CompactCityGeometry:SurfaceID");
                }
            }
            Reader.MoveToElement();
            // The usual self-closing Bind returns here, with the reader already past it.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations7 = 0;
            int readerCount7 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    // Bind defines no child elements, so both branches pass an empty expected list
                    // and every element or text node inside is skipped.
                    this.UnknownNode(((object)(o)), "");
                }
                else {
                    this.UnknownNode(((object)(o)), "");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations7, ref readerCount7);
            }
            // Consumes the end tag of a non-empty Bind so that the IDBindings loop sees the next
            // Bind.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a GeometryPartList: an optional integer Count attribute and any number of
        /// GeometryPart children, collected into the CCGGeometryPart array. Count is stored exactly
        /// as written and is not compared with the number of parts read, so a list declaring Count
        /// 5 with three parts yields Count 5 and a three-element array.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.GeometryPartList Read7_GeometryPartList(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.GeometryPartList o = new Shared.XML.GeometryPartList();
            Shared.XML.CCGGeometryPart[] a_2 = null;
            int ca_2 = 0;
            bool[] paramsRead = new bool[2];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // Only Count is recognised; other attributes other than namespace declarations are
                // reported as unknown.
                if (((!paramsRead[1] 
                            && (Reader.LocalName == this.id20_Count)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // Parsed as Int32 with the invariant culture, so a negative or non-numeric
                    // Count is handled like any other Int32 value or parse failure.
                    o.Count = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[1] = true;
                }
                else if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:Count");
                }
            }
            Reader.MoveToElement();
            // A self-closing list leaves a_2 null, so CCGGeometryPart becomes null, not an empty
            // array.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                o.CCGGeometryPart = ((Shared.XML.CCGGeometryPart[])(this.ShrinkArray(a_2, ca_2, typeof(Shared.XML.CCGGeometryPart), true)));
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations8 = 0;
            int readerCount8 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((Reader.LocalName == this.id21_GeometryPart) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // EnsureArrayIndex grows the buffer whenever ca_2 has reached its length,
                        // so the write below never runs past the end.
                        a_2 = ((Shared.XML.CCGGeometryPart[])(this.EnsureArrayIndex(a_2, ca_2, typeof(Shared.XML.CCGGeometryPart))));
                        // Parts are appended in document order. A part's index in the final array
                        // is its position among the GeometryPart siblings, ignoring any unknown
                        // nodes between them.
                        a_2[ca_2++] = this.Read6_CCGGeometryPart(false, true);
                    }
                    else {
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:GeometryPart");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:GeometryPart");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations8, ref readerCount8);
            }
            // Trimmed to exactly ca_2 entries before the end tag is consumed; with no parts the
            // property becomes null.
            o.CCGGeometryPart = ((Shared.XML.CCGGeometryPart[])(this.ShrinkArray(a_2, ca_2, typeof(Shared.XML.CCGGeometryPart), true)));
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one GeometryPart: a boolean Textured attribute and six optional children.
        /// TextureOffset and TextureSize are Int64 values with Specified companions; StartIndex,
        /// FaceCount, MinIndex and NumVertices are Int32.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.CCGGeometryPart Read6_CCGGeometryPart(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.CCGGeometryPart o = new Shared.XML.CCGGeometryPart();
            // Indices 0 to 5 follow the order of the children tested below, and index 6 records
            // the Textured attribute.
            bool[] paramsRead = new bool[7];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // Textured is the only attribute recognised on a part; others are reported as
                // unknown.
                if (((!paramsRead[6] 
                            && (Reader.LocalName == this.id22_Textured)) 
                            && (Reader.NamespaceURI == this.id2_Item))) {
                    // Accepts true, false, 1 or 0 and throws FormatException on any other text.
                    o.Textured = System.Xml.XmlConvert.ToBoolean(Reader.Value);
                    paramsRead[6] = true;
                }
                else if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:Textured");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations9 = 0;
            int readerCount9 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && (Reader.LocalName == this.id23_TextureOffset)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // The Specified flag is set only when the element is present, which lets
                        // callers tell an absent TextureOffset apart from one written as 0.
                        o.TextureOffsetSpecified = true;
                        // Int64 parsing allows values beyond the Int32 maximum of 2147483647, such
                        // as 5000000000, which the Int32 members here would reject with
                        // OverflowException.
                        o.TextureOffset = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && (Reader.LocalName == this.id24_TextureSize)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.TextureSizeSpecified = true;
                        o.TextureSize = System.Xml.XmlConvert.ToInt64(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && (Reader.LocalName == this.id17_StartIndex)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // StartIndex shares its atomised name with the Bind attribute of the same
                        // name, but on a part it is a child element and is matched as one.
                        o.StartIndex = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] 
                                && (Reader.LocalName == this.id25_FaceCount)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.FaceCount = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else if (((!paramsRead[4] 
                                && (Reader.LocalName == this.id26_MinIndex)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.MinIndex = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else if (((!paramsRead[5] 
                                && (Reader.LocalName == this.id27_NumVertices)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.NumVertices = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[5] = true;
                    }
                    else {
                        // Unknown or repeated children of a part are skipped and the remaining
                        // children are still read.
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:TextureOffset, http://w" +
                                "ww.visualizing.org/CityEngine/CompactCityGeometry:TextureSize, http://www.visua" +
                                "lizing.org/CityEngine/CompactCityGeometry:StartIndex, http://www.visualizing.or" +
                                "g/CityEngine/CompactCityGeometry:FaceCount, http://www.visualizing.org/CityEngi" +
                                "ne/CompactCityGeometry:MinIndex, http://www.visualizing.org/CityEngine/CompactC" +
                                "ityGeometry:NumVertices");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:TextureOffset, http://w" +
                            "ww.visualizing.org/CityEngine/CompactCityGeometry:TextureSize, http://www.visua" +
                            "lizing.org/CityEngine/CompactCityGeometry:StartIndex, http://www.visualizing.or" +
                            "g/CityEngine/CompactCityGeometry:FaceCount, http://www.visualizing.org/CityEngi" +
                            "ne/CompactCityGeometry:MinIndex, http://www.visualizing.org/CityEngine/CompactC" +
                            "ityGeometry:NumVertices");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations9, ref readerCount9);
            }
            // Consumes the GeometryPart end tag so that Read7's loop moves on to the next part.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads OverlappingGeometryBoxes, which has no attributes and holds BlockReference and
        /// TileReference children mixed in any order. Each kind goes into its own buffer, so the
        /// order within each kind is kept while the interleaving between the two kinds is lost.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.OverlappingGeometryBoxes Read5_OverlappingGeometryBoxes(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.OverlappingGeometryBoxes o = new Shared.XML.OverlappingGeometryBoxes();
            // Two independent buffer and count pairs, one for each kind of child.
            Shared.XML.BlockReference[] a_0 = null;
            int ca_0 = 0;
            Shared.XML.TileReference[] a_1 = null;
            int ca_1 = 0;
            bool[] paramsRead = new bool[2];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // Any attribute other than a namespace declaration is reported as unknown.
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                // An empty element sets both arrays to null.
                o.BlockReference = ((Shared.XML.BlockReference[])(this.ShrinkArray(a_0, ca_0, typeof(Shared.XML.BlockReference), true)));
                o.TileReference = ((Shared.XML.TileReference[])(this.ShrinkArray(a_1, ca_1, typeof(Shared.XML.TileReference), true)));
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations10 = 0;
            int readerCount10 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((Reader.LocalName == this.id28_BlockReference) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // For children TileReference, BlockReference, TileReference, this branch
                        // runs once and leaves ca_0 at 1.
                        a_0 = ((Shared.XML.BlockReference[])(this.EnsureArrayIndex(a_0, ca_0, typeof(Shared.XML.BlockReference))));
                        a_0[ca_0++] = this.Read4_BlockReference(false, true);
                    }
                    else if (((Reader.LocalName == this.id29_TileReference) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // For the same sequence this branch runs twice and leaves ca_1 at 2, so
                        // the element yields one block reference and two tile references.
                        a_1 = ((Shared.XML.TileReference[])(this.EnsureArrayIndex(a_1, ca_1, typeof(Shared.XML.TileReference))));
                        a_1[ca_1++] = this.Read3_TileReference(false, true);
                    }
                    else {
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:BlockReference, http://" +
                                "www.visualizing.org/CityEngine/CompactCityGeometry:TileReference");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:BlockReference, http://" +
                            "www.visualizing.org/CityEngine/CompactCityGeometry:TileReference");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations10, ref readerCount10);
            }
            // Both arrays are trimmed to their counts; a kind that never appeared ends up null
            // rather than empty.
            o.BlockReference = ((Shared.XML.BlockReference[])(this.ShrinkArray(a_0, ca_0, typeof(Shared.XML.BlockReference), true)));
            o.TileReference = ((Shared.XML.TileReference[])(this.ShrinkArray(a_1, ca_1, typeof(Shared.XML.TileReference), true)));
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a TileReference made of the integer children IndexX and IndexZ. It is used both
        /// directly inside OverlappingGeometryBoxes and nested inside a BlockReference.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.TileReference Read3_TileReference(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.TileReference o = new Shared.XML.TileReference();
            bool[] paramsRead = new bool[2];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // A tile reference has no recognised attributes; any attribute other than a
                // namespace declaration is reported.
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            // A self-closing TileReference keeps the constructor's index values.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations11 = 0;
            int readerCount11 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && (Reader.LocalName == this.id9_IndexX)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Parsed the same way as the tile's own IndexX; a second IndexX in the
                        // same reference is treated as unknown.
                        o.IndexX = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && (Reader.LocalName == this.id10_IndexZ)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.IndexZ = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else {
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:IndexX, http://www.vis" +
                                "ualizing.org/CityEngine/CompactCityGeometry:IndexZ");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:IndexX, http://www.vis" +
                            "ualizing.org/CityEngine/CompactCityGeometry:IndexZ");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations11, ref readerCount11);
            }
            // Consumes the TileReference end tag and hands control back to whichever reader called
            // it.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a BlockReference: the integer children BlockIndexX and BlockIndexZ plus at most
        /// one nested TileReference. In TileList the block indices are attributes, but here they
        /// are child elements, so the same atomised names are matched against element names
        /// instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.BlockReference Read4_BlockReference(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.BlockReference o = new Shared.XML.BlockReference();
            bool[] paramsRead = new bool[3];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations12 = 0;
            int readerCount12 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && (Reader.LocalName == this.id5_BlockIndexX)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Integer parsing failures throw out of the entire read, not just this
                        // reference.
                        o.BlockIndexX = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && (Reader.LocalName == this.id6_BlockIndexZ)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.BlockIndexZ = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && (Reader.LocalName == this.id29_TileReference)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // Uses the same reader as the top-level tile references; a second
                        // TileReference inside one block is reported as unknown.
                        o.TileReference = this.Read3_TileReference(false, true);
                        paramsRead[2] = true;
                    }
                    else {
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:BlockIndexX, http://www." +
                                "visualizing.org/CityEngine/CompactCityGeometry:BlockIndexZ, http://www.visualiz" +
                                "ing.org/CityEngine/CompactCityGeometry:TileReference");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:BlockIndexX, http://www." +
                            "visualizing.org/CityEngine/CompactCityGeometry:BlockIndexZ, http://www.visualiz" +
                            "ing.org/CityEngine/CompactCityGeometry:TileReference");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations12, ref readerCount12);
            }
            // Consumes the BlockReference end tag so that Read5's loop continues with the next
            // reference.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads a GeometryBox: CenterPoint as raw text, and Width, Height and Depth as decimals.
        /// Children that are missing keep the constructor's values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Shared.XML.GeometryBox Read2_GeometryBox(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = (checkType ? this.GetXsiType() : null);
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (((checkType 
                        && (xsiType != null)) 
                        && ((xsiType.Name != this.id2_Item) 
                        || (xsiType.Namespace != this.id2_Item)))) {
                throw this.CreateUnknownTypeException(xsiType);
            }
            if (isNull) {
                return null;
            }
            Shared.XML.GeometryBox o = new Shared.XML.GeometryBox();
            bool[] paramsRead = new bool[4];
            // find attributes
            while (Reader.MoveToNextAttribute()) {
                // A geometry box has no recognised attributes.
                if (!this.IsXmlnsAttribute(Reader.Name)) {
                    this.UnknownNode(((object)(o)));
                }
            }
            Reader.MoveToElement();
            // A self-closing GeometryBox leaves all four members at their defaults.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations13 = 0;
            int readerCount13 = this.ReaderCount;
            while (((Reader.NodeType != System.Xml.XmlNodeType.EndElement) 
                        && (Reader.NodeType != System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && (Reader.LocalName == this.id30_CenterPoint)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // CenterPoint is stored verbatim and not split into coordinates here, so
                        // any text is accepted and its format has to be checked by whoever parses
                        // it later.
                        o.CenterPoint = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && (Reader.LocalName == this.id31_Width)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        // XmlConvert.ToDecimal parses with the invariant culture, so 12.5 reads
                        // the same under any machine locale, while a comma separator as in 12,5
                        // throws FormatException.
                        o.Width = System.Xml.XmlConvert.ToDecimal(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && (Reader.LocalName == this.id32_Height)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.Height = System.Xml.XmlConvert.ToDecimal(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] 
                                && (Reader.LocalName == this.id33_Depth)) 
                                && (Reader.NamespaceURI == this.id2_Item))) {
                        o.Depth = System.Xml.XmlConvert.ToDecimal(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else {
                        this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:CenterPoint, http://www" +
                                ".visualizing.org/CityEngine/CompactCityGeometry:Width, http://www.visualizing.o" +
                                "rg/CityEngine/CompactCityGeometry:Height, http://www.visualizing.org/CityEngine" +
                                "/CompactCityGeometry:Depth");
                    }
                }
                else {
                    this.UnknownNode(((object)(o)), "http://www.visualizing.org/CityEngine/CompactCityGeometry:CenterPoint, http://www" +
                            ".visualizing.org/CityEngine/CompactCityGeometry:Width, http://www.visualizing.o" +
                            "rg/CityEngine/CompactCityGeometry:Height, http://www.visualizing.org/CityEngine" +
                            "/CompactCityGeometry:Depth");
                }
                Reader.MoveToContent();
                this.CheckReaderCount(ref whileIterations13, ref readerCount13);
            }
            // Consumes the GeometryBox end tag so that Read9's loop continues with the tile's next
            // child.
            this.ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// No read callbacks are registered; every type in this graph is read by the explicit
        /// methods above.
        /// </summary>
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Adds each element and attribute name to the reader's NameTable and keeps the returned
        /// string. The base class calls this during initialisation, before any Read method runs,
        /// and every name comparison above depends on these fields being set.
        /// </summary>
        protected override void InitIDs() {
            this.id16_Bind = Reader.NameTable.Add("Bind");
            this.id3_use32BitIndices = Reader.NameTable.Add("use32BitIndices");
            this.id8_Tile = Reader.NameTable.Add("Tile");
            this.id32_Height = Reader.NameTable.Add("Height");
            this.id22_Textured = Reader.NameTable.Add("Textured");
            this.id21_GeometryPart = Reader.NameTable.Add("GeometryPart");
            this.id33_Depth = Reader.NameTable.Add("Depth");
            this.id19_SurfaceID = Reader.NameTable.Add("SurfaceID");
            this.id9_IndexX = Reader.NameTable.Add("IndexX");
            this.id18_BuildingID = Reader.NameTable.Add("BuildingID");
            this.id26_MinIndex = Reader.NameTable.Add("MinIndex");
            this.id17_StartIndex = Reader.NameTable.Add("StartIndex");
            this.id31_Width = Reader.NameTable.Add("Width");
            this.id28_BlockReference = Reader.NameTable.Add("BlockReference");
            this.id6_BlockIndexZ = Reader.NameTable.Add("BlockIndexZ");
            this.id13_OverlappingGeometryBoxes = Reader.NameTable.Add("OverlappingGeometryBoxes");
            this.id24_TextureSize = Reader.NameTable.Add("TextureSize");
            this.id1_CompactCityGeometry = Reader.NameTable.Add("CompactCityGeometry");
            this.id4_TileList = Reader.NameTable.Add("TileList");
            this.id10_IndexZ = Reader.NameTable.Add("IndexZ");
            // The namespace used by every comparison above, and the only name and namespace an
            // xsi:type may carry.
            this.id2_Item = Reader.NameTable.Add("");
            this.id11_VerticeCount = Reader.NameTable.Add("VerticeCount");
            this.id27_NumVertices = Reader.NameTable.Add("NumVertices");
            this.id7_BlockSize = Reader.NameTable.Add("BlockSize");
            this.id29_TileReference = Reader.NameTable.Add("TileReference");
            this.id30_CenterPoint = Reader.NameTable.Add("CenterPoint");
            this.id25_FaceCount = Reader.NameTable.Add("FaceCount");
            this.id5_BlockIndexX = Reader.NameTable.Add("BlockIndexX");
            this.id12_GeometryBox = Reader.NameTable.Add("GeometryBox");
            this.id15_IDBindings = Reader.NameTable.Add("IDBindings");
            this.id20_Count = Reader.NameTable.Add("Count");
            this.id23_TextureOffset = Reader.NameTable.Add("TextureOffset");
            this.id14_GeometryPartList = Reader.NameTable.Add("GeometryPartList");
        }
    }
}
