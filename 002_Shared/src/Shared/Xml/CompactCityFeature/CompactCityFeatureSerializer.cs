namespace Shared.Xml.CompactCityFeature {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    public class XmlSerializerContract : global::System.Xml.Serialization.XmlSerializerImplementation {
        
        /// <summary>
        /// These lookup tables are each built the first time their property is read, then reused
        /// for the life of this contract instance.
        /// </summary>
        private global::System.Collections.Hashtable readMethods;
        
        private global::System.Collections.Hashtable writeMethods;
        
        private global::System.Collections.Hashtable typedSerializers;
        
        public override global::System.Xml.Serialization.XmlSerializationReader Reader {
            get {
                // Each access returns a new reader, so no parse state carries over from one
                // deserialization to the next.
                return new XmlSerializationReaderCompactCityFeature();
            }
        }
        
        public override global::System.Xml.Serialization.XmlSerializationWriter Writer {
            get {
                return new XmlSerializationWriterCompactCityFeature();
            }
        }
        
        public override global::System.Collections.Hashtable ReadMethods {
            get {
                // The table is filled into a local and stored only if the field is still null.
                // There is no lock, so two threads may each build a table, but both tables hold
                // the same single entry.
                if ((this.readMethods == null)) {
                    global::System.Collections.Hashtable _tmp = new global::System.Collections.Hashtable();
                    // The key joins the type name, the element name and the namespace. The value
                    // must name a method that exists on the reader class, here
                    // Read7_CompactCityFeature.
                    _tmp["Shared.XML.CompactCityFeature::CompactCityFeature:http://tempuri.org/"] = "Read7_CompactCityFeature";
                    if ((this.readMethods == null)) {
                        this.readMethods = _tmp;
                    }
                }
                return this.readMethods;
            }
        }
        
        public override global::System.Collections.Hashtable WriteMethods {
            get {
                if ((this.writeMethods == null)) {
                    global::System.Collections.Hashtable _tmp = new global::System.Collections.Hashtable();
                    _tmp["Shared.XML.CompactCityFeature::CompactCityFeature:http://tempuri.org/"] = "Write7_CompactCityFeature";
                    if ((this.writeMethods == null)) {
                        this.writeMethods = _tmp;
                    }
                }
                return this.writeMethods;
            }
        }
        
        public override global::System.Collections.Hashtable TypedSerializers {
            get {
                if ((this.typedSerializers == null)) {
                    global::System.Collections.Hashtable _tmp = new global::System.Collections.Hashtable();
                    _tmp.Add("Shared.XML.CompactCityFeature::CompactCityFeature:http://tempuri.org/", new CompactCityFeatureSerializer());
                    if ((this.typedSerializers == null)) {
                        this.typedSerializers = _tmp;
                    }
                }
                return this.typedSerializers;
            }
        }
        
        public override global::System.Boolean CanSerialize(global::System.Type type) {
            // Types are compared for exact equality, so a subclass of CompactCityFeature gets
            // false here and null from GetSerializer.
            if ((type == typeof(global::Shared.XML.CompactCityFeature))) {
                return true;
            }
            return false;
        }
        
        public override global::System.Xml.Serialization.XmlSerializer GetSerializer(global::System.Type type) {
            if ((type == typeof(global::Shared.XML.CompactCityFeature))) {
                return new CompactCityFeatureSerializer();
            }
            return null;
        }
    }

    /// <remarks/>
    public abstract class XmlSerializer1 : global::System.Xml.Serialization.XmlSerializer {
        
        /// <remarks/>
        protected override global::System.Xml.Serialization.XmlSerializationReader CreateReader() {
            // These two factories fix the concrete reader and writer types that the casts in
            // CompactCityFeatureSerializer depend on.
            return new XmlSerializationReaderCompactCityFeature();
        }
        
        /// <remarks/>
        protected override global::System.Xml.Serialization.XmlSerializationWriter CreateWriter() {
            return new XmlSerializationWriterCompactCityFeature();
        }
    }

    /// <remarks/>
    public sealed class CompactCityFeatureSerializer : XmlSerializer1 {
        
        /// <remarks/>
        public override global::System.Boolean CanDeserialize(global::System.Xml.XmlReader xmlReader) {
            // IsStartElement first moves past whitespace and comments, then checks only the
            // element name and namespace. The content is not examined until Deserialize runs.
            return xmlReader.IsStartElement(@"CompactCityFeature", @"http://tempuri.org/");
        }
        
        /// <remarks/>
        protected override void Serialize(object objectToSerialize, global::System.Xml.Serialization.XmlSerializationWriter writer) {
            ((XmlSerializationWriterCompactCityFeature)(writer)).Write7_CompactCityFeature(objectToSerialize);
        }
        
        /// <remarks/>
        protected override object Deserialize(global::System.Xml.Serialization.XmlSerializationReader reader) {
            return ((XmlSerializationReaderCompactCityFeature)(reader)).Read7_CompactCityFeature();
        }
    }
}
