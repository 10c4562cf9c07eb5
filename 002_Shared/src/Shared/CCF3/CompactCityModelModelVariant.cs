/*
 * A list of named variants, each holding a TypeBits string that is turned into an ObjectType on
 * first read. Clone builds a new list with a clone of every variant, so adding or removing items
 * in the copy leaves the source list untouched.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml.Schema;

namespace Shared.CCF3
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DesignerCategory("code")]
    public class CompactCityModelModelVariant : List<CompactCityModelModelVariant.Variant>
    {
        public CompactCityModelModelVariant Clone()
        {
            // ret is a new list with its own storage; the following lines fill it with cloned variants.
            var ret = new CompactCityModelModelVariant();
            var newlist = new List<CompactCityModelModelVariant.Variant>(this.Count);
            foreach (var variant in this)
            {
                newlist.Add(variant.Clone());
            }
            ret.AddRange(newlist);

            return ret;
        }

        public class Variant
        {
            [XmlAttribute]
            public string Name;

            [XmlAttribute]
            public string TypeBits;

            [XmlIgnore]
            public ObjectType UsedObjectTypesEnum
            {
                get
                {
                    // TryParse writes 0 on failure, so a missing or non-numeric TypeBits gives 0,
                    // while "12" gives 12.
                    int enumInt = 0;
                    if (TypeBits != null)
                    {
                        int.TryParse(TypeBits, out enumInt);
                    }
                    // The result is cached on first read, so later changes to TypeBits are not
                    // reflected in this property.
                    return m_UsedObjectTypesEnum ?? (m_UsedObjectTypesEnum = new ObjectType(enumInt));
                }
            }

            [XmlIgnore]
            private ObjectType m_UsedObjectTypesEnum;

            public Variant Clone()
            {
                // MemberwiseClone also copies the cached m_UsedObjectTypesEnum reference, so a
                // clone made after a read shares that same ObjectType instance with its source.
                return (Variant)this.MemberwiseClone();
            }
        }
    }
}
