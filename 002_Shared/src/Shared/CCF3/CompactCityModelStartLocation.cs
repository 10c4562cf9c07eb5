/*
 * Holds a start location. Position and Direction are kept as text elements, and type is an XML
 * attribute. Nothing here parses or checks them.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Shared.CCF3
{
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class CompactCityModelStartLocation
    {
        private string positionField;
        private string directionField;
        private string typeField;

        public string Position
        {
            get
            {
                return this.positionField;
            }
            set
            {
                this.positionField = value;
            }
        }

        public string Direction
        {
            get
            {
                return this.directionField;
            }
            set
            {
                this.directionField = value;
            }
        }

        /// <summary>
        /// No name is given to XmlAttribute, so the lowercase property name is used as the
        /// attribute name exactly as written.
        /// </summary>
        [XmlAttribute()]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public CompactCityModelStartLocation Clone()
        {
            // Every field is a string, so the copy's fields can be reassigned without touching the
            // source.
            return (CompactCityModelStartLocation)this.MemberwiseClone();
        }
    }
}
