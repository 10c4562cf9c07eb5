/*
 * Rebuilds a CompactCityFeature object graph from XML in one forward pass over an XmlReader.
 * Read7_CompactCityFeature checks the root element and calls Read6, which reads two hash strings,
 * one ModelFeatureRecord through Read3, and any number of ApplicationFeatureRecord and
 * UserFeatureRecord children through Read4 and Read5. Each Read method follows the same steps: an
 * xsi:type check, then attributes, an early return for a self-closing element, a loop over child
 * elements in any order, and finally consuming the end tag. Names are matched by reference against
 * strings that InitIDs places in the reader's name table, so InitIDs must have run on the current
 * reader before any Read method is called.
 */
namespace Shared.Xml.CompactCityFeature {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public class XmlSerializationReaderCompactCityFeature : global::System.Xml.Serialization.XmlSerializationReader {
        
        /// <summary>
        /// Each id field holds the atomized instance of one element, attribute or namespace name,
        /// taken from Reader.NameTable by InitIDs. The Read methods compare Reader.LocalName and
        /// Reader.NamespaceURI to these fields with object reference equality. That only matches
        /// because the reader atomizes names through the same table.
        /// </summary>
        private string id11_Password;
        
        private string id10_AppId;
        
        private string id21_RemoteFeatureService;
        
        private string id6_ModelFeatureRecord;
        
        private string id5_CCMHash;
        
        private string id20_OpenMsg;
        
        private string id4_AuthHash;
        
        private string id7_ApplicationFeatureRecord;
        
        private string id15_AuthorizationCode;
        
        private string id3_Item;
        
        private string id13_End;
        
        private string id12_Begin;
        
        private string id9_Name;
        
        private string id19_ExpirationDate;
        
        private string id18_AccessKey;
        
        private string id8_UserFeatureRecord;
        
        private string id1_CompactCityFeature;
        
        private string id2_Item;
        
        private string id17_UserAuth;
        
        private string id14_Id;
        
        private string id16_Grant;
        
