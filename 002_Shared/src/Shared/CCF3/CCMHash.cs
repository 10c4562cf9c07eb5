/*
 * Holds one XML record with three string attributes: CCM, Hash and Url. It also carries a ModelUrl
 * object that the XML mapping skips.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Shared.CCF3
{
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class CCMHash : ICCMHash
    {
        private string ccmIdField;
        private string hashField;
        private string urlField;

        [XmlAttribute()]
        public string CCM
        {
            get { return this.ccmIdField; }
            set { this.ccmIdField = value; }
        }

        [XmlAttribute()]
        public string Hash
        {
            get { return this.hashField; }
            set { this.hashField = value; }
        }

        [XmlAttribute()]
        public string Url
        {
            get { return this.urlField; }
            set { this.urlField = value; }
        }

        /// <summary>
        /// Excluded from XML, so after reading it stays null until code assigns it; nothing here
        /// derives it from the Url string.
        /// </summary>
        [XmlIgnore]
        public ModelUrl ModelUrl { get; set; }
    }
}
