/*
 * XmlSerializer classes for a root document that holds an encrypt flag and a list of entries, each
 * pairing a hash string with an id string. The code only stores these values.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Shared.XML
{
    /// <summary>
    /// Root element is named after the class and has an empty namespace; IsNullable false stops the
    /// root from being written as a nil element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class CompactCityIDs
    {

        private bool m_bEncrypt;

        private List<ID> m_IdList;

        /// <summary>
        /// Only stored and serialized as an attribute; nothing in these classes reads the flag or
        /// changes behaviour based on it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool encrypt
        {
            get
            {
                return this.m_bEncrypt;
            }
            set
            {
                this.m_bEncrypt = value;
            }
        }

        /// <summary>
        /// Each entry is written as an "ID" element directly under the root, with no wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ID")]
        public List<ID> IdList
        {
            get
            {
                return this.m_IdList;
            }
            set
            {
                this.m_IdList = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class ID
    {

        private string m_strHash;

        private string m_strId;

        /// <summary>
        /// Needed by XmlSerializer; leaves both strings null until they are set or read from XML.
        /// </summary>
        public ID() { }

        /// <summary>
        /// Assigns through the properties; either argument may be null, and a null attribute is not
        /// written.
        /// </summary>
        public ID(string strHash, string strId)
        {
            this.hash = strHash;
            this.id = strId;
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string hash
        {
            get
            {
                return this.m_strHash;
            }
            set
            {
                this.m_strHash = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id
        {
            get
            {
                return this.m_strId;
            }
            set
            {
                this.m_strId = value;
            }
        }
    }
}
