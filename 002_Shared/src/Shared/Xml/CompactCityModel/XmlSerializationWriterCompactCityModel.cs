/*
 * Serializes a CompactCityModel object graph into an XML document by hand-coding each element and
 * attribute. The public entry point opens the document and hands the root object to a chain of
 * private writers, one per type, that call each other in a fixed order. Each writer follows the
 * same pattern: handle null, reject subclasses unless a type attribute is wanted, open the
 * element, write attributes, then write child elements, then close. All element and attribute
 * names come from the string table by index, and every element uses the same namespace argument.
 * Nested lists are written as a wrapper element holding one child per item.
 */
namespace Shared.Xml.CompactCityModel {
    using System;
    using System.Collections;
    using System.Xml.Serialization;
    using System.Xml;
    
    
    public class XmlSerializationWriterCompactCityModel : System.Xml.Serialization.XmlSerializationWriter {
        
        /// <summary>
        /// Entry point: starts the document, then writes either an empty root element (for a null
        /// argument) or the full model. It casts the argument to CompactCityModel, so any other
        /// type throws an InvalidCastException before anything but the document start has been
        /// written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write9_CompactCityModel(object o) {
            this.WriteStartDocument();
            // For null input the root element is still written with the same name and namespace as
            // a real model, so the output always has exactly one root element.
            if ((o == null)) {
                this.WriteEmptyTag(StringProtection.StringTable.Get(728), StringProtection.StringTable.Get(764));
                return;
            }
            // TopLevelElement marks the next element as the document root before Write8 opens it.
            this.TopLevelElement();
            // isNullable false and needType false: the root gets no xsi:nil and no xsi:type, and a
            // subclass of CompactCityModel is rejected inside Write8.
            this.Write8_CompactCityModel(StringProtection.StringTable.Get(728), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModel)(o)), false, false);
        }
        
        /// <summary>
        /// Writes one model as an element named n in namespace ns, with the Version attribute and
        /// then every child in a fixed order; changing the order of these calls changes the order
        /// in the XML.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write8_CompactCityModel(string n, string ns, global::Shared.XML.CompactCityModel o, bool isNullable, bool needType) {
            // With isNullable false, as every caller in this class passes for this type, a null
            // model writes nothing at all.
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            // When no xsi:type will be written, only the exact declared type is accepted; a
            // derived object would otherwise be written as if it were the base type, so it throws
            // instead.
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CompactCityModel))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            // The attribute has to be written straight after the start tag, before any child
            // element, because an XmlWriter cannot add attributes once element content has begun.
            this.WriteAttribute(StringProtection.StringTable.Get(854), "", ((string)(o.Version)));
            this.WriteElementString(StringProtection.StringTable.Get(872), StringProtection.StringTable.Get(764), ((string)(o.OriginalFileName)));
            this.WriteElementString(StringProtection.StringTable.Get(908), StringProtection.StringTable.Get(764), ((string)(o.LicenceAgreement)));
            this.Write2_CompactCityModelBoundingBox(StringProtection.StringTable.Get(944), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelBoundingBox)(o.BoundingBox)), false, false);
            this.WriteElementString(StringProtection.StringTable.Get(970), StringProtection.StringTable.Get(764), ((string)(o.BlockOrigin)));
            // Numeric and flag fields go through XmlConvert, which formats them in
            // culture-independent XML Schema form, so a value like 0.5 is never written as "0,5".
            // The Raw variant writes that text without escaping.
            this.WriteElementStringRaw(StringProtection.StringTable.Get(996), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(o.BlockSize));
            // TileSize is cast to float before formatting, so the written text has float precision
            // even if the property holds a wider type.
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1018), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(((float)(o.TileSize))));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1038), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(o.Textured));
            this.Write3_CompactCityModelStartLocation(StringProtection.StringTable.Get(1058), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelStartLocation)(o.StartLocation)), false, false);
            // A null hash list omits the wrapper element entirely. An empty list still writes the
            // wrapper, with no children, so null and empty stay distinguishable in the output.
            System.Collections.Generic.List<global::Shared.XML.CCMHash> hashes = ((System.Collections.Generic.List<global::Shared.XML.CCMHash>)(o.CCMHashes));
            if ((hashes != null)) {
                this.WriteStartElement(StringProtection.StringTable.Get(1088), StringProtection.StringTable.Get(764), null, false);
                for (int hashIndex = 0; (hashIndex < ((ICollection)(hashes)).Count); hashIndex++) {
                    // Items are written with isNullable true, so a null entry in the list becomes
                    // an element marked xsi:nil rather than being skipped, and the item count is
                    // kept.
                    this.Write4_CCMHash(StringProtection.StringTable.Get(1110), StringProtection.StringTable.Get(764), ((global::Shared.XML.CCMHash)(hashes[hashIndex])), true, false);
                }
                this.WriteEndElement();
            }
            // Blocks follow the same wrapper rule as the hash list: null list means no wrapper,
            // empty list means an empty wrapper.
            System.Collections.Generic.List<global::Shared.XML.CompactCityModelBlock> blocks = ((System.Collections.Generic.List<global::Shared.XML.CompactCityModelBlock>)(o.Blocks));
            if ((blocks != null)) {
                this.WriteStartElement(StringProtection.StringTable.Get(1128), StringProtection.StringTable.Get(764), null, false);
                for (int blockIndex = 0; (blockIndex < ((ICollection)(blocks)).Count); blockIndex++) {
                    this.Write5_CompactCityModelBlock(StringProtection.StringTable.Get(1144), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelBlock)(blocks[blockIndex])), true, false);
                }
                this.WriteEndElement();
            }
            // The file list is written with isNullable false, so a null FileList leaves no element
            // behind.
            this.Write7_CompactCityModelFileList(StringProtection.StringTable.Get(1158), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelFileList)(o.FileList)), false, false);
            this.WriteElementString(StringProtection.StringTable.Get(1178), StringProtection.StringTable.Get(764), ((string)(o.Owner)));
            this.WriteElementString(StringProtection.StringTable.Get(1192), StringProtection.StringTable.Get(764), ((string)(o.UUID)));
            this.WriteElementString(StringProtection.StringTable.Get(1204), StringProtection.StringTable.Get(764), ((string)(o.ConversionDateTime)));
            this.WriteElementString(StringProtection.StringTable.Get(1244), StringProtection.StringTable.Get(764), ((string)(o.CityModelName)));
            this.WriteElementString(StringProtection.StringTable.Get(1274), StringProtection.StringTable.Get(764), ((string)(o.CityModelDescription)));
            // The four block extents are written last, in the order max X, min X, max Z, min Z,
            // without a float cast.
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1318), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(o.BlocksMaxX));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1342), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(o.BlocksMinX));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1366), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(o.BlocksMaxZ));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1390), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(o.BlocksMinZ));
            // Passing the object lets the base class close the element opened for this same
            // object.
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// Writes the file list element: up to four wrapped lists (geometry, buffer, texture,
        /// overlay files) in that order, each with its own wrapper name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write7_CompactCityModelFileList(string n, string ns, global::Shared.XML.CompactCityModelFileList o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CompactCityModelFileList))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            // Each list is written only when non-null. An empty list yields an empty wrapper.
            System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile> geometryFiles = ((System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile>)(o.CompactGeometryFiles));
            if ((geometryFiles != null)) {
                this.WriteStartElement(StringProtection.StringTable.Get(1414), StringProtection.StringTable.Get(764), null, false);
                for (int geometryIndex = 0; (geometryIndex < ((ICollection)(geometryFiles)).Count); geometryIndex++) {
                    // Items in all four lists share one element name, so in the XML only the
                    // enclosing wrapper tells which list a file belongs to.
                    this.Write6_CompactCityModelFile(StringProtection.StringTable.Get(1458), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelFile)(geometryFiles[geometryIndex])), true, false);
                }
                this.WriteEndElement();
            }
            System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile> bufferFiles = ((System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile>)(o.CompactBufferFiles));
            if ((bufferFiles != null)) {
                this.WriteStartElement(StringProtection.StringTable.Get(1470), StringProtection.StringTable.Get(764), null, false);
                for (int bufferIndex = 0; (bufferIndex < ((ICollection)(bufferFiles)).Count); bufferIndex++) {
                    this.Write6_CompactCityModelFile(StringProtection.StringTable.Get(1458), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelFile)(bufferFiles[bufferIndex])), true, false);
                }
                this.WriteEndElement();
            }
            System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile> textureFiles = ((System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile>)(o.CompactTexturesFiles));
            if ((textureFiles != null)) {
                this.WriteStartElement(StringProtection.StringTable.Get(1510), StringProtection.StringTable.Get(764), null, false);
                for (int textureIndex = 0; (textureIndex < ((ICollection)(textureFiles)).Count); textureIndex++) {
                    this.Write6_CompactCityModelFile(StringProtection.StringTable.Get(1458), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelFile)(textureFiles[textureIndex])), true, false);
                }
                this.WriteEndElement();
            }
            System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile> overlayFiles = ((System.Collections.Generic.List<global::Shared.XML.CompactCityModelFile>)(o.CompactOverlayFiles));
            if ((overlayFiles != null)) {
                this.WriteStartElement(StringProtection.StringTable.Get(1554), StringProtection.StringTable.Get(764), null, false);
                for (int overlayIndex = 0; (overlayIndex < ((ICollection)(overlayFiles)).Count); overlayIndex++) {
                    this.Write6_CompactCityModelFile(StringProtection.StringTable.Get(1458), StringProtection.StringTable.Get(764), ((global::Shared.XML.CompactCityModelFile)(overlayFiles[overlayIndex])), true, false);
                }
                this.WriteEndElement();
            }
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// Writes a single file entry as an empty element that carries everything in three
        /// attributes: name, size and cchash.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write6_CompactCityModelFile(string n, string ns, global::Shared.XML.CompactCityModelFile o, bool isNullable, bool needType) {
            // Called only with isNullable true from the file list writer, so a null entry produces
            // an xsi:nil element.
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CompactCityModelFile))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            this.WriteAttribute(StringProtection.StringTable.Get(1596), "", ((string)(o.name)));
            // Size is formatted with XmlConvert so the attribute text does not depend on the
            // current culture.
            this.WriteAttribute(StringProtection.StringTable.Get(1608), "", System.Xml.XmlConvert.ToString(o.size));
            this.WriteAttribute(StringProtection.StringTable.Get(1620), "", ((string)(o.cchash)));
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// Writes one block: its X and Z indices as attributes, then its minimum and maximum Y as
        /// child elements. The attributes must come first, before any child element is started.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write5_CompactCityModelBlock(string n, string ns, global::Shared.XML.CompactCityModelBlock o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CompactCityModelBlock))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            this.WriteAttribute(StringProtection.StringTable.Get(1636), "", System.Xml.XmlConvert.ToString(o.IndexX));
            this.WriteAttribute(StringProtection.StringTable.Get(1652), "", System.Xml.XmlConvert.ToString(o.IndexZ));
            // Both Y bounds are cast to float before formatting. For example, a stored value of
            // 12.5 is written as "12.5".
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1668), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(((float)(o.BlockMinY))));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1690), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(((float)(o.BlockMaxY))));
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// Writes one hash entry as an element with two string attributes, CCM and Hash, and no
        /// child content.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write4_CCMHash(string n, string ns, global::Shared.XML.CCMHash o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CCMHash))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            this.WriteAttribute(StringProtection.StringTable.Get(1712), "", ((string)(o.CCM)));
            this.WriteAttribute(StringProtection.StringTable.Get(1722), "", ((string)(o.Hash)));
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// Writes the start location: a type attribute, then Position and Direction as text child
        /// elements in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write3_CompactCityModelStartLocation(string n, string ns, global::Shared.XML.CompactCityModelStartLocation o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CompactCityModelStartLocation))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            // Attribute first, as the XmlWriter requires, before Position and Direction open
            // element content.
            this.WriteAttribute(StringProtection.StringTable.Get(1734), "", ((string)(o.type)));
            this.WriteElementString(StringProtection.StringTable.Get(1746), StringProtection.StringTable.Get(764), ((string)(o.Position)));
            this.WriteElementString(StringProtection.StringTable.Get(1766), StringProtection.StringTable.Get(764), ((string)(o.Direction)));
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// Writes the bounding box: a CenterPoint text element followed by width, height and depth,
        /// each cast to float and formatted by XmlConvert.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Write2_CompactCityModelBoundingBox(string n, string ns, global::Shared.XML.CompactCityModelBoundingBox o, bool isNullable, bool needType) {
            if ((o == null)) {
                if (isNullable) {
                    this.WriteNullTagLiteral(n, ns);
                }
                return;
            }
            if ((needType == false)) {
                System.Type t = o.GetType();
                if ((t != typeof(global::Shared.XML.CompactCityModelBoundingBox))) {
                    throw this.CreateUnknownTypeException(((object)(o)));
                }
            }
            this.WriteStartElement(n, ns, ((object)(o)), false, null);
            if (needType) {
                this.WriteXsiType(null, StringProtection.StringTable.Get(764));
            }
            this.WriteElementString(StringProtection.StringTable.Get(1788), StringProtection.StringTable.Get(764), ((string)(o.CenterPoint)));
            // XmlConvert writes special float values in XML Schema form, for example positive
            // infinity as "INF".
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1814), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(((float)(o.Width))));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1828), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(((float)(o.Height))));
            this.WriteElementStringRaw(StringProtection.StringTable.Get(1844), StringProtection.StringTable.Get(764), System.Xml.XmlConvert.ToString(((float)(o.Depth))));
            this.WriteEndElement(((object)(o)));
        }
        
        /// <summary>
        /// No type-specific callbacks are registered; every type is handled by the explicit Write
        /// methods above.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InitCallbacks() {
        }
        
        /// <summary>
        /// The constructor runs the module initializer before the writer can be used for any
        /// serialization call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public XmlSerializationWriterCompactCityModel() {
            RuntimeProtection.ModuleInitializer.Initialize();
        }
    }
}
