/*
 * Represents one file listed in the index; name, size and cchash are written as XML attributes.
 * BlockIdx is not serialised and is readonly, so only the constructor that takes an index sets it.
 * Entries built through the empty constructor, as during XML reading, never receive one, and
 * BlockX and BlockY then read from the field's default. Url is likewise skipped by XML and left
 * for code to fill.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Shared.Formats.Common;

namespace Shared.CCF3
{
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class CompactCityModelEntry : IMissingFile
    {
        [XmlIgnore]
        public readonly BlockIdx BlockIdx;
        private string nameField;
        private long sizeField;
        private string cchashField;

        [XmlIgnore]
        public ModelUrl Url { get; set; }

        public CompactCityModelEntry()
        {

        }

        public CompactCityModelEntry(BlockIdx idx)
        {
            this.BlockIdx = idx;
        }

        [XmlIgnore()]
        public int BlockX { get { return ((IdxBase<short, BlockIdx>)BlockIdx).X; } }

        [XmlIgnore()]
        public int BlockY { get { return ((IdxBase<short, BlockIdx>)BlockIdx).Y; } }

        [XmlAttribute()]
        public string name
        {
            get {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute()]
        public long size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
            }
        }

        [XmlAttribute()]
        public string cchash
        {
            get
            {
                return this.cchashField;
            }
            set
            {
                this.cchashField = value;
            }
        }

        public override string ToString()
        {
            // Returns just the file name, or null when no name has been set.
            return this.name;
        }
    }
}
