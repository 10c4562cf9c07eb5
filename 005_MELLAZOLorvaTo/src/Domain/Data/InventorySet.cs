using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Domain.Administration;

namespace MELLAZO.LorvaTo.Domain.Data
{
    //this class is mapped to a database entity
    [Serializable]
    public class InventorySet : InventorySetCommon
    {
        #region public constructors

        /// <summary>
        /// Creates a new inventory set
        /// </summary>
        public InventorySet()
        {
            // HistoryEntries starts empty. Its setter is protected, so callers fill this list
            // instead of replacing it.
            HistoryEntries = new List<SetHistoryEntry>();
        }

        /// <summary>
        /// Creates a new inventory set for the given owner and with the given name
        /// </summary>
        public InventorySet(ModelOwner owner, string strName) : base(strName)
        {
            // This constructor chains to base(strName), not this(), so HistoryEntries has to be
            // created here as well.
            HistoryEntries = new List<SetHistoryEntry>();
            Owner = owner;
        }

        /// <summary>
        /// Creates a new inventory set for the given owner and with the given name and srid
        /// </summary>
        public InventorySet(ModelOwner owner, string strName, int iSrid) 
            : this(owner, strName)
        {
            SRID = iSrid;
        }

        

        /// <summary>
        /// Clone constructor. HistoryEntries stays empty. Update copies the common fields (pkId
        /// included) and the same Owner instance.
        /// </summary>
        private InventorySet(InventorySet set) : this() //create a clone
        {
            Update(set);
        }
        #endregion

        /// <summary>
        /// Updates the values of the current set to the values of the 
        /// given set except its primary key and the given name 
        /// </summary>
        /// <param name="set">The set wich contains the new values</param>
        public virtual void Update(InventorySet set)
        {
            base.Update((AbstractSet)set);
            Owner = set.Owner;
        }

        #region public properties

        public virtual ModelOwner Owner { get; protected set; }

        public virtual IList<SetHistoryEntry> HistoryEntries { get; protected set; }
        #endregion

        public override AbstractSet CloneForSerialisation()
        {
            InventorySet setDest = new InventorySet(this);
            // Replaces the Owner that Update shared with a clone of it. A null Owner stays null.
            setDest.Owner = (Owner != null) ? Owner.CloneForSerialisation() : null;

            return setDest;
        }
    }
}
