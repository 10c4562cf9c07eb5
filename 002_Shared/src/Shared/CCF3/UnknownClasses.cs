namespace Shared.CCF3
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Groups object types under an index. ObjType.variant refers to that index.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class VariantType
    {
        /// <summary>
        ///   <para>Name of the variant type group.</para>
        /// </summary>
        [XmlAttribute]
        public string variantname { get; set; }

        /// <summary>
        ///   <para>Index referred by <see cref="ObjType.variant"/> of the attributed <see cref="ObjType"/>.</para>
        /// </summary>
        [XmlAttribute]
        public int index { get; set; }

        /// <summary>
        /// Serialized as a wrapper element holding one "ObjType" element per entry.
        /// </summary>
        [XmlArrayItem("ObjType", IsNullable = true)]
        public ObjType[] ObjTypes { get; set; }
    }

    [Serializable]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class ObjType
    {
        /// <summary>
        ///   <para>Sets or retrieves the objects geometry type. <list type="bullet">
        ///       <item>
        ///         <description>
        ///           <para>1 - triangle</para>
        ///         </description>
        ///       </item>
        ///       <item>
        ///         <description>
        ///           <para>2 - line</para>
        ///         </description>
        ///       </item>
        ///       <item>
        ///         <description>
        ///           <para>4 - point</para>
        ///         </description>
        ///       </item>
        ///     </list>
        ///   </para>
        /// </summary>
        [XmlIgnore]
        public int variant { get; set; }

        /// <summary>
        /// Not serialized, so the back reference never reaches the XmlSerializer and forms no
        /// cycle. After loading, both this and variant keep their defaults until code sets them.
        /// </summary>
        [XmlIgnore]
        public ObjType parent { get; set; }

        /// <summary>
        ///   <para>Sets or retrieves the type name information.</para>
        /// </summary>
        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        ///   <para>Sets or retrieves the total count of instance of this type within a given CCM.</para>
        /// </summary>
        [XmlAttribute]
        public int count { get; set; }

        [XmlAttribute]
        public int typebits { get; set; }

        /// <summary>
        /// Nested object types that form a tree. Each level uses the same ObjType shape.
        /// </summary>
        [XmlArrayItem("SubType", IsNullable = true)]
        public ObjType[] SubTypes { get; set; }
    }
}
