/*
 * Stores a named, owner-bound selection of semantic metadata ids as persisted scalar fields, and
 * turns those ids back into loaded, cloned metadata objects through an NHibernate session.
 * AddMetadataToSelection sorts each item by category into semicolon-separated id lists or a single
 * id slot, and records its set id once. GetAttributeCount, ClearSelection and the two Get methods
 * all read or reset these same fields. A value of -1 in either address slot means that slot is
 * empty.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using NHibernate;

namespace MELLAZO.LorvaTo.Domain.Selection
{
    [System.Serializable]
    public class MetadataSelection : AbstractParentObjectLong
    {
        /// <summary>
        /// The parameterless constructor sets both address slots to the -1 marker, so a new
        /// selection counts no address attributes.
        /// </summary>
        protected MetadataSelection()
        {
            MetaAddrStreet = -1;
            MetaAddrHouseNr = -1;
        }

        public MetadataSelection(ModelOwner owner, string name)
            : this()
        {
            Owner = owner;
            Name = name;
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so Update must set the address
        /// slots itself, which it does from the source.
        /// </summary>
        public MetadataSelection(MetadataSelection metadataSelection)
        {
            Update(metadataSelection);
        }

        /// <summary>
        /// Copies the source's id, name, owner, tag and stored id strings by assignment, so the
        /// copy and the source end up referencing the same Owner and SetTag objects.
        /// </summary>
        public virtual void Update(MetadataSelection param)
        {
            pkId = param.pkId;
            Name = param.Name;
            Owner = param.Owner;
            MetaBasicLinks = param.MetaBasicLinks;
            MetaAddrStreet = param.MetaAddrStreet;
            MetaAddrHouseNr = param.MetaAddrHouseNr;
            MetaObjects = param.MetaObjects;
            SetTag = param.SetTag;
        }

        public virtual ModelOwner Owner { get; set; }

        public virtual string Name { get; set; }

        public virtual MetadataSetCommon SetTag { get; set; }

        protected virtual string MetaBasicLinks { get; set; }

        protected virtual long MetaAddrStreet { get; set; }

        protected virtual long MetaAddrHouseNr { get; set; }

        protected virtual string MetaObjects { get; set; }

        /// <summary>
        /// Lists of MetaData SetTag for batch applying
        /// </summary>
        protected virtual string MetadataSets { get; set; }


        /// <summary>
        /// Metadata of any category other than the three handled below falls into the general
        /// object list.
        /// </summary>
        public virtual void AddMetadataToSelection(SemanticMetadata meta)
        {
            switch (meta.Category)
            {
                case SemanticMetadataCategory.BasicLink:
                    // A basic link is only accepted when its value type is NamedLinkList, and
                    // otherwise an exception is thrown before any field changes.
                    if (meta.ValueType != MelnoNo.Shared.Semantic.SemanticValueType.NamedLinkList)
                    {
                        throw new Exception("SemanticMetadata.ValueType must be NamedLinkList");
                    }
                    // The first id is stored on its own and later ids are appended after a ';', so
                    // adding ids 12 then 15 gives "12;15".
                    MetaBasicLinks = (MetaBasicLinks == null) ? (MetaBasicLinks = meta.pkId.ToString()) : MetaBasicLinks + ";" + meta.pkId;
                    break;
                case SemanticMetadataCategory.AddressStreet:
                    // Each address slot holds a single id, so a later street or house number
                    // replaces the earlier one.
                    MetaAddrStreet = meta.pkId;
                    break;
                case SemanticMetadataCategory.AddressHouseNr:
                    MetaAddrHouseNr = meta.pkId;
                    break;
                default:
                    MetaObjects = (MetaObjects == null) ? (MetaObjects = meta.pkId.ToString()) : MetaObjects + ";" + meta.pkId;
                    break;
            }

            // This runs after every category branch, so each added item also registers its set id.
            AddMetadataSet(meta.SetId);
        }

        public virtual int GetAttributeCount()
        {
            int iCount = 0;
            if (!string.IsNullOrEmpty(MetaBasicLinks))
            {
                // A non-empty list has one more id than it has separators, so "12;15;20" counts as
                // 3.
                iCount += 1 + Tools.GetCharCount(MetaBasicLinks, ';');
            }
            // Each address slot that is not the -1 marker adds one to the count.
            if (MetaAddrStreet != -1)
            {
                iCount++;
            }
            if (MetaAddrHouseNr != -1)
            {
                iCount++;
            }
            if (!string.IsNullOrEmpty(MetaObjects))
            {
                iCount += 1 + Tools.GetCharCount(MetaObjects, ';');
            }
            return iCount;
        }

        public virtual IList<long> GetMetadataSets()
        {
            IList<long> iList = new List<long>();
            if (!string.IsNullOrEmpty(MetadataSets))
            {
                string[] tags = MetadataSets.Split(';');
                foreach (string sTag in tags)
                {
                    // Convert.ToInt64 throws if a segment is not a valid number.
                    iList.Add(Convert.ToInt64(sTag));
                }
            }
            return iList;
        }

        /// <summary>
        /// Adds a set id only if no existing segment matches its decimal text exactly, so adding 7
        /// to "3;7" leaves it unchanged and adding 9 gives "3;7;9".
        /// </summary>
        private void AddMetadataSet(long lId)
        {
            if (!string.IsNullOrEmpty(MetadataSets))
            {
                string[] tags = MetadataSets.Split(';');
                foreach (string sTag in tags)
                {
                    if (sTag.Equals(lId.ToString()))
                    {
                        return;
                    }
                }
                MetadataSets = MetadataSets + ";" + lId;
            }
            else
            {
                MetadataSets = lId.ToString();
            }
        }

        /// <summary>
        /// Resets only the id lists and address slots, leaving Name, Owner, SetTag and the recorded
        /// set ids as they are.
        /// </summary>
        public virtual void ClearSelection()
        {
            MetaBasicLinks = null;
            MetaAddrStreet = -1;
            MetaAddrHouseNr = -1;
            MetaObjects = null;
        }

        /// <summary>
        /// Ids with no matching row are skipped, so the method returns true whenever a link list is
        /// stored, even if the resulting list is empty.
        /// </summary>
        public virtual bool GetMetadataForBasicCCQ(ISession session, out List<SemanticMetadata> links)
        {
            if (MetaBasicLinks != null)
            {
                links = new List<SemanticMetadata>();
                string[] ids = MetaBasicLinks.Split(';');
                foreach (string i in ids)
                {
                    // long.Parse throws on a segment that is not a number.
                    SemanticMetadata meta = session.Get<SemanticMetadata>(long.Parse(i));
                    if(meta != null)
                    {
                        meta = meta.CloneForSerialisation();
                        links.Add(meta);
                    }
                }
            }
            else
            {
                links = null;
            }
            return links != null;
        }

        /// <summary>
        /// The street and house number are loaded from their single-id slots and the other ids from
        /// the list. Every object that is found is cloned and has its column name checked, and the
        /// method returns true if either address was found or an object list is stored.
        /// </summary>
        public virtual bool GetMetadataForSemanticCCQ(ISession session, out SemanticMetadata street, out SemanticMetadata houseNr, out List<SemanticMetadata> other)
        {
            if (MetaAddrStreet != -1)
            {
                street = session.Get<SemanticMetadata>(MetaAddrStreet);
                if (street != null)
                {
                    street = street.CloneForSerialisation();
                    CheckColumnNames(street);
                }
            }
            else
            {
                street = null;
            }

            if (MetaAddrHouseNr != -1)
            {
                houseNr = session.Get<SemanticMetadata>(MetaAddrHouseNr);
                if (houseNr != null)
                {
                    houseNr = houseNr.CloneForSerialisation();
                    CheckColumnNames(houseNr);
                }
            }
            else
            {
                houseNr = null;
            }

            if (MetaObjects != null)
            {
                other = new List<SemanticMetadata>();
                string[] ids = MetaObjects.Split(';');
                foreach (string i in ids)
                {
                    SemanticMetadata meta = session.Get<SemanticMetadata>(long.Parse(i));
                    if (meta != null && meta != street && meta != houseNr && !other.Contains(meta))
                    {
                        meta = meta.CloneForSerialisation();
                        CheckColumnNames(meta);
                        other.Add(meta);
                    }
                }
            }
            else
            {
                other = null;
            }
            return street != null || houseNr != null || other != null;
        }

        /// <summary>
        /// If the column name matches one of these names in any letter case, an underscore is
        /// appended, so "ID" becomes "ID_". A null ColumnName makes ToLower throw.
        /// </summary>
        private static void CheckColumnNames(SemanticMetadata m)
        {
            switch (m.ColumnName.ToLower())
            {
                case "pkid":
                case "id":
                case "refx":
                case "refy":
                case "refz":
                    m.ColumnName += "_";
                    break;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Make safe for serialization
        /// </summary>
        public virtual MetadataSelection CloneForSerialisation()
        {
            // Builds the copy with the copy constructor, and then replaces its Owner with the
            // value returned by the owner's own CloneForSerialisation.
            MetadataSelection meta = new MetadataSelection(this);
            //make safe for serialisation
            if (meta.Owner != null)
            {
                meta.Owner = meta.Owner.CloneForSerialisation();
            }
            return meta;
        }
    }
}
