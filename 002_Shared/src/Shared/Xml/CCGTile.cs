/*
 * Classes that XmlSerializer maps to and from a nested tile description. A TileList carries block
 * coordinates, a block size and an array of tiles. Each tile carries grid indices, a vertex count,
 * a box given as a text centre and three decimal sizes, and references to overlapping blocks and
 * tiles. It also carries geometry parts that describe index ranges with optional texture offset
 * and size, and bindings from string IDs to start indices. Apart from BlockReference's constructor
 * and equality check, every member only stores a value, so all behaviour comes from the
 * serialization attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Shared.XML
{
    /// <summary>
    /// Root of one block's tile data; the attributes below decide whether each member is written as
    /// an XML attribute or a child element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class TileList
    {

        private CCGTile[] ccgTileField;

        private int m_iBlockIndexX;

        private int m_iBlockIndexZ;

        private int m_iBlockSize;

        /// <summary>
        /// XmlElement on an array writes each tile as a sibling "Tile" element directly inside
        /// TileList with no wrapper element, and reading collects those siblings back into the
        /// array; a null array writes no Tile elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Tile")]
        public CCGTile[] CCGTile
        {
            get
            {
                return this.ccgTileField;
            }
            set
            {
                this.ccgTileField = value;
            }
        }

        /// <summary>
        /// Block coordinates and size are written as XML attributes; they are plain ints with no
        /// range check, so negative or zero values round-trip unchanged.
        /// </summary>
        [XmlAttribute()]
        public int BlockIndexX
        {
            get { return this.m_iBlockIndexX; }
            set { this.m_iBlockIndexX = value; }
        }

        [XmlAttribute()]
        public int BlockIndexZ
        {
            get { return this.m_iBlockIndexZ; }
            set { this.m_iBlockIndexZ = value; }
        }

        [XmlAttribute()]
        public int BlockSize
        {
            get { return this.m_iBlockSize; }
            set { this.m_iBlockSize = value; }
        }
    }


    /// <summary>
    /// One tile inside a block; its scalar members have no XML attributes, so each becomes a child
    /// element named after its property.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCGTile
    {

        private GeometryBox m_GeometryBox;

        private List<IDBinding> m_IDBindings;

        private OverlappingGeometryBoxes m_OverlappingBoxes;

        private GeometryPartList m_PartList;

        private int m_iIndexX;

        private int m_iIndexZ;

        private int m_iVertexCount;

        public int IndexX
        {
            get { return this.m_iIndexX; }
            set { this.m_iIndexX = value; }
        }

        public int IndexZ
        {
            get { return this.m_iIndexZ; }
            set { this.m_iIndexZ = value; }
        }

        /// <summary>
        /// The element is named VerticeCount after the property, not after the backing field.
        /// </summary>
        public int VerticeCount
        {
            get { return this.m_iVertexCount; }
            set { this.m_iVertexCount = value; }
        }

        /// <summary>
        /// The box, overlap references and part list are written as nested child elements; a null
        /// one is left out of the output.
        /// </summary>
        public GeometryBox GeometryBox
        {
            get
            {
                return this.m_GeometryBox;
            }
            set
            {
                this.m_GeometryBox = value;
            }
        }

        public OverlappingGeometryBoxes OverlappingGeometryBoxes
        {
            get
            {
                return this.m_OverlappingBoxes;
            }
            set
            {
                this.m_OverlappingBoxes = value;
            }
        }

        public GeometryPartList GeometryPartList
        {
            get
            {
                return this.m_PartList;
            }
            set
            {
                this.m_PartList = value;
            }
        }

        /// <summary>
        /// Written as an "IDBindings" wrapper element holding one "Bind" element per entry;
        /// IsNullable means a null entry is written as an empty element marked nil instead of being
        /// dropped, so list positions survive a round trip.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Bind", IsNullable = true)]
        public List<IDBinding> IDBindings
        {
            get
            {
                return this.m_IDBindings;
            }
            set
            {
                this.m_IDBindings = value;
            }
        }
    }



    /// <summary>
    /// Links a building ID and a surface ID, both free text, to an int start index; all three are
    /// written as attributes of a Bind element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class IDBinding
    {

        private string m_BuildingID;

        private int m_StartIndex;

        private string m_SurfaceID;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StartIndex
        {
            get
            {
                return this.m_StartIndex;
            }
            set
            {
                this.m_StartIndex = value;
            }
        }

        [XmlAttribute()]
        public string BuildingID
        {
            get { return this.m_BuildingID; }
            set { this.m_BuildingID = value; }
        }

        [XmlAttribute()]
        public string SurfaceID
        {
            get { return this.m_SurfaceID; }
            set { this.m_SurfaceID = value; }
        }
    }



    /// <summary>
    /// Box dimensions use decimal, so the digits written in XML are read back without binary
    /// rounding; CenterPoint stays a raw string and is not parsed here.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class GeometryBox
    {
        private decimal m_decDepth;

        private decimal m_decHeight;

        private decimal m_decWidth;

        private string m_strCenterPoint;

        public string CenterPoint
        {
            get { return this.m_strCenterPoint; }
            set { this.m_strCenterPoint = value; }
        }

        public decimal Width
        {
            get
            {
                return this.m_decWidth;
            }
            set
            {
                this.m_decWidth = value;
            }
        }

        public decimal Height
        {
            get
            {
                return this.m_decHeight;
            }
            set
            {
                this.m_decHeight = value;
            }
        }

        public decimal Depth
        {
            get
            {
                return this.m_decDepth;
            }
            set
            {
                this.m_decDepth = value;
            }
        }
    }

    /// <summary>
    /// Two independent lists of neighbours, written as repeated BlockReference and TileReference
    /// elements with no wrapper; nothing here keeps the two lists consistent with each other.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class OverlappingGeometryBoxes
    {

        private BlockReference[] m_arrBlockReferences;

        private TileReference[] m_arrTileReferences;

        [System.Xml.Serialization.XmlElementAttribute("BlockReference")]
        public BlockReference[] BlockReference
        {
            get
            {
                return this.m_arrBlockReferences;
            }
            set
            {
                this.m_arrBlockReferences = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TileReference")]
        public TileReference[] TileReference
        {
            get
            {
                return this.m_arrTileReferences;
            }
            set
            {
                this.m_arrTileReferences = value;
            }
        }
    }

    /// <summary>
    /// Identifies one tile in another block by block indices plus the tile's own indices.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class BlockReference : IEquatable<BlockReference>
    {
        private TileReference m_TileReference;

        private int m_iBlockIndexX;

        private int m_iBlockIndexZ;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; with this one TileReference
        /// stays null until it is set or read from XML.
        /// </summary>
        public BlockReference() { }

        /// <summary>
        /// Always creates a new TileReference, so instances built here share no tile object; new
        /// BlockReference(1, 2, 3, 4) gives block (1, 2) and tile (3, 4).
        /// </summary>
        public BlockReference(int blockX, int blockZ, int tileX, int tileZ)
        {
            this.m_iBlockIndexX = blockX;
            this.m_iBlockIndexZ = blockZ;
            this.m_TileReference = new TileReference();
            this.m_TileReference.IndexX = tileX;
            this.m_TileReference.IndexZ = tileZ;
        }

        public int BlockIndexX
        {
            get
            {
                return this.m_iBlockIndexX;
            }
            set
            {
                this.m_iBlockIndexX = value;
            }
        }

        public int BlockIndexZ
        {
            get
            {
                return this.m_iBlockIndexZ;
            }
            set
            {
                this.m_iBlockIndexZ = value;
            }
        }

        public TileReference TileReference
        {
            get
            {
                return this.m_TileReference;
            }
            set
            {
                this.m_TileReference = value;
            }
        }


        /// <summary>
        /// Equal only when all four ints match: (1, 2, 3, 4) equals another (1, 2, 3, 4) but not
        /// (1, 2, 5, 4). It reads other and both TileReference objects, so none of them may be
        /// null. List lookups such as Contains and IndexOf go through this method via the default
        /// equality comparer.
        /// </summary>
        public bool Equals(BlockReference other)
        {
            if (other.BlockIndexX == this.BlockIndexX && other.BlockIndexZ == this.BlockIndexZ && other.TileReference.IndexX == this.TileReference.IndexX && other.TileReference.IndexZ == this.TileReference.IndexZ)
                return true;
            return false;
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class TileReference
    {

        private int indexXField;

        private int indexZField;

        public int IndexX
        {
            get
            {
                return this.indexXField;
            }
            set
            {
                this.indexXField = value;
            }
        }

        public int IndexZ
        {
            get
            {
                return this.indexZField;
            }
            set
            {
                this.indexZField = value;
            }
        }
    }


    /// <summary>
    /// Holds the parts of one tile's geometry plus a separate count attribute.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class GeometryPartList
    {

        private CCGGeometryPart[] m_arrGeometryParts;

        private int m_iCount;

        [System.Xml.Serialization.XmlElementAttribute("GeometryPart")]
        public CCGGeometryPart[] CCGGeometryPart
        {
            get
            {
                return this.m_arrGeometryParts;
            }
            set
            {
                this.m_arrGeometryParts = value;
            }
        }

        /// <summary>
        /// Count is a stored attribute value, not computed from the array; nothing here keeps it
        /// equal to the array length.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Count
        {
            get
            {
                return this.m_iCount;
            }
            set
            {
                this.m_iCount = value;
            }
        }
    }


    /// <summary>
    /// One drawable range of a tile: StartIndex, FaceCount, MinIndex and NumVertices are stored as
    /// given, with no check that they agree.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CCGGeometryPart
    {

        private bool m_bTextureOffset;

        private bool m_bTextureSizeSpecified;

        private bool m_bTextured;

        private int m_iFaceCount;

        private int m_iMinIndex;

        private int m_iNumVertices;

        private int m_iStartIndex;

        private long m_lTextureOffset;

        private long m_lTextureSize;

        public long TextureOffset
        {
            get
            {
                return this.m_lTextureOffset;
            }
            set
            {
                this.m_lTextureOffset = value;
            }
        }

        /// <summary>
        /// XmlSerializer treats a bool named after a member plus "Specified" as that member's
        /// presence flag: when false, TextureOffset is not written, and on reading it is set true
        /// only if the element was present. XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool TextureOffsetSpecified
        {
            get
            {
                return this.m_bTextureOffset;
            }
            set
            {
                this.m_bTextureOffset = value;
            }
        }

        public long TextureSize
        {
            get
            {
                return this.m_lTextureSize;
            }
            set
            {
                this.m_lTextureSize = value;
            }
        }

        /// <summary>
        /// Same presence rule for TextureSize; both flags default to false, so the texture values
        /// are omitted unless a caller sets the flag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public bool TextureSizeSpecified
        {
            get
            {
                return this.m_bTextureSizeSpecified;
            }
            set
            {
                this.m_bTextureSizeSpecified = value;
            }
        }

        public int StartIndex
        {
            get
            {
                return this.m_iStartIndex;
            }
            set
            {
                this.m_iStartIndex = value;
            }
        }

        public int FaceCount
        {
            get
            {
                return this.m_iFaceCount;
            }
            set
            {
                this.m_iFaceCount = value;
            }
        }

        public int MinIndex
        {
            get
            {
                return this.m_iMinIndex;
            }
            set
            {
                this.m_iMinIndex = value;
            }
        }

        public int NumVertices
        {
            get
            {
                return this.m_iNumVertices;
            }
            set
            {
                this.m_iNumVertices = value;
            }
        }

        /// <summary>
        /// Written as an attribute and set independently of the two Specified flags above.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Textured
        {
            get
            {
                return this.m_bTextured;
            }
            set
            {
                this.m_bTextured = value;
            }
        }
    }
}
