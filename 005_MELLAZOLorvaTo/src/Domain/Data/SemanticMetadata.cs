/*
 * Describes one semantic attribute column of a building or metadata set: its column name,
 * description, category, value type, function and whether to index it, plus the attribute rows
 * attached to it. The public constructor ties it to a MetadataSetCommon with an empty row list and
 * a neutral category, hook and function. SetFunctionProperty later derives Function from Category.
 * UpdateNonDBMember copies only the scalar fields, and CloneForSerialisation uses it to build a
 * detached copy without the set or rows. GetCleanColumnName turns arbitrary text into an
 * identifier-like column name, and SemanticMetadataComparision orders instances by pkId.
 */
using System;
using System.Collections.Generic;

using System.Text;
using MelnoNo.Shared.Semantic;


namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public class SemanticMetadata : AbstractParentObjectLong
    {
        #region properties

        public virtual MetadataSetCommon MetadataSet { get; protected set; }

        public virtual string ColumnName { get; set; }

        public virtual string Description { get; set; }

        public virtual bool CreateIndex { get; set; }

        /// <summary>Id of the BuildingSet or MetadataSet</summary>
        public virtual long SetId { get; set; }

        public virtual SemanticMetadataCategory Category { get; set; }

        public virtual AttributeHookType AttributeHookType { get; set; }

        public virtual SemanticValueType ValueType { get; set; }

        public virtual SemanticFunction Function { get; set; }


        #endregion


        #region associations

        public virtual IList<SemanticAttribute> Rows { get; protected set; }

        #endregion associations


        #region ctor

        /// <summary>
        /// Leaves Rows, MetadataSet and the enum properties at their defaults; only the public
        /// constructor initialises them.
        /// </summary>
        protected SemanticMetadata()
        {
        }

        public SemanticMetadata(MetadataSetCommon set)
            : this()
        {
            this.MetadataSet = set;
            Rows = new List<SemanticAttribute>();
            Category = SemanticMetadataCategory.Uncategorized;
            AttributeHookType = AttributeHookType.None;
            Function = SemanticFunction.None;
        }
        /// <summary>
        /// Copy constructor used by CloneForSerialisation; the copy starts with no set and no rows
        /// because the protected constructor assigns neither.
        /// </summary>
        private SemanticMetadata(SemanticMetadata cpy) : this() { UpdateNonDBMember(cpy); }

        /// <summary>
        /// Copies pkId and every scalar property but not MetadataSet or Rows, so the target keeps
        /// its own associations.
        /// </summary>
        public virtual void UpdateNonDBMember(SemanticMetadata m)
        {
            this.pkId = m.pkId;
            this.ColumnName = m.ColumnName;
            this.Description = m.Description;
            this.Category = m.Category;
            this.AttributeHookType = m.AttributeHookType;
            this.ValueType = m.ValueType;
            this.Function = m.Function;
            this.CreateIndex = m.CreateIndex;
            this.SetId = m.SetId;
        }


        /// <summary>
        /// Derives Function from Category. Five categories map to their matching function.
        /// Uncategorized and the street, house number, position and ID categories leave Function as
        /// it was instead of resetting it. Any other category throws NotImplementedException.
        /// </summary>
        public virtual void SetFunctionProperty()
        {
            switch (Category)
            {
                case SemanticMetadataCategory.AddressCity:
                    Function = SemanticFunction.AddressCity;
                    break;
                case SemanticMetadataCategory.AddressStreet:
                case SemanticMetadataCategory.AddressHouseNr:
                case SemanticMetadataCategory.PosX:
                case SemanticMetadataCategory.PosY:
                case SemanticMetadataCategory.PosZ:
                case SemanticMetadataCategory.ID:
                    // Stops in an attached debugger so these categories get noticed; without a
                    // debugger, execution goes straight on to the Uncategorized case.
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                    goto case SemanticMetadataCategory.Uncategorized;
                case SemanticMetadataCategory.AddressZipCode:
                    Function = SemanticFunction.AddressZipCode;
                    break;
                case SemanticMetadataCategory.POIName:
                    Function = SemanticFunction.POIName;
                    break;
                case SemanticMetadataCategory.POIHtmlcode:
                    Function = SemanticFunction.POIHTMLCode;
                    break;
                case SemanticMetadataCategory.BasicLink:
                    Function = SemanticFunction.BasicLink;
                    break;
                case SemanticMetadataCategory.Uncategorized:
                    break;
                default:
                    throw new NotImplementedException("Missing case for SemanticMetadataCategory");
            }
        }

        #endregion ctor

        #region overrides
        public override bool Equals(object obj) { return base.Equals(obj); }
        /// <summary>
        /// The hash depends only on pkId, so changing pkId while the instance sits in a hash-based
        /// collection makes it unfindable there.
        /// </summary>
        public override int GetHashCode() { return pkId.GetHashCode(); }

        public override string ToString() { return ColumnName; }

        public virtual string DumpString()
        {
            StringBuilder b = new StringBuilder();
            b.Append("MetadataSet: ").AppendLine(this.MetadataSet != null ? this.MetadataSet.Name : "empty");
            b.Append("ColumnName: ").AppendLine(ColumnName);
            b.Append("Description: ").AppendLine(Description);
            b.Append("CreateIndex: ").AppendLine(CreateIndex.ToString());
            b.Append("Category: ").AppendLine(Category.ToString());
            b.Append("AttributeHookType: ").AppendLine(AttributeHookType.ToString());
            b.Append("ValueType: ").AppendLine(ValueType.ToString());
            b.Append("Function: ").AppendLine(Function.ToString());
            // Rows is null on serialisation clones, which therefore print "unknown".
            b.Append("RowCount: ").AppendLine(Rows != null ? Rows.Count.ToString() : "unknown");
            return b.ToString();
        }

        /// <summary>
        /// Keeps ASCII letters in any position and digits or underscores after the first position.
        /// Other characters in later positions become '_', and invalid leading characters are
        /// removed. Example: "1a-b" drops '1' to give "a-b", then '-' becomes '_', returning "a_b".
        /// A null argument throws.
        /// </summary>
        public static string GetCleanColumnName(string str)
        {
            char[] chrs = str.ToCharArray();
            bool updated = false;
            for (int i = 0; i < chrs.Length; i++)
            {
                char c = chrs[i];
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z')
                    continue;

                if (i > 0 && c >= '0' && c <= '9')
                    continue;

                if (i > 0 && c == '_')
                    continue;

                if (i == 0)
                {
                    char[] newChrs = new char[chrs.Length - 1];
                    Array.Copy(chrs, 1, newChrs, 0, newChrs.Length);
                    chrs = newChrs;
                    // Re-examines the same index, which now holds the next character, so a run of
                    // invalid leading characters such as "__x" is removed entirely.
                    i--;
                    updated = true;
                    continue;
                }

                chrs[i] = '_';
                updated = true;
            }

            // Returns the original string instance when no character needed changing.
            if (!updated)
                return str;

            if (chrs.Length > 0)
                return new string(chrs);

            // Reached when every character was stripped as leading, e.g. "123" loses '1', then
            // '2', then '3'; the GUID suffix makes each such fallback name distinct.
            return "INVALIDNAME" + Guid.NewGuid();
        }

        #endregion overrides

        /// <summary>
        /// Produces a detached copy that carries pkId and the scalar fields only; nulling
        /// MetadataSet and Rows keeps the set and its rows out of the serialised result.
        /// </summary>
        public virtual SemanticMetadata CloneForSerialisation()
        {
            var clone = new SemanticMetadata(this);
            clone.MetadataSet = null;
            clone.Rows = null;
            return clone;
        }
    }

    public class SemanticMetadataComparision : IComparer<SemanticMetadata>
    {
        #region IComparer<SemanticMetadata> Members

        /// <summary>
        /// Ascending by pkId; equal ids compare as 0, and a null argument throws.
        /// </summary>
        public int Compare(SemanticMetadata x, SemanticMetadata y)
        {
            if (x.pkId > y.pkId)
                return 1;

            if (x.pkId < y.pkId)
                return -1;

            return 0;
        }

        #endregion
    }
}
