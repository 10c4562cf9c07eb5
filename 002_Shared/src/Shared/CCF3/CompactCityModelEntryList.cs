using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using Shared.Formats.Common;

namespace Shared.CCF3
{
    /// <summary>
    /// Index of tile files, split by file extension into a list for ".zct" files and one for all
    /// others.
    /// </summary>
    [DesignerCategory("code")]
    [Serializable]
    [XmlType(AnonymousType = true)]
    [DebuggerStepThrough]
    public class CompactCityModelEntryList
    {
        /// <summary>
        /// Name lookups built lazily from the lists on first GetEntry and rebuilt after entries are
        /// added or removed.
        /// </summary>
        private Dictionary<string, CompactCityModelEntry> dicZCP;
        private Dictionary<string, CompactCityModelEntry> dicZCT;

        [XmlArrayItem("Entry", IsNullable = true)]
        public List<CompactCityModelEntry> ZCPList
        {
            get { return this._ZCPList; }
            set { this._ZCPList = value; }
        }

        [XmlArrayItem("Entry", IsNullable = true)]
        public List<CompactCityModelEntry> ZCTList
        {
            get { return this._ZCTList; }
            set { this._ZCTList = value; }
        }

        private List<CompactCityModelEntry> _ZCPList;
        private List<CompactCityModelEntry> _ZCTList;

        /// <summary>
        /// Duplicate names in either list make Dictionary.Add throw; a null list gives an empty
        /// dictionary.
        /// </summary>
        private void CreateDictionarys()
        {
            if (dicZCP == null)
            {
                // AddEntry and RemoveEntry clear the lookups so they are rebuilt here.
                dicZCP = new Dictionary<string, CompactCityModelEntry>(ZCPList != null ? ZCPList.Count : 0);
                if (ZCPList != null)
                {
                    foreach (var entry in ZCPList)
                        dicZCP.Add(entry.name, entry);
                }
            }
            if (dicZCT == null)
            {
                dicZCT = new Dictionary<string, CompactCityModelEntry>(ZCTList != null ? ZCTList.Count : 0);
                if (ZCTList != null)
                {
                    foreach (var entry in ZCTList)
                        dicZCT.Add(entry.name, entry);
                }
            }
        }

        /// <summary>
        /// returns the entry with the given filename.
        /// </summary>
        /// <returns>the entry with the given filename</returns>
        public CompactCityModelEntry GetEntry(string entryName)
        {
            CreateDictionarys();

            // The suffix check is case sensitive, so ".ZCT" names are looked up in the other list.
            if (entryName.EndsWith(".zct"))
                return dicZCT[entryName];
            // An unknown name throws KeyNotFoundException rather than returning null.
            return dicZCP[entryName];
        }

        /// <summary>
        /// Removes the given file from the index file.
        /// returns true, if the file was removed.
        /// </summary>
        public bool RemoveEntry(string entryName)
        {
            // Only the first entry with a matching name is removed; the lookup dictionaries are
            // rebuilt on the next GetEntry.
            List<CompactCityModelEntry> list;
            if (entryName.EndsWith(".zct"))
            {
                list = ZCTList;
            }
            else
            {
                list = ZCPList;
            }
            int index = 0;
            // Throws if the chosen list is null.
            foreach (var e in list)
            {
                if (e.name == entryName)
                    break;
                index++;
            }

            // When no match is found the index ends at Count, e.g. 3 entries with no match give
            // index 3 and nothing is removed.
            bool removed = index < list.Count;
            if (removed)
            {
                list.RemoveAt(index);
                dicZCP = null;
                dicZCT = null;
            }

            return removed;
        }

        /// <summary>
        /// Adds a filename to the index file.
        /// </summary>
        public void AddEntry(BlockIdx idx, string entryName, string md5Hash, long size)
        {
            // The list for the matching extension is created on first use, so AddEntry works on a
            // freshly read or empty index.
            var entry = new CompactCityModelEntry(idx);
            entry.name = entryName;
            entry.cchash = md5Hash;
            entry.size = size;
            dicZCP = null;
            dicZCT = null;

            if (entryName.EndsWith(".zct"))
            {
                if (ZCTList == null)
                {
                    ZCTList = new List<CompactCityModelEntry>();
                }
                ZCTList.Add(entry);
            }
            else
            {
                if (ZCPList == null)
                {
                    ZCPList = new List<CompactCityModelEntry>();
                }
                ZCPList.Add(entry);
            }
        }
    }
}
