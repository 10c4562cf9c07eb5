/*
 * Describes one grid block. IndexX and IndexY are written as attributes on the element tag and
 * give its cell. BlockMinY and BlockMaxY carry no attribute, so they are written as child elements
 * holding the block's vertical range.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Shared.CCF3
{
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class CompactCityModelBlock : ICompactCityModelBlock
    {
        private float blockMinYField;
        private float blockMaxYField;
        private int indexXField;
        private int indexYField;

        /// <summary>
        /// The setters store whatever is given; nothing here keeps BlockMinY at or below BlockMaxY.
        /// </summary>
        public float BlockMinY
        {
            get { return blockMinYField; }
            set { blockMinYField = value; }
        }

        public float BlockMaxY
        {
            get { return blockMaxYField; }
            set { blockMaxYField = value; }
        }

        [XmlAttribute()]
        public int IndexX
        {
            get { return indexXField; }
            set { indexXField = value; }
        }

        [XmlAttribute()]
        public int IndexY
        {
            get { return indexYField; }
            set { indexYField = value; }
        }
    }
}
