/*
 * Turns an XML document whose root element is CompactCityModel, in the namespace
 * Shared.CCF3.CompactCityModel, into a CompactCityModel object graph. The public entry method
 * checks the root and hands it to one private reader per mapped type, and those readers call each
 * other down the tree. Every reader follows the same order: check xsi:type (and xsi:nil when
 * allowed), create the object, read its attributes, return early for an empty element, then loop
 * over child elements until the matching end tag. Names are matched by reference against strings
 * that InitIDs adds to the reader's NameTable, so InitIDs must have run on this same reader before
 * any read. Unknown attributes, unknown elements and repeats of single-valued members go to
 * UnknownNode instead of stopping the read. A wrong root element, an unexpected xsi:type, or text
 * that won't parse as a number or boolean throws.
 */
#pragma warning disable 1591

namespace Shared.CCF3 {
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// The only state the methods share is the Reader cursor and the name-id fields. Each private
    /// Read method starts with the cursor on its element's start tag and leaves it just past that
    /// element's end tag, so the caller's loop can go on with the next sibling.
    /// </summary>
    public class XmlSerializationReaderCompactCityModel : System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Returns the model as object, or null when the first content node is not an element (for
        /// example, input that holds only whitespace or comments). A root element with any other
        /// name or namespace throws instead of returning null.
        /// </summary>
        public object Read13_CompactCityModel() {
            object o = null;
            // MoveToContent skips the XML declaration, whitespace, comments and processing
            // instructions, so NodeType and LocalName describe the real root node.
            Reader.MoveToContent();
            if ((Reader.NodeType == System.Xml.XmlNodeType.Element)) {
                // Both the local name and the namespace must match, and they are compared by
                // reference. A root named CompactCityModel in no namespace is rejected, because
                // its NamespaceURI is not the id2_Item atom.
                if (((object)(Reader.LocalName) == (object)(id1_CompactCityModel) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                    // isNullable is false, so the root is never read as null. checkType is true,
                    // so an xsi:type on the root is checked against the one accepted type name.
                    o = Read12_CompactCityModel(false, true);
                }
                else {
                    // A root element with a different name or namespace stops deserialization with
                    // an exception instead of being skipped.
                    throw CreateUnknownNodeException();
                }
            }
            else {
                // The non-element node is reported with the expected qualified name. o stays null,
                // so the caller gets null back.
                UnknownNode(null, "@Shared.CCF3.CompactCityModel:CompactCityModel");
            }
            return (object)o;
        }
        
        /// <summary>
        /// Builds one CompactCityModel from the element under the cursor. Version is read from an
        /// attribute, and every other member comes from child elements that may appear in any
        /// order. Nested objects are delegated to the Read2–Read11 methods, and collections are
        /// filled in place. When it returns, the cursor is past the closing tag.
        /// </summary>
        private CompactCityModel Read12_CompactCityModel(bool isNullable, bool checkType) {
            // xsi:type is read only when checkType is set. It is read before ReadNull, so the type
            // check still runs on an element that is also marked nil.
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            // The nil check happens only for nullable callers. The entry point passes false, so
            // the root is always materialised.
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            // The type check passes when there is no xsi:type, or when it names id3_Item in the
            // id2_Item namespace. Any other type name throws CreateUnknownTypeException before an
            // object is created.
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            // A nil element returns null before construction, so its attributes and children are
            // never examined.
            if (isNull) return null;
            CompactCityModel o;
            o = new CompactCityModel();
            // Collection members are filled in before any reading. A document that leaves out
            // Addons, GeometryVariants, TerrainTextureVariants, OverlayLayers, CCMHashes or Blocks
            // still produces non-null, empty collections. VariantTypes gets no such default here.
            if ((object)(o.Addons) == null) o.Addons = new System.Collections.Generic.List<string>();
            if ((object)(o.GeometryVariants) == null) o.GeometryVariants = new CompactCityModelModelVariant();
            if ((object)(o.TerrainTextureVariants) == null) o.TerrainTextureVariants = new CompactCityModelModelVariant();
            if ((object)(o.OverlayLayers) == null) o.OverlayLayers = new System.Collections.Generic.List<string>();
            if ((object)(o.CCMHashes) == null) o.CCMHashes = new System.Collections.Generic.List<CCMHash>();
            if ((object)(o.Blocks) == null) o.Blocks = new System.Collections.Generic.List<CompactCityModelBlock>();
            // One flag per member slot, 29 in all. A single-valued member sets its slot once it is
            // read, so a repeat falls through to UnknownNode and the first value is kept. For
            // example, with two SRID elements, the first sets SRID and the second fails the
            // !paramsRead[0] test. Collection slots (3, 7, 8, 14–17) are never set, so repeated
            // wrappers are all processed. Slot 19 is the Version attribute.
            bool[] paramsRead = new bool[29];
            // Walks every attribute on the start tag. Only Version is recognised. Namespace
            // declarations are passed over silently, and every other attribute is reported to
            // UnknownNode.
            while (Reader.MoveToNextAttribute()) {
                // The attribute namespace is tested against id3_Item, while child elements are
                // tested against id2_Item. Attributes and elements therefore follow different
                // namespace rules.
                if (!paramsRead[19] && ((object)(Reader.LocalName) == (object)(id4_Version) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // The Version text is stored exactly as written, with no parsing or
                    // validation.
                    o.Version = Reader.Value;
                    paramsRead[19] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@Version");
                }
            }
            // After the attribute walk the cursor sits on the last attribute. MoveToElement
            // returns it to the start tag, which IsEmptyElement and ReadStartElement both need.
            Reader.MoveToElement();
            // Handles the self-closing form, such as a CompactCityModel element with only a
            // Version attribute. Skip consumes it, and the result carries Version plus the empty
            // default collections.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            // ReadStartElement consumes the start tag. MoveToContent then skips whitespace and
            // comments, so the loop begins on the first child or on the end tag.
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // The iteration counter and the ReaderCount snapshot feed CheckReaderCount at the
            // bottom of the loop, which compares the reader's count with the snapshot to catch a
            // loop that is no longer moving forward.
            int whileIterations0 = 0;
            int readerCount0 = ReaderCount;
            // The loop stops at this element's end tag, or at NodeType None when the input runs
            // out, so truncated input leaves the loop instead of spinning.
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                // Each child is tested against every known member in turn, and the first branch
                // whose name and namespace match (and whose flag is clear) takes it. No element
                // order is enforced.
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id5_SRID) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // ReadElementString consumes the whole child, including its end tag, and
                        // returns its text. XmlConvert.ToInt32 turns "25" into 25, while "2.5"
                        // raises FormatException and a value beyond the Int32 range raises
                        // OverflowException.
                        o.SRID = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id6_Encrypt) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // XmlConvert.ToBoolean follows XML Schema booleans: "true" or "1" gives
                        // true, "false" or "0" gives false, and other spellings such as "True"
                        // throw.
                        o.Encrypt = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id7_RequestSemanticOnLoad) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.RequestSemanticOnLoad = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if ((object)(Reader.LocalName) == (object)(id8_Addons) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            // A wrapper marked xsi:nil is consumed by ReadNull and leaves the
                            // existing (empty by default) list untouched.
                            if (!ReadNull()) {
                                if ((object)(o.Addons) == null) o.Addons = new System.Collections.Generic.List<string>();
                                // Items are appended straight into the object's own list, so
                                // entries from earlier wrappers are kept.
                                System.Collections.Generic.List<string> a_1_0 = o.Addons;
                                // An empty Addons wrapper adds nothing. Skip consumes it, and the
                                // list keeps its current contents.
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations2 = 0;
                                    int readerCount2 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            // Only AddOn children in the model namespace become
                                            // entries. A nil AddOn adds a null entry, which keeps
                                            // positions: a nil AddOn followed by one with text "a"
                                            // gives [null, "a"].
                                            if ((object)(Reader.LocalName) == (object)(id9_AddOn) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if (ReadNull()) {
                                                    a_1_0.Add(null);
                                                }
                                                else {
                                                    a_1_0.Add(Reader.ReadElementString());
                                                }
                                            }
                                            else {
                                                // A foreign element inside the wrapper is reported
                                                // and skipped, and the remaining AddOn items are
                                                // still read.
                                                UnknownNode(null, ":AddOn");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":AddOn");
                                        }
                                        // Moving to content after each item makes whitespace
                                        // between items invisible to the loop test.
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations2, ref readerCount2);
                                    }
                                    // Consumes the Addons end tag so the outer loop continues with
                                    // the next sibling of the wrapper.
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if (!paramsRead[4] && ((object)(Reader.LocalName) == (object)(id10_BoundingBox) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // Nested objects are read with isNullable false, so this child is never
                        // turned into null. The object returned is assigned as it is, and the flag
                        // stops a second BoundingBox from replacing it.
                        o.BoundingBox = Read2_CompactCityModelBoundingBox(false, true);
                        paramsRead[4] = true;
                    }
                    else if (!paramsRead[5] && ((object)(Reader.LocalName) == (object)(id11_StartLocation) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // StartLocation is a single child object, read once. A repeat goes to
                        // UnknownNode through the cleared-flag check.
                        o.StartLocation = Read3_CompactCityModelStartLocation(false, true);
                        paramsRead[5] = true;
                    }
                    else if (!paramsRead[6] && ((object)(Reader.LocalName) == (object)(id12_ModelTransformation) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // Read4_Item reads the ModelTransformation child. Its result is stored
                        // under the same once-only rule as the other single-valued members.
                        o.ModelTransformation = Read4_Item(false, true);
                        paramsRead[6] = true;
                    }
                    else if ((object)(Reader.LocalName) == (object)(id13_GeometryVariants) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                // GeometryVariants is a collection type with Add. Like Addons it
                                // has no flag, so repeated wrappers keep appending to the same
                                // instance.
                                if ((object)(o.GeometryVariants) == null) o.GeometryVariants = new CompactCityModelModelVariant();
                                CompactCityModelModelVariant a_10_0 = o.GeometryVariants;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations8 = 0;
                                    int readerCount8 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            // Each Variant child is read with isNullable true, so
                                            // an xsi:nil Variant adds a null entry instead of an
                                            // object.
                                            if ((object)(Reader.LocalName) == (object)(id14_Variant) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if ((object)(a_10_0) == null) Reader.Skip();
                                                else a_10_0.Add(Read5_Variant(true, true));
                                            }
                                            else {
                                                UnknownNode(null, ":Variant");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":Variant");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations8, ref readerCount8);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if ((object)(Reader.LocalName) == (object)(id15_TerrainTextureVariants) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                // TerrainTextureVariants is handled exactly like GeometryVariants
                                // and uses the same Variant element name, but fills its own
                                // separate instance.
                                if ((object)(o.TerrainTextureVariants) == null) o.TerrainTextureVariants = new CompactCityModelModelVariant();
                                CompactCityModelModelVariant a_16_0 = o.TerrainTextureVariants;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations14 = 0;
                                    int readerCount14 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            // Variants found here go only to
                                            // TerrainTextureVariants. The same element name under
                                            // the other wrapper goes to GeometryVariants.
                                            if ((object)(Reader.LocalName) == (object)(id14_Variant) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if ((object)(a_16_0) == null) Reader.Skip();
                                                else a_16_0.Add(Read5_Variant(true, true));
                                            }
                                            else {
                                                UnknownNode(null, ":Variant");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":Variant");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations14, ref readerCount14);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if (!paramsRead[9] && ((object)(Reader.LocalName) == (object)(id16_HasTextures) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // HasTextures and HasMaterials follow the same boolean rules as Encrypt. A
                        // missing element leaves the member at whatever the constructor gave it.
                        o.HasTextures = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[9] = true;
                    }
                    else if (!paramsRead[10] && ((object)(Reader.LocalName) == (object)(id17_HasMaterials) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.HasMaterials = System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[10] = true;
                    }
                    else if (!paramsRead[11] && ((object)(Reader.LocalName) == (object)(id18_BlockDimension) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // XmlConvert.ToDecimal does not depend on culture: "12.5" gives 12.5m, and
                        // "12,5" throws FormatException.
                        o.BlockDimension = System.Xml.XmlConvert.ToDecimal(Reader.ReadElementString());
                        paramsRead[11] = true;
                    }
                    else if (!paramsRead[12] && ((object)(Reader.LocalName) == (object)(id19_TilesPerBlock) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // TilesPerBlock and SegmentsPerBlock are parsed on their own. Nothing here
                        // checks them against each other or against BlockDimension.
                        o.TilesPerBlock = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[12] = true;
                    }
                    else if (!paramsRead[13] && ((object)(Reader.LocalName) == (object)(id20_SegmentsPerBlock) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.SegmentsPerBlock = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[13] = true;
                    }
                    else if ((object)(Reader.LocalName) == (object)(id21_VariantTypes) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                // A growing local buffer plus a separate count. The buffer may be
                                // longer than the count until ShrinkArray trims it.
                                VariantType[] a_21_0 = null;
                                int a_21_0_ca = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations20 = 0;
                                    int readerCount20 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id22_VariantType) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                // EnsureArrayIndex returns the buffer, or a larger
                                                // copy when the count has reached its length. The
                                                // item then goes at the count, and the count
                                                // increments. A nil VariantType leaves a null slot.
                                                a_21_0 = (VariantType[])EnsureArrayIndex(a_21_0, a_21_0_ca, typeof(VariantType)); a_21_0[a_21_0_ca++] = Read7_VariantType(true, true);
                                            }
                                            else {
                                                UnknownNode(null, ":VariantType");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":VariantType");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations20, ref readerCount20);
                                    }
                                    ReadEndElement();
                                }
                                // ShrinkArray cuts the buffer to exactly the count. isNullable is
                                // false, so an empty or self-closing wrapper gives a zero-length
                                // array rather than null. It sits after the if/else so both forms
                                // assign.
                                o.VariantTypes = (VariantType[])ShrinkArray(a_21_0, a_21_0_ca, typeof(VariantType), false);
                            }
                        }
                    }
                    else if ((object)(Reader.LocalName) == (object)(id23_OverlayLayers) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                if ((object)(o.OverlayLayers) == null) o.OverlayLayers = new System.Collections.Generic.List<string>();
                                // OverlayLayers works like Addons, except that each item element
                                // is called Name.
                                System.Collections.Generic.List<string> a_24_0 = o.OverlayLayers;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations25 = 0;
                                    int readerCount25 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id24_Name) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                // A nil Name adds a null entry, and any other Name
                                                // adds its text, including "" for an empty element.
                                                if (ReadNull()) {
                                                    a_24_0.Add(null);
                                                }
                                                else {
                                                    a_24_0.Add(Reader.ReadElementString());
                                                }
                                            }
                                            else {
                                                UnknownNode(null, ":Name");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":Name");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations25, ref readerCount25);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if ((object)(Reader.LocalName) == (object)(id25_CCMHashes) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                if ((object)(o.CCMHashes) == null) o.CCMHashes = new System.Collections.Generic.List<CCMHash>();
                                // CCMHashes appends across repeated wrappers. Each CCMHash child
                                // is delegated to Read8_CCMHash.
                                System.Collections.Generic.List<CCMHash> a_30_0 = o.CCMHashes;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations30 = 0;
                                    int readerCount30 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id26_CCMHash) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if ((object)(a_30_0) == null) Reader.Skip();
                                                else a_30_0.Add(Read8_CCMHash(true, true));
                                            }
                                            else {
                                                UnknownNode(null, ":CCMHash");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":CCMHash");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations30, ref readerCount30);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if ((object)(Reader.LocalName) == (object)(id27_Blocks) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                if ((object)(o.Blocks) == null) o.Blocks = new System.Collections.Generic.List<CompactCityModelBlock>();
                                // Blocks appends across repeated wrappers. Each Block child is
                                // read by Read9_CompactCityModelBlock and may be null when marked
                                // nil.
                                System.Collections.Generic.List<CompactCityModelBlock> a_33_0 = o.Blocks;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations35 = 0;
                                    int readerCount35 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id28_Block) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if ((object)(a_33_0) == null) Reader.Skip();
                                                else a_33_0.Add(Read9_CompactCityModelBlock(true, true));
                                            }
                                            else {
                                                UnknownNode(null, ":Block");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":Block");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations35, ref readerCount35);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if (!paramsRead[18] && ((object)(Reader.LocalName) == (object)(id29_EntryList) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // EntryList is one nested object holding two entry lists. It is read once,
                        // and a repeat goes to UnknownNode.
                        o.EntryList = Read11_CompactCityModelEntryList(false, true);
                        paramsRead[18] = true;
                    }
                    else if (!paramsRead[20] && ((object)(Reader.LocalName) == (object)(id30_UUID) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // String members take the element text unchanged. An empty element gives
                        // "", not null.
                        o.UUID = Reader.ReadElementString();
                        paramsRead[20] = true;
                    }
                    else if (!paramsRead[21] && ((object)(Reader.LocalName) == (object)(id31_Owner) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.Owner = Reader.ReadElementString();
                        paramsRead[21] = true;
                    }
                    else if (!paramsRead[22] && ((object)(Reader.LocalName) == (object)(id32_ConversionDateTime) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // ConversionDateTime stays raw text. No date parsing happens here, so any
                        // content is accepted.
                        o.ConversionDateTime = Reader.ReadElementString();
                        paramsRead[22] = true;
                    }
                    else if (!paramsRead[23] && ((object)(Reader.LocalName) == (object)(id33_CityModelName) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.CityModelName = Reader.ReadElementString();
                        paramsRead[23] = true;
                    }
                    else if (!paramsRead[24] && ((object)(Reader.LocalName) == (object)(id34_CityModelDescription) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.CityModelDescription = Reader.ReadElementString();
                        paramsRead[24] = true;
                    }
                    else if (!paramsRead[25] && ((object)(Reader.LocalName) == (object)(id35_BlocksMaxX) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // The four block index bounds are parsed as Int32 one by one. Nothing here
                        // checks that a minimum does not exceed its maximum.
                        o.BlocksMaxX = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[25] = true;
                    }
                    else if (!paramsRead[26] && ((object)(Reader.LocalName) == (object)(id36_BlocksMinX) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.BlocksMinX = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[26] = true;
                    }
                    else if (!paramsRead[27] && ((object)(Reader.LocalName) == (object)(id37_BlocksMaxZ) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.BlocksMaxZ = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[27] = true;
                    }
                    else if (!paramsRead[28] && ((object)(Reader.LocalName) == (object)(id38_BlocksMinZ) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.BlocksMinZ = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[28] = true;
                    }
                    else {
                        // Reached by unknown elements and by repeats of flagged members. The
                        // string lists the expected names passed to UnknownNode.
                        UnknownNode((object)o, ":SRID, :Encrypt, :RequestSemanticOnLoad, :Addons, :BoundingBox, :StartLocation, :ModelTransformation, :GeometryVariants, :TerrainTextureVariants, :HasTextures, :HasMaterials, :BlockDimension, :TilesPerBlock, :SegmentsPerBlock, :VariantTypes, :OverlayLayers, :CCMHashes, :Blocks, :EntryList, :UUID, :Owner, :ConversionDateTime, :CityModelName, :CityModelDescription, :BlocksMaxX, :BlocksMinX, :BlocksMaxZ, :BlocksMinZ");
                    }
                }
                else {
                    // Non-element nodes between children, such as stray text directly inside the
                    // root, are reported in the same way.
                    UnknownNode((object)o, ":SRID, :Encrypt, :RequestSemanticOnLoad, :Addons, :BoundingBox, :StartLocation, :ModelTransformation, :GeometryVariants, :TerrainTextureVariants, :HasTextures, :HasMaterials, :BlockDimension, :TilesPerBlock, :SegmentsPerBlock, :VariantTypes, :OverlayLayers, :CCMHashes, :Blocks, :EntryList, :UUID, :Owner, :ConversionDateTime, :CityModelName, :CityModelDescription, :BlocksMaxX, :BlocksMinX, :BlocksMaxZ, :BlocksMinZ");
                }
                Reader.MoveToContent();
                // Runs once per loop pass, after MoveToContent, so it sees the reader position
                // that the next pass will start from.
                CheckReaderCount(ref whileIterations0, ref readerCount0);
            }
            // Consumes the CompactCityModel end tag, leaving the cursor where Read13 can return.
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads EntryList, which has two entry collections, ZCPList and ZCTList. It accepts no
        /// attributes. Its two-slot flag array is never set, because both members are collections.
        /// </summary>
        private CompactCityModelEntryList Read11_CompactCityModelEntryList(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelEntryList o;
            o = new CompactCityModelEntryList();
            // Both lists exist even when the document leaves them out, so callers can iterate
            // without a null check.
            if ((object)(o.ZCPList) == null) o.ZCPList = new System.Collections.Generic.List<CompactCityModelEntry>();
            if ((object)(o.ZCTList) == null) o.ZCTList = new System.Collections.Generic.List<CompactCityModelEntry>();
            bool[] paramsRead = new bool[2];
            while (Reader.MoveToNextAttribute()) {
                // EntryList defines no attributes, so every attribute other than a namespace
                // declaration is reported.
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            // A self-closing EntryList returns with both lists empty.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations36 = 0;
            int readerCount36 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Repeated ZCPList wrappers all append to the same list.
                    if ((object)(Reader.LocalName) == (object)(id39_ZCPList) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                if ((object)(o.ZCPList) == null) o.ZCPList = new System.Collections.Generic.List<CompactCityModelEntry>();
                                System.Collections.Generic.List<CompactCityModelEntry> a_5_0 = o.ZCPList;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations38 = 0;
                                    int readerCount38 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            // Both lists use the element name Entry and the same
                                            // reader method. Only the enclosing wrapper decides
                                            // which list an entry joins.
                                            if ((object)(Reader.LocalName) == (object)(id40_Entry) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if ((object)(a_5_0) == null) Reader.Skip();
                                                else a_5_0.Add(Read10_CompactCityModelEntry(true, true));
                                            }
                                            else {
                                                UnknownNode(null, ":Entry");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":Entry");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations38, ref readerCount38);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else if ((object)(Reader.LocalName) == (object)(id41_ZCTList) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                if ((object)(o.ZCTList) == null) o.ZCTList = new System.Collections.Generic.List<CompactCityModelEntry>();
                                // ZCTList mirrors ZCPList: it appends across repeated wrappers and
                                // allows null entries from nil Entry elements.
                                System.Collections.Generic.List<CompactCityModelEntry> a_11_0 = o.ZCTList;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations40 = 0;
                                    int readerCount40 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id40_Entry) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                if ((object)(a_11_0) == null) Reader.Skip();
                                                else a_11_0.Add(Read10_CompactCityModelEntry(true, true));
                                            }
                                            else {
                                                UnknownNode(null, ":Entry");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":Entry");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations40, ref readerCount40);
                                    }
                                    ReadEndElement();
                                }
                            }
                        }
                    }
                    else {
                        UnknownNode((object)o, ":ZCPList, :ZCTList");
                    }
                }
                else {
                    UnknownNode((object)o, ":ZCPList, :ZCTList");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations36, ref readerCount36);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Entry, whose data is entirely in the attributes name, size and cchash. Any
        /// child content is reported as unknown.
        /// </summary>
        private CompactCityModelEntry Read10_CompactCityModelEntry(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelEntry o;
            o = new CompactCityModelEntry();
            bool[] paramsRead = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                // Each attribute is taken at most once through its flag. A repeated attribute name
                // is not well-formed XML anyway, so the flags mostly just select branches.
                if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id42_name) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.name = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id43_size) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // size is parsed with XmlConvert.ToInt64, so values above the Int32 range,
                    // such as 5000000000, are accepted. Non-numeric text throws.
                    o.size = System.Xml.XmlConvert.ToInt64(Reader.Value);
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id44_cchash) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // cchash is kept as the raw attribute text, with no format check.
                    o.cchash = Reader.Value;
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@name, @size, @cchash");
                }
            }
            Reader.MoveToElement();
            // The usual self-closing Entry returns right after its attributes.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations43 = 0;
            int readerCount43 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Entry has no child members, so every child element is reported with an empty
                    // list of expected names.
                    UnknownNode((object)o, "");
                }
                else {
                    // Text or other content inside an Entry is reported too, and the attributes
                    // already read stay on the object.
                    UnknownNode((object)o, "");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations43, ref readerCount43);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Block. IndexX and IndexY come from attributes, and BlockMinY and BlockMaxY
        /// from child elements. The flag array is shared: slots 0–1 for the elements, 2–3 for the
        /// attributes.
        /// </summary>
        private CompactCityModelBlock Read9_CompactCityModelBlock(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelBlock o;
            o = new CompactCityModelBlock();
            bool[] paramsRead = new bool[4];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id45_IndexX) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // IndexX and IndexY are parsed as Int32. A missing attribute leaves the
                    // constructor's value.
                    o.IndexX = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[2] = true;
                }
                else if (!paramsRead[3] && ((object)(Reader.LocalName) == (object)(id46_IndexY) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.IndexY = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[3] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@IndexX, @IndexY");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations46 = 0;
            int readerCount46 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id47_BlockMinY) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // XmlConvert.ToSingle does not depend on culture and also accepts "INF",
                        // "-INF" and "NaN". "1.5" gives 1.5f.
                        o.BlockMinY = System.Xml.XmlConvert.ToSingle(Reader.ReadElementString());
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id48_BlockMaxY) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.BlockMaxY = System.Xml.XmlConvert.ToSingle(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else {
                        // A repeated BlockMinY or BlockMaxY lands here, so the first value read is
                        // kept.
                        UnknownNode((object)o, ":BlockMinY, :BlockMaxY");
                    }
                }
                else {
                    UnknownNode((object)o, ":BlockMinY, :BlockMaxY");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations46, ref readerCount46);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one CCMHash from three string attributes, CCM, Hash and Url, stored exactly as
        /// written. Child content is reported as unknown.
        /// </summary>
        private CCMHash Read8_CCMHash(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CCMHash o;
            o = new CCMHash();
            bool[] paramsRead = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id49_CCM) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // No attribute value is validated: an empty Hash or a Url that is not a link
                    // is kept as it stands.
                    o.CCM = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id50_Hash) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.Hash = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id51_Url) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.Url = Reader.Value;
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@CCM, @Hash, @Url");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations49 = 0;
            int readerCount49 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // CCMHash has no child members, so anything inside the element is reported and
                    // skipped.
                    UnknownNode((object)o, "");
                }
                else {
                    UnknownNode((object)o, "");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations49, ref readerCount49);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one VariantType: variantname and an Int32 index from attributes, plus an optional
        /// ObjTypes wrapper holding ObjType children.
        /// </summary>
        private VariantType Read7_VariantType(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            VariantType o;
            o = new VariantType();
            bool[] paramsRead = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id52_variantname) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.variantname = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id53_index) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // index is parsed as a decimal Int32. Text such as "a" throws FormatException.
                    o.index = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@variantname, @index");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations52 = 0;
            int readerCount52 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // ObjTypes has no flag. A second ObjTypes wrapper builds a new array that
                    // replaces the first.
                    if ((object)(Reader.LocalName) == (object)(id54_ObjTypes) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                ObjType[] a_5_0 = null;
                                int a_5_0_ca = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations54 = 0;
                                    int readerCount54 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id55_ObjType) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                // Each ObjType is read recursively by Read6_ObjType
                                                // with isNullable true, so nil children become null
                                                // slots.
                                                a_5_0 = (ObjType[])EnsureArrayIndex(a_5_0, a_5_0_ca, typeof(ObjType)); a_5_0[a_5_0_ca++] = Read6_ObjType(true, true);
                                            }
                                            else {
                                                UnknownNode(null, ":ObjType");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":ObjType");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations54, ref readerCount54);
                                    }
                                    ReadEndElement();
                                }
                                // The array is trimmed to the number of items read, and an empty
                                // wrapper gives a zero-length array.
                                o.ObjTypes = (ObjType[])ShrinkArray(a_5_0, a_5_0_ca, typeof(ObjType), false);
                            }
                        }
                    }
                    else {
                        UnknownNode((object)o, ":ObjTypes");
                    }
                }
                else {
                    UnknownNode((object)o, ":ObjTypes");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations52, ref readerCount52);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one ObjType: name, count and typebits from attributes, plus an optional SubTypes
        /// wrapper whose SubType children are ObjType values read by this same method. The tree can
        /// nest as deep as the XML does, and each level adds one recursion frame.
        /// </summary>
        private ObjType Read6_ObjType(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            ObjType o;
            o = new ObjType();
            bool[] paramsRead = new bool[4];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id42_name) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.name = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id56_count) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // count and typebits are parsed as decimal Int32. Hexadecimal text such as
                    // "0x10" is not accepted and throws.
                    o.count = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[1] = true;
                }
                else if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id57_typebits) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.typebits = System.Xml.XmlConvert.ToInt32(Reader.Value);
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@name, @count, @typebits");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations55 = 0;
            int readerCount55 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    // Only SubTypes is recognised among the children. Any other element inside an
                    // ObjType is reported.
                    if ((object)(Reader.LocalName) == (object)(id58_SubTypes) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                        {
                            if (!ReadNull()) {
                                ObjType[] a_3_0 = null;
                                int a_3_0_ca = 0;
                                if (Reader.IsEmptyElement) {
                                    Reader.Skip();
                                }
                                else {
                                    Reader.ReadStartElement();
                                    Reader.MoveToContent();
                                    int whileIterations57 = 0;
                                    int readerCount57 = ReaderCount;
                                    while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                                        if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                                            if ((object)(Reader.LocalName) == (object)(id59_SubType) && (object)(Reader.NamespaceURI) == (object)(id2_Item)) {
                                                // Recursion point: each SubType runs the full
                                                // ObjType read, including its own SubTypes, before
                                                // the loop goes on to the next sibling.
                                                a_3_0 = (ObjType[])EnsureArrayIndex(a_3_0, a_3_0_ca, typeof(ObjType)); a_3_0[a_3_0_ca++] = Read6_ObjType(true, true);
                                            }
                                            else {
                                                UnknownNode(null, ":SubType");
                                            }
                                        }
                                        else {
                                            UnknownNode(null, ":SubType");
                                        }
                                        Reader.MoveToContent();
                                        CheckReaderCount(ref whileIterations57, ref readerCount57);
                                    }
                                    ReadEndElement();
                                }
                                // As with ObjTypes, a later SubTypes wrapper replaces the array
                                // from an earlier one, and an empty wrapper gives a zero-length
                                // array.
                                o.SubTypes = (ObjType[])ShrinkArray(a_3_0, a_3_0_ca, typeof(ObjType), false);
                            }
                        }
                    }
                    else {
                        UnknownNode((object)o, ":SubTypes");
                    }
                }
                else {
                    UnknownNode((object)o, ":SubTypes");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations55, ref readerCount55);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads one Variant used by both variant collections. Name and TypeBits come from
        /// attributes, and children are reported as unknown.
        /// </summary>
        private CompactCityModelModelVariant.Variant Read5_Variant(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            // Unlike the other readers, the accepted xsi:type name here is id14_Variant rather
            // than id3_Item, still in the id2_Item namespace.
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id14_Variant) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelModelVariant.Variant o;
            o = new CompactCityModelModelVariant.Variant();
            bool[] paramsRead = new bool[2];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id24_Name) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.Name = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id60_TypeBits) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    // TypeBits is kept as text here, while ObjType parses its typebits as Int32.
                    // The two are not converted into each other.
                    o.TypeBits = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@Name, @TypeBits");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations58 = 0;
            int readerCount58 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    UnknownNode((object)o, "");
                }
                else {
                    UnknownNode((object)o, "");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations58, ref readerCount58);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads ModelTransformation: OriginTranslation and UpDirection as raw strings, and
        /// GeoOrientation as Int32. It accepts no attributes.
        /// </summary>
        private CompactCityModelModelTransformation Read4_Item(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelModelTransformation o;
            o = new CompactCityModelModelTransformation();
            bool[] paramsRead = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations59 = 0;
            int readerCount59 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id61_OriginTranslation) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // OriginTranslation keeps its text as written. Any coordinate format
                        // inside it is not parsed here.
                        o.OriginTranslation = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id62_GeoOrientation) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // GeoOrientation must be decimal Int32 text, and a fractional value such
                        // as "90.5" throws.
                        o.GeoOrientation = System.Xml.XmlConvert.ToInt32(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id63_UpDirection) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.UpDirection = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else {
                        UnknownNode((object)o, ":OriginTranslation, :GeoOrientation, :UpDirection");
                    }
                }
                else {
                    UnknownNode((object)o, ":OriginTranslation, :GeoOrientation, :UpDirection");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations59, ref readerCount59);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads StartLocation: a type attribute (slot 2) and Position and Direction child elements
        /// (slots 0 and 1), all kept as strings.
        /// </summary>
        private CompactCityModelStartLocation Read3_CompactCityModelStartLocation(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelStartLocation o;
            o = new CompactCityModelStartLocation();
            bool[] paramsRead = new bool[3];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id64_type) && (object)(Reader.NamespaceURI) == (object)(id3_Item))) {
                    o.type = Reader.Value;
                    paramsRead[2] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, "@type");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations60 = 0;
            int readerCount60 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id65_Position) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // Position and Direction are stored as raw text, so their inner format is
                        // the caller's concern.
                        o.Position = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id66_Direction) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.Direction = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else {
                        UnknownNode((object)o, ":Position, :Direction");
                    }
                }
                else {
                    UnknownNode((object)o, ":Position, :Direction");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations60, ref readerCount60);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Reads BoundingBox: CenterPoint as raw text, and Width, Depth and Height as floats parsed
        /// without regard to culture. It accepts no attributes.
        /// </summary>
        private CompactCityModelBoundingBox Read2_CompactCityModelBoundingBox(bool isNullable, bool checkType) {
            System.Xml.XmlQualifiedName xsiType = checkType ? GetXsiType() : null;
            bool isNull = false;
            if (isNullable) isNull = ReadNull();
            if (checkType) {
            if (xsiType == null || ((object)((System.Xml.XmlQualifiedName)(xsiType)).Name == (object)(id3_Item) && (object)((System.Xml.XmlQualifiedName)(xsiType)).Namespace == (object)(id2_Item))) {
            }
            else
                throw CreateUnknownTypeException(((System.Xml.XmlQualifiedName)(xsiType)));
            }
            if (isNull) return null;
            CompactCityModelBoundingBox o;
            o = new CompactCityModelBoundingBox();
            bool[] paramsRead = new bool[4];
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations61 = 0;
            int readerCount61 = ReaderCount;
            while (Reader.NodeType != System.Xml.XmlNodeType.EndElement && Reader.NodeType != System.Xml.XmlNodeType.None) {
                if (Reader.NodeType == System.Xml.XmlNodeType.Element) {
                    if (!paramsRead[0] && ((object)(Reader.LocalName) == (object)(id67_CenterPoint) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // CenterPoint is not split or parsed here. The single string is assigned
                        // as it is.
                        o.CenterPoint = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (!paramsRead[1] && ((object)(Reader.LocalName) == (object)(id68_Width) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        // Width, Depth and Height each accept one occurrence. A non-numeric value
                        // throws FormatException and ends the whole deserialization.
                        o.Width = System.Xml.XmlConvert.ToSingle(Reader.ReadElementString());
                        paramsRead[1] = true;
                    }
                    else if (!paramsRead[2] && ((object)(Reader.LocalName) == (object)(id69_Depth) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.Depth = System.Xml.XmlConvert.ToSingle(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (!paramsRead[3] && ((object)(Reader.LocalName) == (object)(id70_Height) && (object)(Reader.NamespaceURI) == (object)(id2_Item))) {
                        o.Height = System.Xml.XmlConvert.ToSingle(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else {
                        UnknownNode((object)o, ":CenterPoint, :Width, :Depth, :Height");
                    }
                }
                else {
                    UnknownNode((object)o, ":CenterPoint, :Width, :Depth, :Height");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations61, ref readerCount61);
            }
            ReadEndElement();
            return o;
        }
        
        /// <summary>
        /// Registers nothing, so no callbacks are available during reading.
        /// </summary>
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// Each name-id field holds the instance stored in Reader.NameTable. The Read methods
        /// compare Reader.LocalName and Reader.NamespaceURI against these by reference, so they are
        /// null, and match nothing, until InitIDs runs.
        /// </summary>
        string id47_BlockMinY;
        string id17_HasMaterials;
        string id6_Encrypt;
        string id3_Item;
        string id18_BlockDimension;
        string id23_OverlayLayers;
        string id64_type;
        string id68_Width;
        string id19_TilesPerBlock;
        string id25_CCMHashes;
        string id53_index;
        string id36_BlocksMinX;
        string id59_SubType;
        string id50_Hash;
        string id38_BlocksMinZ;
        string id49_CCM;
        string id54_ObjTypes;
        string id20_SegmentsPerBlock;
        string id61_OriginTranslation;
        string id28_Block;
        string id52_variantname;
        string id48_BlockMaxY;
        string id1_CompactCityModel;
        string id31_Owner;
        string id66_Direction;
        string id41_ZCTList;
        string id44_cchash;
        string id37_BlocksMaxZ;
        string id5_SRID;
        string id70_Height;
        string id33_CityModelName;
        string id4_Version;
        string id24_Name;
        string id55_ObjType;
        string id57_typebits;
        string id40_Entry;
        string id60_TypeBits;
        string id9_AddOn;
        string id27_Blocks;
        string id7_RequestSemanticOnLoad;
        string id63_UpDirection;
        string id35_BlocksMaxX;
        string id11_StartLocation;
        string id10_BoundingBox;
        string id58_SubTypes;
        string id16_HasTextures;
        string id42_name;
        string id21_VariantTypes;
        string id45_IndexX;
        string id30_UUID;
        string id32_ConversionDateTime;
        string id34_CityModelDescription;
        string id43_size;
        /// <summary>
        /// The namespace every child element must carry, and the namespace required of an accepted
        /// xsi:type.
        /// </summary>
        string id2_Item;
        string id46_IndexY;
        string id8_Addons;
        string id15_TerrainTextureVariants;
        string id69_Depth;
        string id39_ZCPList;
        string id67_CenterPoint;
        string id51_Url;
        string id13_GeometryVariants;
        string id12_ModelTransformation;
        string id65_Position;
        string id29_EntryList;
        string id62_GeoOrientation;
        string id56_count;
        string id26_CCMHash;
        string id14_Variant;
        string id22_VariantType;
        
        /// <summary>
        /// NameTable.Add returns the instance already stored for equal text, or stores and returns
        /// the new one. That makes each field the same object the reader reports for matching
        /// names, which is what lets the reference comparisons work. It has to use the table of the
        /// reader being read.
        /// </summary>
        protected override void InitIDs() {
            id47_BlockMinY = Reader.NameTable.Add(@"BlockMinY");
            id17_HasMaterials = Reader.NameTable.Add(@"HasMaterials");
            id6_Encrypt = Reader.NameTable.Add(@"Encrypt");
            id3_Item = Reader.NameTable.Add(@"");
            id18_BlockDimension = Reader.NameTable.Add(@"BlockDimension");
            id23_OverlayLayers = Reader.NameTable.Add(@"OverlayLayers");
            id64_type = Reader.NameTable.Add(@"type");
            id68_Width = Reader.NameTable.Add(@"Width");
            id19_TilesPerBlock = Reader.NameTable.Add(@"TilesPerBlock");
            id25_CCMHashes = Reader.NameTable.Add(@"CCMHashes");
            id53_index = Reader.NameTable.Add(@"index");
            id36_BlocksMinX = Reader.NameTable.Add(@"BlocksMinX");
            id59_SubType = Reader.NameTable.Add(@"SubType");
            id50_Hash = Reader.NameTable.Add(@"Hash");
            id38_BlocksMinZ = Reader.NameTable.Add(@"BlocksMinZ");
            id49_CCM = Reader.NameTable.Add(@"CCM");
            id54_ObjTypes = Reader.NameTable.Add(@"ObjTypes");
            id20_SegmentsPerBlock = Reader.NameTable.Add(@"SegmentsPerBlock");
            id61_OriginTranslation = Reader.NameTable.Add(@"OriginTranslation");
            id28_Block = Reader.NameTable.Add(@"Block");
            id52_variantname = Reader.NameTable.Add(@"variantname");
            id48_BlockMaxY = Reader.NameTable.Add(@"BlockMaxY");
            id1_CompactCityModel = Reader.NameTable.Add(@"CompactCityModel");
            id31_Owner = Reader.NameTable.Add(@"Owner");
            id66_Direction = Reader.NameTable.Add(@"Direction");
            id41_ZCTList = Reader.NameTable.Add(@"ZCTList");
            id44_cchash = Reader.NameTable.Add(@"cchash");
            id37_BlocksMaxZ = Reader.NameTable.Add(@"BlocksMaxZ");
            id5_SRID = Reader.NameTable.Add(@"SRID");
            id70_Height = Reader.NameTable.Add(@"Height");
            id33_CityModelName = Reader.NameTable.Add(@"CityModelName");
            id4_Version = Reader.NameTable.Add(@"Version");
            id24_Name = Reader.NameTable.Add(@"Name");
            id55_ObjType = Reader.NameTable.Add(@"ObjType");
            id57_typebits = Reader.NameTable.Add(@"typebits");
            id40_Entry = Reader.NameTable.Add(@"Entry");
            id60_TypeBits = Reader.NameTable.Add(@"TypeBits");
            id9_AddOn = Reader.NameTable.Add(@"AddOn");
            id27_Blocks = Reader.NameTable.Add(@"Blocks");
            id7_RequestSemanticOnLoad = Reader.NameTable.Add(@"RequestSemanticOnLoad");
            id63_UpDirection = Reader.NameTable.Add(@"UpDirection");
            id35_BlocksMaxX = Reader.NameTable.Add(@"BlocksMaxX");
            id11_StartLocation = Reader.NameTable.Add(@"StartLocation");
            id10_BoundingBox = Reader.NameTable.Add(@"BoundingBox");
            id58_SubTypes = Reader.NameTable.Add(@"SubTypes");
            id16_HasTextures = Reader.NameTable.Add(@"HasTextures");
            id42_name = Reader.NameTable.Add(@"name");
            id21_VariantTypes = Reader.NameTable.Add(@"VariantTypes");
            id45_IndexX = Reader.NameTable.Add(@"IndexX");
            id30_UUID = Reader.NameTable.Add(@"UUID");
            id32_ConversionDateTime = Reader.NameTable.Add(@"ConversionDateTime");
            id34_CityModelDescription = Reader.NameTable.Add(@"CityModelDescription");
            id43_size = Reader.NameTable.Add(@"size");
            id2_Item = Reader.NameTable.Add(@"Shared.CCF3.CompactCityModel");
            id46_IndexY = Reader.NameTable.Add(@"IndexY");
            id8_Addons = Reader.NameTable.Add(@"Addons");
            id15_TerrainTextureVariants = Reader.NameTable.Add(@"TerrainTextureVariants");
            id69_Depth = Reader.NameTable.Add(@"Depth");
            id39_ZCPList = Reader.NameTable.Add(@"ZCPList");
            id67_CenterPoint = Reader.NameTable.Add(@"CenterPoint");
            id51_Url = Reader.NameTable.Add(@"Url");
            id13_GeometryVariants = Reader.NameTable.Add(@"GeometryVariants");
            id12_ModelTransformation = Reader.NameTable.Add(@"ModelTransformation");
            id65_Position = Reader.NameTable.Add(@"Position");
            id29_EntryList = Reader.NameTable.Add(@"EntryList");
            id62_GeoOrientation = Reader.NameTable.Add(@"GeoOrientation");
            id56_count = Reader.NameTable.Add(@"count");
            id26_CCMHash = Reader.NameTable.Add(@"CCMHash");
            id14_Variant = Reader.NameTable.Add(@"Variant");
            id22_VariantType = Reader.NameTable.Add(@"VariantType");
        }
        
        /// <summary>
        /// Sets nothing. Reader and the name ids must be in place before Read13_CompactCityModel is
        /// called.
        /// </summary>
        public XmlSerializationReaderCompactCityModel() {
        }
    }
}

#pragma warning restore 1591