        /// <remarks/>
        public object Read7_CompactCityFeature() {
            object o = null;
            // MoveToContent skips the XML declaration, comments, processing instructions and
            // whitespace, so the root check sees the first element.
            Reader.MoveToContent();
            if ((Reader.NodeType == global::System.Xml.XmlNodeType.Element)) {
                // The local name and the namespace must both match. A root with the right name in
                // another namespace throws instead of being skipped.
                if (((object)(Reader.LocalName) == (object)(this.id1_CompactCityFeature) 
                            && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item)))) {
                    // Passing isNullable false means an xsi:nil root is not read as null.
                    o = this.Read6_CompactCityFeature(false, true);
                }
                else {
                    throw this.CreateUnknownNodeException();
                }
            }
            else {
                // This branch is reached when no element follows, for example at the end of the
                // stream. In that case o stays null and null is returned.
                this.UnknownNode(null, @"http://tempuri.org/:CompactCityFeature");
            }
            return (object)o;
        }
        
        /// <remarks/>
        private global::Shared.XML.CompactCityFeature Read6_CompactCityFeature(bool isNullable, bool checkType) {
            // Every call site in this reader passes isNullable false and checkType true. So
            // xsi:nil is never consulted, and an xsi:type attribute, if present, must match
            // id3_Item and id2_Item or the method throws.
            global::System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (checkType) {
            if ((object)(xsiType) != null) {
                if (((object)(xsiType.Name) != (object)(this.id3_Item)) 
                            || ((object)(xsiType.Namespace) != (object)(this.id2_Item))) {
                    throw this.CreateUnknownTypeException(xsiType);
                }
            }
            }
            if (isNull) {
                return null;
            }
            global::Shared.XML.CompactCityFeature o = new global::Shared.XML.CompactCityFeature();
            // Both lists are created before any child is read, so even an empty element yields
            // non-null ApplicationRecords and UserRecords.
            global::System.Collections.Generic.List<global::Shared.XML.ApplicationFeatureRecord> a_6_0 = o.@ApplicationRecords;
            if ((a_6_0 == null)) {
                o.@ApplicationRecords = a_6_0 = new global::System.Collections.Generic.List<global::Shared.XML.ApplicationFeatureRecord>();
            }
            global::System.Collections.Generic.List<global::Shared.XML.ApplicationFeatureRecord> a_6 = (global::System.Collections.Generic.List<global::Shared.XML.ApplicationFeatureRecord>)a_6_0;
            global::System.Collections.Generic.List<global::Shared.XML.UserFeatureRecord> a_7_0 = o.@UserRecords;
            if ((a_7_0 == null)) {
                o.@UserRecords = a_7_0 = new global::System.Collections.Generic.List<global::Shared.XML.UserFeatureRecord>();
            }
            global::System.Collections.Generic.List<global::Shared.XML.UserFeatureRecord> a_7 = (global::System.Collections.Generic.List<global::Shared.XML.UserFeatureRecord>)a_7_0;
            // One flag per single-valued member. Once AuthHash, CCMHash or ModelFeatureRecord has
            // been read, a second element with that name fails its branch and goes to UnknownNode,
            // so the first value is kept.
            bool[] paramsRead = new bool[5];
            // This element has no mapped attributes, so every attribute except an xmlns
            // declaration is passed to UnknownNode.
            while (Reader.MoveToNextAttribute()) {
                if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o);
                }
            }
            // MoveToElement brings the reader back from the last attribute to the element node,
            // which IsEmptyElement and ReadStartElement need.
            Reader.MoveToElement();
            // A self-closing element such as <CompactCityFeature/> has no end tag to read. Skip
            // steps past it, and the object is returned with its defaults and the two empty lists.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            // These two counters feed CheckReaderCount at the bottom of the loop, which stops an
            // iteration that leaves the reader where it was from repeating forever.
            int whileIterations15 = 0;
            int readerCount15 = base.ReaderCount;
            // Children may come in any order, because each pass tests every known name. The loop
            // ends at the parent's end tag or when the input runs out.
            while ((Reader.NodeType != global::System.Xml.XmlNodeType.EndElement 
                        && (Reader.NodeType != global::System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == global::System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[0] 
                                && ((object)(Reader.LocalName) == (object)(this.id4_AuthHash)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@AuthHash = Reader.ReadElementString();
                        paramsRead[0] = true;
                    }
                    else if (((!paramsRead[1] 
                                && ((object)(Reader.LocalName) == (object)(this.id5_CCMHash)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@CCMHash = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && ((object)(Reader.LocalName) == (object)(this.id6_ModelFeatureRecord)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@ModelFeatureRecord = this.Read3_ModelFeatureRecord(false, true);
                        paramsRead[2] = true;
                    }
                    else if (((object)(Reader.LocalName) == (object)(this.id7_ApplicationFeatureRecord) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item)))) {
                        if ((a_6 == null)) {
                            Reader.Skip();
                        }
                        else {
                            a_6.Add(this.Read4_ApplicationFeatureRecord(false, true));
                        }
                    }
                    else if (((object)(Reader.LocalName) == (object)(this.id8_UserFeatureRecord) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item)))) {
                        if ((a_7 == null)) {
                            Reader.Skip();
                        }
                        else {
                            a_7.Add(this.Read5_UserFeatureRecord(false, true));
                        }
                    }
                    else {
                        UnknownNode((object)o, @"http://tempuri.org/:AuthHash, http://tempuri.org/:CCMHash, http://tempuri.org/:ModelFeatureRecord, http://tempuri.org/:ApplicationFeatureRecord, http://tempuri.org/:UserFeatureRecord");
                    }
                }
                else {
                    // Non-element content between children, such as text or CDATA, is handed to
                    // UnknownNode here.
                    UnknownNode((object)o, @"http://tempuri.org/:AuthHash, http://tempuri.org/:CCMHash, http://tempuri.org/:ModelFeatureRecord, http://tempuri.org/:ApplicationFeatureRecord, http://tempuri.org/:UserFeatureRecord");
                }
                // ReadElementString and the nested Read methods leave the reader just past the
                // element they consumed. MoveToContent then skips whitespace and comments before
                // the next test.
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations15, ref readerCount15);
            }
            // Consumes the closing tag, so the caller's loop resumes at the next sibling.
            ReadEndElement();
            return o;
        }
        
        /// <remarks/>
        private global::Shared.XML.UserFeatureRecord Read5_UserFeatureRecord(bool isNullable, bool checkType) {
            // The xsi:type and nil handling is the same as in Read6; only the mapped members
            // differ.
            global::System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (checkType) {
            if ((object)(xsiType) != null) {
                if (((object)(xsiType.Name) != (object)(this.id3_Item)) 
                            || ((object)(xsiType.Namespace) != (object)(this.id2_Item))) {
                    throw this.CreateUnknownTypeException(xsiType);
                }
            }
            }
            if (isNull) {
                return null;
            }
            global::Shared.XML.UserFeatureRecord o = new global::Shared.XML.UserFeatureRecord();
            // Flags 0 and 1 guard the Name and AppId attributes, and flags 2 to 4 guard the
            // Password, Begin and End elements, so each is taken at most once.
            bool[] paramsRead = new bool[5];
            while (Reader.MoveToNextAttribute()) {
                // Attributes are matched against id3_Item as their namespace, while child elements
                // must be in id2_Item.
                if (!paramsRead[0] 
                            && ((object)(Reader.LocalName) == (object)(this.id9_Name)) 
                            && ((object)(Reader.NamespaceURI) == (object)(this.id3_Item))) {
                    // Reader.Value gives the attribute text as written, with no conversion.
                    o.@Name = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!paramsRead[1] 
                            && ((object)(Reader.LocalName) == (object)(this.id10_AppId)) 
                            && ((object)(Reader.NamespaceURI) == (object)(this.id3_Item))) {
                    o.@AppId = Reader.Value;
                    paramsRead[1] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, @":Name, :AppId");
                }
            }
            Reader.MoveToElement();
            // Attributes are read before this check, so a self-closing UserFeatureRecord still
            // returns with Name and AppId set.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations16 = 0;
            int readerCount16 = base.ReaderCount;
            while ((Reader.NodeType != global::System.Xml.XmlNodeType.EndElement 
                        && (Reader.NodeType != global::System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == global::System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[2] 
                                && ((object)(Reader.LocalName) == (object)(this.id11_Password)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@Password = Reader.ReadElementString();
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] 
                                && ((object)(Reader.LocalName) == (object)(this.id12_Begin)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // ToDateTime parses the element text as an XML date-time. Text that does
                        // not parse throws and aborts the whole deserialization, not just this
                        // record.
                        o.@Begin = global::System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else if (((!paramsRead[4] 
                                && ((object)(Reader.LocalName) == (object)(this.id13_End)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@End = global::System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[4] = true;
                    }
                    else {
                        UnknownNode((object)o, @"http://tempuri.org/:Password, http://tempuri.org/:Begin, http://tempuri.org/:End");
                    }
                }
                else {
                    UnknownNode((object)o, @"http://tempuri.org/:Password, http://tempuri.org/:Begin, http://tempuri.org/:End");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations16, ref readerCount16);
            }
            // Consumes </UserFeatureRecord>, so the loop in Read6 continues with the next sibling.
            ReadEndElement();
            return o;
        }
        
        /// <remarks/>
        private global::Shared.XML.ApplicationFeatureRecord Read4_ApplicationFeatureRecord(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (checkType) {
            if ((object)(xsiType) != null) {
                if (((object)(xsiType.Name) != (object)(this.id3_Item)) 
                            || ((object)(xsiType.Namespace) != (object)(this.id2_Item))) {
                    throw this.CreateUnknownTypeException(xsiType);
                }
            }
            }
            if (isNull) {
                return null;
            }
            global::Shared.XML.ApplicationFeatureRecord o = new global::Shared.XML.ApplicationFeatureRecord();
            // Grant is created up front, so a record without any Grant element still has an empty,
            // non-null list.
            global::System.Collections.Generic.List<string> a_5_0 = o.@Grant;
            if ((a_5_0 == null)) {
                o.@Grant = a_5_0 = new global::System.Collections.Generic.List<string>();
            }
            global::System.Collections.Generic.List<string> a_5 = (global::System.Collections.Generic.List<string>)a_5_0;
            // Flag 0 guards the Id attribute, and flags 1, 2, 3 and 5 guard AuthorizationCode,
            // Begin, End and UserAuth. Grant has no flag because it repeats.
            bool[] paramsRead = new bool[6];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] 
                            && ((object)(Reader.LocalName) == (object)(this.id14_Id)) 
                            && ((object)(Reader.NamespaceURI) == (object)(this.id3_Item))) {
                    o.@Id = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, @":Id");
                }
            }
            Reader.MoveToElement();
            // Attributes are read before this check, so a self-closing ApplicationFeatureRecord
            // still returns with its Id set.
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations17 = 0;
            int readerCount17 = base.ReaderCount;
            while ((Reader.NodeType != global::System.Xml.XmlNodeType.EndElement 
                        && (Reader.NodeType != global::System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == global::System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[1] 
                                && ((object)(Reader.LocalName) == (object)(this.id15_AuthorizationCode)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@AuthorizationCode = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && ((object)(Reader.LocalName) == (object)(this.id12_Begin)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@Begin = global::System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] 
                                && ((object)(Reader.LocalName) == (object)(this.id13_End)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@End = global::System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[3] = true;
                    }
                    else if (((object)(Reader.LocalName) == (object)(this.id16_Grant) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item)))) {
                        // Example: <Grant>a</Grant><Grant>b</Grant> appends "a" and then "b",
                        // giving Grant a count of two in that order.
                        a_5.Add(Reader.ReadElementString());
                    }
                    else if (((!paramsRead[5] 
                                && ((object)(Reader.LocalName) == (object)(this.id17_UserAuth)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // XmlConvert.ToBoolean accepts true, false, 1 and 0, ignoring surrounding
                        // whitespace, and throws on any other text. For example,
                        // <UserAuth>1</UserAuth> sets UserAuth to true.
                        o.@UserAuth = global::System.Xml.XmlConvert.ToBoolean(Reader.ReadElementString());
                        paramsRead[5] = true;
                    }
                    else {
                        UnknownNode((object)o, @"http://tempuri.org/:AuthorizationCode, http://tempuri.org/:Begin, http://tempuri.org/:End, http://tempuri.org/:Grant, http://tempuri.org/:UserAuth");
                    }
                }
                else {
                    UnknownNode((object)o, @"http://tempuri.org/:AuthorizationCode, http://tempuri.org/:Begin, http://tempuri.org/:End, http://tempuri.org/:Grant, http://tempuri.org/:UserAuth");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations17, ref readerCount17);
            }
            // Consumes </ApplicationFeatureRecord>, so the loop in Read6 can read the next record.
            ReadEndElement();
            return o;
        }
        
        /// <remarks/>
        private global::Shared.XML.ModelFeatureRecord Read3_ModelFeatureRecord(bool isNullable, bool checkType) {
            global::System.Xml.XmlQualifiedName xsiType = checkType ? this.GetXsiType() : null;
            bool isNull = false;
            if (isNullable) {
                isNull = this.ReadNull();
            }
            if (checkType) {
            if ((object)(xsiType) != null) {
                if (((object)(xsiType.Name) != (object)(this.id3_Item)) 
                            || ((object)(xsiType.Namespace) != (object)(this.id2_Item))) {
                    throw this.CreateUnknownTypeException(xsiType);
                }
            }
            }
            if (isNull) {
                return null;
            }
            global::Shared.XML.ModelFeatureRecord o = new global::Shared.XML.ModelFeatureRecord();
            // Flag 0 guards the Id attribute, and flags 1 to 4 guard AccessKey, ExpirationDate,
            // OpenMsg and RemoteFeatureService.
            bool[] paramsRead = new bool[5];
            while (Reader.MoveToNextAttribute()) {
                if (!paramsRead[0] 
                            && ((object)(Reader.LocalName) == (object)(this.id14_Id)) 
                            && ((object)(Reader.NamespaceURI) == (object)(this.id3_Item))) {
                    o.@Id = Reader.Value;
                    paramsRead[0] = true;
                }
                else if (!IsXmlnsAttribute(Reader.Name)) {
                    UnknownNode((object)o, @":Id");
                }
            }
            Reader.MoveToElement();
            if (Reader.IsEmptyElement) {
                Reader.Skip();
                return o;
            }
            Reader.ReadStartElement();
            Reader.MoveToContent();
            int whileIterations18 = 0;
            int readerCount18 = base.ReaderCount;
            while ((Reader.NodeType != global::System.Xml.XmlNodeType.EndElement 
                        && (Reader.NodeType != global::System.Xml.XmlNodeType.None))) {
                if ((Reader.NodeType == global::System.Xml.XmlNodeType.Element)) {
                    if (((!paramsRead[1] 
                                && ((object)(Reader.LocalName) == (object)(this.id18_AccessKey)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // Example: with <AccessKey>k1</AccessKey><AccessKey>k2</AccessKey>, the
                        // first element sets AccessKey to k1 and raises flag 1. The second fails
                        // every branch and goes to UnknownNode, so AccessKey stays k1.
                        o.@AccessKey = Reader.ReadElementString();
                        paramsRead[1] = true;
                    }
                    else if (((!paramsRead[2] 
                                && ((object)(Reader.LocalName) == (object)(this.id19_ExpirationDate)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // The date text goes through the same ToDateTime parse as Begin and End,
                        // and it throws on text that does not parse.
                        o.@ExpirationDate = global::System.Xml.Serialization.XmlSerializationReader.ToDateTime(Reader.ReadElementString());
                        paramsRead[2] = true;
                    }
                    else if (((!paramsRead[3] 
                                && ((object)(Reader.LocalName) == (object)(this.id20_OpenMsg)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        o.@OpenMsg = Reader.ReadElementString();
                        paramsRead[3] = true;
                    }
                    else if (((!paramsRead[4] 
                                && ((object)(Reader.LocalName) == (object)(this.id21_RemoteFeatureService)) 
                                && ((object)(Reader.NamespaceURI) == (object)(this.id2_Item))))) {
                        // OpenMsg and RemoteFeatureService are stored as the raw element text,
                        // with no parsing.
                        o.@RemoteFeatureService = Reader.ReadElementString();
                        paramsRead[4] = true;
                    }
                    else {
                        UnknownNode((object)o, @"http://tempuri.org/:AccessKey, http://tempuri.org/:ExpirationDate, http://tempuri.org/:OpenMsg, http://tempuri.org/:RemoteFeatureService");
                    }
                }
                else {
                    UnknownNode((object)o, @"http://tempuri.org/:AccessKey, http://tempuri.org/:ExpirationDate, http://tempuri.org/:OpenMsg, http://tempuri.org/:RemoteFeatureService");
                }
                Reader.MoveToContent();
                CheckReaderCount(ref whileIterations18, ref readerCount18);
            }
            // Consumes </ModelFeatureRecord>, so the loop in Read6 continues with the next
            // sibling.
            ReadEndElement();
            return o;
        }
        
        /// <remarks/>
        protected override void InitCallbacks() {
        }
        
        /// <remarks/>
        protected override void InitIDs() {
            // NameTable.Add returns the instance the table already holds for an equal string, or
            // stores and returns this one. Each field therefore becomes the very object the reader
            // reports for that name, and the order of these calls does not matter.
            this.id11_Password = Reader.NameTable.Add(@"Password");
            this.id10_AppId = Reader.NameTable.Add(@"AppId");
            this.id21_RemoteFeatureService = Reader.NameTable.Add(@"RemoteFeatureService");
            this.id6_ModelFeatureRecord = Reader.NameTable.Add(@"ModelFeatureRecord");
            this.id5_CCMHash = Reader.NameTable.Add(@"CCMHash");
            this.id20_OpenMsg = Reader.NameTable.Add(@"OpenMsg");
            this.id4_AuthHash = Reader.NameTable.Add(@"AuthHash");
            this.id7_ApplicationFeatureRecord = Reader.NameTable.Add(@"ApplicationFeatureRecord");
            this.id15_AuthorizationCode = Reader.NameTable.Add(@"AuthorizationCode");
            this.id3_Item = Reader.NameTable.Add(@"");
            this.id13_End = Reader.NameTable.Add(@"End");
            this.id12_Begin = Reader.NameTable.Add(@"Begin");
            this.id9_Name = Reader.NameTable.Add(@"Name");
            this.id19_ExpirationDate = Reader.NameTable.Add(@"ExpirationDate");
            this.id18_AccessKey = Reader.NameTable.Add(@"AccessKey");
            this.id8_UserFeatureRecord = Reader.NameTable.Add(@"UserFeatureRecord");
            this.id1_CompactCityFeature = Reader.NameTable.Add(@"CompactCityFeature");
            // The root and every child element are matched against this one namespace string, so
            // all element comparisons depend on it.
            this.id2_Item = Reader.NameTable.Add(@"http://tempuri.org/");
            this.id17_UserAuth = Reader.NameTable.Add(@"UserAuth");
            this.id14_Id = Reader.NameTable.Add(@"Id");
            this.id16_Grant = Reader.NameTable.Add(@"Grant");
        }
    }
}
