/*
 * Holds a model's placement settings. The origin translation and up direction are kept as text,
 * with an integer geo orientation, all written as XML child elements.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Shared.CCF3
{
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class CompactCityModelModelTransformation
    {
        /// <summary>
        /// The string fields hold text exactly as read from or written to XML; nothing here parses
        /// or checks them.
        /// </summary>
        private string originTranslationField;
        private int geoOrientationField;
        private string upDirectionField;

        public string OriginTranslation
        {
            get
            {
                return this.originTranslationField;
            }
            set
            {
                this.originTranslationField = value;
            }
        }

        public int GeoOrientation
        {
            get
            {
                return this.geoOrientationField;
            }
            set
            {
                this.geoOrientationField = value;
            }
        }

        public string UpDirection
        {
            get
            {
                return this.upDirectionField;
            }
            set
            {
                this.upDirectionField = value;
            }
        }

        /// <summary>
        /// MemberwiseClone copies all three fields; since strings are immutable and the other field
        /// is an int, changing the copy's properties leaves the source unchanged.
        /// </summary>
        public CompactCityModelModelTransformation Clone()
        {
            return (CompactCityModelModelTransformation)this.MemberwiseClone();
        }
    }
}
