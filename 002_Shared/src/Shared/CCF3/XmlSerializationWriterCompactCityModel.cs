/*
 * Turns a CompactCityModel object graph into XML by driving the XmlSerializationWriter base class.
 * The public Write13_CompactCityModel starts the document and hands the root to
 * Write12_CompactCityModel. Write12 writes the model's attributes and scalar elements, wraps each
 * collection in a container element, and delegates each nested object to its own Write method;
 * Write7 and Write6 continue down into variant types and their recursive object types. Each
 * private Write method follows one pattern: a null check, an exact-type check, the start tag, then
 * attributes and child elements as the type has them, then the matching end tag. Element and
 * attribute names all come from GetString, and index 764 is passed as the namespace throughout.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Reflection;
using global::System.Xml;
using global::System.Xml.Schema;
using global::System.Xml.Serialization;
using Shared.Runtime;
using static Shared.Runtime.StringTable;


namespace Shared.CCF3
{
    /// <summary>
    /// Declares no fields; every method writes through the output state held by the
    /// XmlSerializationWriter base class.
    /// </summary>
    public class XmlSerializationWriterCompactCityModel : XmlSerializationWriter
    {
        /// <summary>
        /// Writes a whole document. WriteStartDocument comes first, then either an empty root
        /// element when o is null or the full model. The cast throws InvalidCastException for
        /// unrelated argument types, and Write12 rejects subclasses, so only an exact
        /// CompactCityModel is written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Write13_CompactCityModel(object o)
        {
            WriteStartDocument();
            if (o == null)
            {
                // A null model still yields a well-formed document: one empty root element with
                // the same name and namespace that the full model would use.
                WriteEmptyTag(GetString(728), GetString(764));
                return;
            }
            // Starts the base writer's tracking of objects currently being written. The
            // object-taking WriteStartElement and WriteEndElement overloads then register and
            // release each object as its element opens and closes.
            TopLevelElement();
            // needType is false, so the root gets no xsi:type and must be exactly
            // CompactCityModel. isNullable is false, but the null case has already returned above.
            Write12_CompactCityModel(GetString(728), GetString(764), ((global::Shared.CCF3.CompactCityModel)o), false, false);
        }

        /// <summary>
        /// Writes one model element in a fixed order: the Version attribute, scalar settings,
        /// Addons, three nested single objects, two variant collections, more scalars,
        /// VariantTypes, OverlayLayers, CCMHashes, Blocks, the entry list, text metadata and the
        /// block bounds. The call order is the element order in the output, so moving a call
        /// reorders the XML. Every call in this class passes needType false, so no xsi:type branch
        /// is taken from here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write12_CompactCityModel(string n, string ns, global::Shared.CCF3.CompactCityModel o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            // With needType false, an instance of a subclass is refused instead of being written
            // as its base type. CreateUnknownTypeException builds the exception that is thrown
            // here.
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModel)) throw CreateUnknownTypeException(o);
            // Passing o registers the object while its element is open. The WriteEndElement(o) at
            // the end of the method must pair with this call.
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            // Attributes must come before any child element, because the underlying XmlWriter
            // accepts attributes only while the start tag is still open. The empty namespace makes
            // the attribute unqualified, and a null Version writes no attribute.
            WriteAttribute(GetString(854), @"", ((global::System.String)o.@Version));
            // Numbers and booleans go through XmlConvert, which is culture-invariant. For example,
            // SRID 1234 becomes "1234" and Encrypt true becomes "true". The raw writer is used
            // because such text has nothing to escape.
            WriteElementStringRaw(GetString(19522), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@SRID)));
            WriteElementStringRaw(GetString(19534), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Boolean)o.@Encrypt)));
            WriteElementStringRaw(GetString(19552), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Boolean)o.@RequestSemanticOnLoad)));
            {
                // A null Addons list leaves out the wrapper entirely, while an empty list still
                // writes an empty wrapper. Null and empty therefore stay distinguishable in the
                // output.
                global::System.Collections.Generic.List<global::System.String> a = (global::System.Collections.Generic.List<global::System.String>)((global::System.Object)o.@Addons);
                if (((global::System.Object)(a)) != null)
                {
                    WriteStartElement(GetString(19598), GetString(764), null, false);
                    {
                        for (int ia = 0; ia < ((global::System.Collections.ICollection)a).Count; ia++)
                        {
                            // Each string becomes its own child element. A null entry is written
                            // as a nil element instead of being skipped, so the item count
                            // survives; for example, ["a", null] gives two children.
                            WriteNullableStringLiteral(GetString(19614), GetString(764), ((global::System.String)a[ia]));
                        }
                    }
                    WriteEndElement();
                }
            }
            // BoundingBox, StartLocation and ModelTransformation are written with isNullable
            // false, so a null one leaves no element behind.
            Write2_CompactCityModelBoundingBox(GetString(944), GetString(764), ((global::Shared.CCF3.CompactCityModelBoundingBox)o.@BoundingBox), false, false);
            Write3_CompactCityModelStartLocation(GetString(1058), GetString(764), ((global::Shared.CCF3.CompactCityModelStartLocation)o.@StartLocation), false, false);
            Write4_Item(GetString(19628), GetString(764), ((global::Shared.CCF3.CompactCityModelModelTransformation)o.@ModelTransformation), false, false);
            {
                // The variant collection is read through ICollection for its count and indexed by
                // position. Each item goes to Write5_Variant with isNullable true, so a null item
                // becomes a nil element.
                global::Shared.CCF3.CompactCityModelModelVariant ia = (global::Shared.CCF3.CompactCityModelModelVariant)((global::System.Object)o.@GeometryVariants);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(19670), GetString(764), null, false);
                    {
                        int ib = ((global::System.Collections.ICollection)ia).Count;
                        for (int i = 0; i < ib; i++)
                        {
                            Write5_Variant(GetString(19706), GetString(764), ia[i], true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            {
                // Terrain texture variants reuse the same item element name and writer as the
                // geometry variants; only the wrapper element name differs.
                global::Shared.CCF3.CompactCityModelModelVariant ia = (global::Shared.CCF3.CompactCityModelModelVariant)((global::System.Object)o.@TerrainTextureVariants);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(19724), GetString(764), null, false);
                    {
                        int ic = ((global::System.Collections.ICollection)ia).Count;
                        for (int i = 0; i < ic; i++)
                        {
                            Write5_Variant(GetString(19706), GetString(764), ia[i], true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            // These flags and counts follow the collections in the output. For example,
            // TilesPerBlock 16 is written as "16".
            WriteElementStringRaw(GetString(19772), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Boolean)o.@HasTextures)));
            WriteElementStringRaw(GetString(19798), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Boolean)o.@HasMaterials)));
            WriteElementStringRaw(GetString(19826), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@BlockDimension)));
            WriteElementStringRaw(GetString(19858), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@TilesPerBlock)));
            WriteElementStringRaw(GetString(19888), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@SegmentsPerBlock)));
            {
                // VariantTypes is an array, so its Length is taken once before the loop. Each
                // entry is written by Write7_VariantType, which descends further into the object
                // types.
                global::Shared.CCF3.VariantType[] ia = (global::Shared.CCF3.VariantType[])((global::System.Object)o.@VariantTypes);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(19924), GetString(764), null, false);
                    {
                        int id = ((global::System.Array)ia).Length;
                        for (int i = 0; i < id; i++)
                        {
                            Write7_VariantType(GetString(19952), GetString(764), ia[i], true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            {
                global::System.Collections.Generic.List<global::System.String> a = (global::System.Collections.Generic.List<global::System.String>)((global::System.Object)o.@OverlayLayers);
                if (((global::System.Object)(a)) != null)
                {
                    WriteStartElement(GetString(19978), GetString(764), null, false);
                    {
                        for (int ia = 0; ia < ((global::System.Collections.ICollection)a).Count; ia++)
                        {
                            // As with Addons, a null overlay name becomes a nil element, and a
                            // null list omits the wrapper.
                            WriteNullableStringLiteral(GetString(8412), GetString(764), ((global::System.String)a[ia]));
                        }
                    }
                    WriteEndElement();
                }
            }
            {
                // Each hash record is written by Write8_CCMHash as an element that carries only
                // attributes. Null records become nil elements.
                global::System.Collections.Generic.List<global::Shared.CCF3.CCMHash> a = (global::System.Collections.Generic.List<global::Shared.CCF3.CCMHash>)((global::System.Object)o.@CCMHashes);
                if (((global::System.Object)(a)) != null)
                {
                    WriteStartElement(GetString(1088), GetString(764), null, false);
                    {
                        for (int ie = 0; ie < ((global::System.Collections.ICollection)a).Count; ie++)
                        {
                            Write8_CCMHash(GetString(1110), GetString(764), ((global::Shared.CCF3.CCMHash)a[ie]), true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            {
                // The count is read once before the loop. Each block writes its indices as
                // attributes and its vertical extent as child elements.
                global::System.Collections.Generic.List<global::Shared.CCF3.CompactCityModelBlock> a = (global::System.Collections.Generic.List<global::Shared.CCF3.CompactCityModelBlock>)((global::System.Object)o.@Blocks);
                if (((global::System.Object)(a)) != null)
                {
                    WriteStartElement(GetString(1128), GetString(764), null, false);
                    {
                        int if_ = ((global::System.Collections.ICollection)a).Count;
                        for (int i = 0; i < if_; i++)
                        {
                            Write9_CompactCityModelBlock(GetString(1144), GetString(764), ((global::Shared.CCF3.CompactCityModelBlock)a[i]), true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            // A null EntryList is omitted entirely, because isNullable is false.
            Write11_CompactCityModelEntryList(GetString(20008), GetString(764), ((global::Shared.CCF3.CompactCityModelEntryList)o.@EntryList), false, false);
            // Plain strings use WriteElementString, which escapes markup characters. A null string
            // writes no element at all rather than a nil one, unlike the null items in the lists
            // above.
            WriteElementString(GetString(1192), GetString(764), ((global::System.String)o.@UUID));
            WriteElementString(GetString(1178), GetString(764), ((global::System.String)o.@Owner));
            WriteElementString(GetString(1204), GetString(764), ((global::System.String)o.@ConversionDateTime));
            WriteElementString(GetString(1244), GetString(764), ((global::System.String)o.@CityModelName));
            WriteElementString(GetString(1274), GetString(764), ((global::System.String)o.@CityModelDescription));
            // The block bounds come last. For example, BlocksMinX -3 and BlocksMaxX 4 are written
            // as "-3" and "4".
            WriteElementStringRaw(GetString(1318), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@BlocksMaxX)));
            WriteElementStringRaw(GetString(1342), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@BlocksMinX)));
            WriteElementStringRaw(GetString(1366), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@BlocksMaxZ)));
            WriteElementStringRaw(GetString(1390), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@BlocksMinZ)));
            // Closes the model element and releases the object registered by the WriteStartElement
            // call above.
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes the entry list as two wrapped sequences, ZCPList and then ZCTList. Their items
        /// share one element name and the same writer, so only the wrapper name tells the two lists
        /// apart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write11_CompactCityModelEntryList(string n, string ns, global::Shared.CCF3.CompactCityModelEntryList o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelEntryList)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            {
                global::System.Collections.Generic.List<global::Shared.CCF3.CompactCityModelEntry> ia = (global::System.Collections.Generic.List<global::Shared.CCF3.CompactCityModelEntry>)((global::System.Object)o.@ZCPList);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(20030), GetString(764), null, false);
                    {
                        int ib = ((global::System.Collections.ICollection)ia).Count;
                        for (int i = 0; i < ib; i++)
                        {
                            // Items are written with isNullable true, so a null entry appears as a
                            // nil element inside the wrapper.
                            Write10_CompactCityModelEntry(GetString(20048), GetString(764), ia[i], true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            {
                global::System.Collections.Generic.List<global::Shared.CCF3.CompactCityModelEntry> ia = (global::System.Collections.Generic.List<global::Shared.CCF3.CompactCityModelEntry>)((global::System.Object)o.@ZCTList);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(20062), GetString(764), null, false);
                    {
                        for (int ic = 0; ic < ((global::System.Collections.ICollection)ia).Count; ic++)
                        {
                            Write10_CompactCityModelEntry(GetString(20048), GetString(764), ((global::Shared.CCF3.CompactCityModelEntry)ia[ic]), true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes one entry as an element that carries only attributes: name, size and cchash. For
        /// example, a size of 2048 is written as "2048". A null name or cchash leaves that
        /// attribute out.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write10_CompactCityModelEntry(string n, string ns, global::Shared.CCF3.CompactCityModelEntry o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelEntry)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteAttribute(GetString(1596), @"", ((global::System.String)o.@name));
            WriteAttribute(GetString(1608), @"", global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@size)));
            WriteAttribute(GetString(1620), @"", ((global::System.String)o.@cchash));
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes a block with IndexX and IndexY as attributes and BlockMinY and BlockMaxY as child
        /// elements. The attributes must come before the elements, because writing a child closes
        /// the start tag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write9_CompactCityModelBlock(string n, string ns, global::Shared.CCF3.CompactCityModelBlock o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelBlock)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteAttribute(GetString(1636), @"", global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@IndexX)));
            WriteAttribute(GetString(20080), @"", global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@IndexY)));
            // Singles use XmlConvert's invariant form, so 12.5 becomes "12.5" and an infinity
            // becomes "INF" or "-INF" rather than a culture-specific symbol.
            WriteElementStringRaw(GetString(1668), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Single)o.@BlockMinY)));
            WriteElementStringRaw(GetString(1690), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Single)o.@BlockMaxY)));
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes one hash record as an element that carries only attributes: CCM, Hash and Url.
        /// Each attribute is left out when its value is null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write8_CCMHash(string n, string ns, global::Shared.CCF3.CCMHash o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CCMHash)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteAttribute(GetString(1712), @"", ((global::System.String)o.@CCM));
            WriteAttribute(GetString(1722), @"", ((global::System.String)o.@Hash));
            WriteAttribute(GetString(20096), @"", ((global::System.String)o.@Url));
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes a variant type's name and index as attributes, then its ObjTypes array inside a
        /// wrapper element. Each entry is handed to Write6_ObjType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write7_VariantType(string n, string ns, global::Shared.CCF3.VariantType o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.VariantType)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteAttribute(GetString(20106), @"", ((global::System.String)o.@variantname));
            WriteAttribute(GetString(20132), @"", global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@index)));
            {
                global::Shared.CCF3.ObjType[] ia = (global::Shared.CCF3.ObjType[])((global::System.Object)o.@ObjTypes);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(20146), GetString(764), null, false);
                    {
                        int id = ((global::System.Array)ia).Length;
                        for (int i = 0; i < id; i++)
                        {
                            // Entries are written with isNullable true, so a null array slot
                            // produces a nil element rather than shifting later entries.
                            Write6_ObjType(GetString(20166), GetString(764), ia[i], true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes an object type and calls itself once for each entry in SubTypes, so the XML
        /// nesting mirrors the tree and the call depth grows with the tree's depth. A null SubTypes
        /// array omits the wrapper, while an empty one writes an empty wrapper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write6_ObjType(string n, string ns, global::Shared.CCF3.ObjType o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.ObjType)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteAttribute(GetString(1596), @"", ((global::System.String)o.@name));
            // count and typebits go through XmlConvert. For example, typebits 5 becomes "5".
            WriteAttribute(GetString(20184), @"", global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@count)));
            WriteAttribute(GetString(20198), @"", global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@typebits)));
            {
                global::Shared.CCF3.ObjType[] ia = (global::Shared.CCF3.ObjType[])((global::System.Object)o.@SubTypes);
                if (((global::System.Object)(ia)) != null)
                {
                    WriteStartElement(GetString(20218), GetString(764), null, false);
                    {
                        int id = ((global::System.Array)ia).Length;
                        for (int i = 0; i < id; i++)
                        {
                            // The recursive call passes isNullable true, so a null subtype becomes
                            // a nil element at that level.
                            Write6_ObjType(GetString(20238), GetString(764), ia[i], true, false);
                        }
                    }
                    WriteEndElement();
                }
            }
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes one variant as an element that carries only the Name and TypeBits attributes;
        /// TypeBits is already a string here. Unlike the other writers, a true needType would name
        /// the xsi:type with its own table string, but callers here always pass false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write5_Variant(string n, string ns, global::Shared.CCF3.CompactCityModelModelVariant.Variant o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelModelVariant.Variant)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(GetString(19706), GetString(764));
            WriteAttribute(GetString(8412), @"", ((global::System.String)o.@Name));
            WriteAttribute(GetString(20256), @"", ((global::System.String)o.@TypeBits));
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes the model transformation. OriginTranslation and UpDirection are escaped strings
        /// that are dropped when null, and GeoOrientation is an integer element that is always
        /// written.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write4_Item(string n, string ns, global::Shared.CCF3.CompactCityModelModelTransformation o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelModelTransformation)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteElementString(GetString(20276), GetString(764), ((global::System.String)o.@OriginTranslation));
            // The integer always appears, so a GeoOrientation of 0 is written as "0" rather than
            // omitted.
            WriteElementStringRaw(GetString(20314), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Int32)o.@GeoOrientation)));
            WriteElementString(GetString(20346), GetString(764), ((global::System.String)o.@UpDirection));
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes the start location: the type attribute first, then Position and Direction as
        /// string elements, each dropped when null.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write3_CompactCityModelStartLocation(string n, string ns, global::Shared.CCF3.CompactCityModelStartLocation o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelStartLocation)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteAttribute(GetString(1734), @"", ((global::System.String)o.@type));
            WriteElementString(GetString(1746), GetString(764), ((global::System.String)o.@Position));
            WriteElementString(GetString(1766), GetString(764), ((global::System.String)o.@Direction));
            WriteEndElement(o);
        }

        /// <summary>
        /// Writes the bounding box: a CenterPoint string, then Width, Depth and Height as float
        /// elements in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Write2_CompactCityModelBoundingBox(string n, string ns, global::Shared.CCF3.CompactCityModelBoundingBox o, bool isNullable, bool needType)
        {
            if (((object)o) == null)
            {
                if (isNullable) WriteNullTagLiteral(n, ns);
                return;
            }
            if (!needType && o.GetType() != typeof(global::Shared.CCF3.CompactCityModelBoundingBox)) throw CreateUnknownTypeException(o);
            WriteStartElement(n, ns, o, false, null);
            if (needType) WriteXsiType(null, GetString(764));
            WriteElementString(GetString(1788), GetString(764), ((global::System.String)o.@CenterPoint));
            WriteElementStringRaw(GetString(1814), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Single)o.@Width)));
            WriteElementStringRaw(GetString(1844), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Single)o.@Depth)));
            // Height is written after Depth, and the output follows this call order.
            WriteElementStringRaw(GetString(1828), GetString(764), global::System.Xml.XmlConvert.ToString(((global::System.Single)o.@Height)));
            WriteEndElement(o);
        }

        /// <summary>
        /// The base class declares this method abstract, so it must be overridden. It stays empty
        /// because the Write methods here call one another directly instead of going through
        /// registered callbacks.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void InitCallbacks()
        {
        }

        /// <summary>
        /// Calls ModuleInitializer.Initialize in the constructor, so it has run before any Write
        /// method is called on this instance.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public XmlSerializationWriterCompactCityModel()
        {
            ModuleInitializer.Initialize();
        }
    }
}
