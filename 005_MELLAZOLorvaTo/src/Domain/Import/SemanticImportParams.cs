/*
 * Holds the settings for reading semantic data: source files, a delimiter, a restriction, an ID
 * prefix and a mapping from column index to metadata category. The mapping lives in one protected
 * string of "index,category" entries joined by ';'. AddMapping appends to it, GetMapping parses it
 * back into pairs, and ClearMapping resets it to null. Update copies all of these from another
 * SemanticImportParams and shares its SourceFiles list, while CloneForSerialisation gives the
 * clone its own list of cloned source files.
 */
using System;
using System.Collections.Generic;

using MelnoNo.Shared.Common_Classes;

using MELLAZO.LorvaTo.Domain.Data;

namespace MELLAZO.LorvaTo.Domain.Import
{
    /// <summary>
    /// Params to import semantic data
    /// </summary>
    [Serializable]
    public class SemanticImportParams : ImportParams
    {
        ///<summary>
        ///File delimiter
        ///</summary>
        public virtual char Delimiter { get; set; }
        public virtual SemanticImportRestriction ImportRestriction { get; set; }
        public virtual string IDPrefix { get; set; }
        /// <summary>
        /// After AddMapping(2, a) and then AddMapping(5, b), this holds "2,A;5,B", where A and B
        /// are the categories' integer values; null means nothing is mapped.
        /// </summary>
        protected virtual string Mapping { get; set; }

        /// <summary>
        /// Does not set Format, SourceFiles or the defaults itself; Update takes SourceFiles,
        /// Delimiter, Mapping, IDPrefix and ImportRestriction from param.
        /// </summary>
        public SemanticImportParams(SemanticImportParams param)
            : base(param)
        {
            this.Update(param);
        }

        public SemanticImportParams()
            : base()
        {
            this.Format = ImportFormat.Semantic;

            this.SourceFiles = new List<SourceFile>();
            // (char)0 is the NUL character, the starting value until a delimiter is set or copied.
            this.Delimiter = (char)0;
            this.ImportRestriction = SemanticImportRestriction.All;
        }

        public override void Update(ImportParams param)
        {
            // The is test is false for null as well, so a null argument also throws here.
            if (!(param is SemanticImportParams))
                throw new Exception("Invalid type");

            base.Update(param);

            // Only the reference is copied, so both objects hold the same list and a change
            // through one shows in the other.
            this.SourceFiles = ((SemanticImportParams)param).SourceFiles;

            this.Delimiter = ((SemanticImportParams)param).Delimiter;
            this.Mapping = ((SemanticImportParams)param).Mapping;
            this.IDPrefix = ((SemanticImportParams)param).IDPrefix;
            this.ImportRestriction = ((SemanticImportParams)param).ImportRestriction;
        }

        public virtual IList<SourceFile> SourceFiles { get; protected set; }

        public virtual void AddMapping(int index, SemanticMetadataCategory category)
        {
            if (Mapping != null)
            {
                // first check that the index has not been mapped yet
                string[] columns = Mapping.Split(new char[] { ';' });
                string[] pair;
                foreach (string col in columns)
                {
                    pair = col.Split(new char[] { ',' });
                    // A matching index throws, so each column index appears at most once; with
                    // Mapping "2,3", AddMapping(2, x) throws, while AddMapping(4, x) gives
                    // "2,3;4,X".
                    if (int.Parse(pair[0]) == index)
                        throw new Exception("column index " + index + " already has category " + ((SemanticMetadataCategory)int.Parse(pair[1])).ToString());
                }

                Mapping += ";" + index + "," + ((int)category).ToString();
            }
            else
                Mapping = index + "," + ((int)category).ToString();
        }

        public virtual void ClearMapping()
        {
            Mapping = null;
        }

        /// <summary>
        /// Returns null rather than an empty list when nothing is mapped; otherwise it returns one
        /// pair per entry, in the order the entries were added.
        /// </summary>
        public virtual List<Pair<int, SemanticMetadataCategory>> GetMapping()
        {
            if (Mapping != null)
            {
                string[] columns = Mapping.Split(new char[] { ';' });
                List<Pair<int, SemanticMetadataCategory>> result = new List<Pair<int, SemanticMetadataCategory>>(columns.Length);
                string[] pair;
                foreach (string col in columns)
                {
                    pair = col.Split(new char[] { ',' });
                    result.Add(new Pair<int, SemanticMetadataCategory>(int.Parse(pair[0]), (SemanticMetadataCategory)int.Parse(pair[1])));
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// The copy constructor leaves the result sharing this object's list; this step replaces it
        /// with a new list holding each file's CloneForSerialisation result. When SourceFiles is
        /// null, the clone keeps null.
        /// </summary>
        public override ImportParams CloneForSerialisation()
        {
            SemanticImportParams result = new SemanticImportParams(this);
            if (this.SourceFiles != null)
            {
                result.SourceFiles = new List<SourceFile>(this.SourceFiles.Count);
                foreach (var sourceFile in this.SourceFiles)
                {
                    result.SourceFiles.Add(sourceFile.CloneForSerialisation());
                }
            }

            return result;
        }
    }
}
