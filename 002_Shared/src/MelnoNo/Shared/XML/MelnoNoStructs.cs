/*
 * Defines the XmlSerializer data shapes for two XML documents: a compact city model rooted at
 * CompactCityModel, and a command rooted at Command. A Command carries a Common header, whose
 * Input and Output lists hold model entries, plus a Specific list of Parameter entries that may
 * nest TextureOptions and Region polygons. The classes hold data only; attributes fix how each
 * member maps to XML, and each xxxSpecified flag decides whether its matching optional value is
 * written.
 */
using System.Xml.Serialization;

namespace MelnoNo.Shared.XML {
    /// <summary>
    /// Root element of the city model document, in its own XML namespace; positions such as
    /// BlockOrigin and the bounding box CenterPoint are kept as raw strings.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melnono.de/2008/CompactCityModel")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.melnono.de/2008/CompactCityModel", IsNullable=false)]
    public class CompactCityModel {
        public string UUID { get; set; }
        public string OriginalFileName { get; set; }
        public string ConversionDateTime { get; set; }
        public string CityModelName { get; set; }
        public string CityModelDescription { get; set; }
        public string LicenceAgreement { get; set; }
        public CompactCityModelBoundingBox BoundingBox { get; set; }
        public string BlockOrigin { get; set; }
        public int BlocksMaxX { get; set; }
        public int BlocksMinX { get; set; }
        public int BlocksMaxZ { get; set; }
        public int BlocksMinZ { get; set; }
        public int BlockSize { get; set; }
        public float TileSize { get; set; }
        public bool Textured { get; set; }
        public CompactCityModelStartLocation StartLocation { get; set; }
        /// <summary>
        /// Written as a CCMHashes element wrapping one CCMHash element per entry; IsNullable=true
        /// writes a null entry as an xsi:nil element instead of dropping it.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("CCMHash", IsNullable=true)]
        public System.Collections.Generic.List<CCMHash> CCMHashes { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Block", IsNullable=true)]
        public System.Collections.Generic.List<CompactCityModelBlock> Blocks { get; set; }
        public CompactCityModelFileList FileList { get; set; }
        /// <summary>
        /// Written as an attribute of the root element, e.g. &lt;CompactCityModel
        /// Version="..."&gt;, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Version { get; set; }
    }
    
    /// <summary>
    /// Box given by a center point string and three float extents; the floats are always written,
    /// as 0 when unset.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CompactCityModelBoundingBox {
        
        public string CenterPoint { get; set; }
        
        public float Width { get; set; }
        
        public float Height { get; set; }
        
        public float Depth { get; set; }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CompactCityModelStartLocation {
        public string Position { get; set; }
        public string Direction { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }
    }
    
    /// <summary>
    /// Header of a Command. Input and Output each serialize as a wrapper element with one Model
    /// child per entry; with IsNullable=false a null entry is left out rather than written as nil.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Common {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Timestamp { get; set; }
        public string Icon { get; set; }
        public int ScreenX { get; set; }
        public int ScreenY { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Model", IsNullable=false)]
        public System.Collections.Generic.List<InputModel> Input { get; set; }
        [System.Xml.Serialization.XmlArrayItemAttribute("Model", IsNullable=false)]
        public System.Collections.Generic.List<OutputModel> Output { get; set; }
    }

    /// <summary>
    /// Root element of the command document, in a namespace separate from the city model; type and
    /// id are attributes on this element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melnono.de/COMMAND")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.melnono.de/COMMAND", IsNullable=false)]
    public class Command {
        public Common Common { get; set; }

        [System.Xml.Serialization.XmlArrayItemAttribute("Parameter", IsNullable=false)]
        public System.Collections.Generic.List<Parameter> Specific { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id { get; set; }
    }

    /// <summary>
    /// Maps &lt;Model usage="..."&gt;text&lt;/Model&gt;: usage comes from the attribute, and the
    /// element's inner text goes into Value.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InputModel {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string usage { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Parameter {
        public string File { get; set; }
        public string Directory { get; set; }
        public decimal TileSize { get; set; }
        
        /// <summary>
        /// XmlSerializer writes TileSize only while this is true and sets it true when it reads
        /// TileSize, so code that assigns TileSize must also set this flag or the value is dropped
        /// on save; the other Specified flags work the same way.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TileSizeSpecified { get; set; }
        
        public int TilesXPerCCG { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TilesXPerCCGSpecified { get; set; }
        
        public int TilesZPerCCG { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TilesZPerCCGSpecified { get; set; }
        
        public string PixelFormat { get; set; }
        
        public bool GenerateMIPMaps { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GenerateMIPMapsSpecified { get; set; }
        
        public string ScalingMode { get; set; }
        
        public TextureOptions TextureOptions { get; set; }
        
        /// <summary>
        /// The two item attributes name the nested levels: each inner list becomes a Polygon
        /// element and each string in it a Point, giving
        /// &lt;Region&gt;&lt;Polygon&gt;&lt;Point&gt;...&lt;/Point&gt;&lt;/Polygon&gt;&lt;/Region&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Point", IsNullable=false, NestingLevel=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("Polygon", IsNullable=false, NestingLevel=0)]
        public System.Collections.Generic.List<System.Collections.Generic.List<string>> Region {
            get { return m_listRegion; }
            set { m_listRegion = value; }
        }

        /// <summary>
        /// Starts as an empty list, so polygons can be added to a new Parameter without allocating
        /// one first.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.List<string>> m_listRegion = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
    }

    /// <summary>
    /// Serializes as &lt;Model usage="..." quality="..." range="..."&gt;text&lt;/Model&gt;; quality
    /// and range appear only when their Specified flags are true, and reading them back sets those
    /// flags.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class OutputModel {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string usage { get; set; }
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int quality { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool qualitySpecified { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int range { get; set; }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rangeSpecified { get; set; }
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value { get; set; }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TextureOptions {
        /// <summary>
        /// Neither value has a Specified flag, so both are always written, as 0 when unset.
        /// </summary>
        public int TextureQuality { get; set; }

        public int AtlasSize { get; set; }
    }
}
