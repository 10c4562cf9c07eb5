using System;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Values are set only at construction. The protected constructor exists for NHibernate, which
    /// needs a parameterless one.
    /// </summary>
    [Serializable]
    public class SetHistoryEntry : AbstractParentObjectLong
    {
        protected SetHistoryEntry()
        {
        }

        public SetHistoryEntry(AbstractSet set, string strTitle, string strDescription)
        {
            Set = set;
            Title = strTitle;
            Description = strDescription;
            // Local time, not UTC, so entries from machines in different time zones do not compare
            // directly.
            Timestamp = DateTime.Now;
        }

        #region Properties
        public virtual AbstractSet Set { get; protected set; }
        public virtual string Title { get; protected set; }
        public virtual string Description { get; protected set; }
        /// <summary>
        /// Timestamp is the Point in time at which a history entry is created.
        /// 
        /// The point in time is not exactly the point in time at which an 
        /// update is performed. The timestamp is set on creation of the 
        /// SetHistoryEntry, which is done directly before the update is
        /// performed.
        /// </summary>
        public virtual DateTime Timestamp { get; protected set; }
        #endregion
    }
}
