/*
 * XmlSerializer shapes for pieces of a compact city model: hash entries, grid blocks, and the four
 * lists of files, where each file is given by name, size and hash. Properties marked XmlAttribute
 * become attributes of their element. The rest, such as the block Y bounds and the file lists,
 * become child elements.
 */
using System.Xml.Serialization;

namespace MelnoNo.Shared.XML {
    // Parts of CompactCityModel (MelnoNoStructs.cs), in the same form: CCM hashes, blocks and the file list.

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CCMHash {
        /// <summary>
        /// Written as the attribute CCM of the element; a null value leaves the attribute out.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string CCM { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Hash { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CompactCityModelBlock {
        /// <summary>
        /// Has no XmlAttribute, so it is written as a child element named BlockMinY, as is
        /// BlockMaxY.
        /// </summary>
        public float BlockMinY { get; set; }
        public float BlockMaxY { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IndexX { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IndexZ { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CompactCityModelFileList {
        /// <summary>
        /// Written as an element CompactGeometryFiles with one File child per item. IsNullable
        /// keeps a null item as a File element marked xsi:nil instead of dropping it. The other
        /// three lists follow the same form.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("File", IsNullable=true)]
        public System.Collections.Generic.List<CompactCityModelFile> CompactGeometryFiles { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("File", IsNullable=true)]
        public System.Collections.Generic.List<CompactCityModelFile> CompactBufferFiles { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("File", IsNullable=true)]
        public System.Collections.Generic.List<CompactCityModelFile> CompactTexturesFiles { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("File", IsNullable=true)]
        public System.Collections.Generic.List<CompactCityModelFile> CompactOverlayFiles { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CompactCityModelFile {
        /// <summary>
        /// The lower-case property names are the XML attribute names, so renaming a property
        /// changes the stored format.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long size { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string cchash { get; set; }
    }
}
