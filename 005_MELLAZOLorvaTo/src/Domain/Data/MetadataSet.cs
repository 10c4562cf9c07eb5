/*
 * A named set with an owner and history entries; CloneForSerialisation copies it through the
 * private constructor and Update, then swaps in a cloned owner.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Administration;

namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public class MetadataSet : MetadataSetCommon
    {

        protected MetadataSet()
        {
            HistoryEntries = new List<SetHistoryEntry>();
        }

        public MetadataSet( ModelOwner owner, string strName)
            : base(strName)
        {
            HistoryEntries = new List<SetHistoryEntry>();
            Owner = owner;
        }

        /// <summary>
        /// Chains to the protected constructor first, so the copy gets its own empty HistoryEntries
        /// list before Update runs.
        /// </summary>
        private MetadataSet( MetadataSet set )
            : this()
        {
            Update(set);
        }

        public virtual void Update(MetadataSet set)
        {
            base.Update((AbstractSet)set);
            Owner = set.Owner;
        }

        public virtual ModelOwner                 Owner          { get; protected set; }
        public virtual IList<SetHistoryEntry>     HistoryEntries { get; protected set; }

        public override AbstractSet CloneForSerialisation()
        {
            MetadataSet setReturn = new MetadataSet(this);
            // Update copied the same Owner reference; this replaces it with a separate clone, or
            // with null when there is no owner.
            setReturn.Owner = Owner != null ? Owner.CloneForSerialisation(): null;
            return setReturn;
        }
    }
}
