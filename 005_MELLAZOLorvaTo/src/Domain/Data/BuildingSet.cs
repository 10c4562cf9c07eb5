/*
 * Building set that adds an owner, the selections it was built from and a list of history entries
 * to the summary statistics kept by BuildingSetCommon. The constructors start both lists empty,
 * and Update copies the shared statistics through the base class before it copies the owner and
 * the selection list. CloneForSerialisation copies the set through the private copy constructor.
 * It then replaces the owner with a serialisation copy, and either clones each origin selection or
 * sets the list to null.
 */
using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Selection;
using NHibernate;

namespace MELLAZO.LorvaTo.Domain.Data
{
    /// <summary>
    /// Building set
    /// </summary>
    [Serializable]
    public class BuildingSet : BuildingSetCommon
    {
        #region CONS
        /// <summary>
        /// Both lists start empty rather than null, and the copy constructor chains here as well.
        /// </summary>
        public BuildingSet()
        {
            this.OriginSelections = new List<Selection.Selection>();
            this.HistoryEntries = new List<SetHistoryEntry>();
        }

        public BuildingSet(ModelOwner owner, string strName)
            : base(strName)
        {
            this.OriginSelections = new List<Selection.Selection>();
            this.HistoryEntries = new List<SetHistoryEntry>();
            this.Owner = owner;
        }

        public BuildingSet(ModelOwner owner, string strName, int iSrid)
            : this(owner, strName)
        {
            this.SRID = iSrid;
        }

        /// <summary>
        /// Copy constructor with pk.
        /// </summary>
        private BuildingSet(BuildingSet set)
            : this()
        {
            // Chaining to this() first means the copy gets a fresh, empty HistoryEntries list,
            // because Update never copies that list.
            Update(set);
        }

        #endregion CONS

        #region public methods

        public virtual void Update(BuildingSet set)
        {
            base.Update(set);
            this.Owner = set.Owner;
            // Only the list reference is assigned, so both sets share one OriginSelections list
            // until a clone replaces it.
            this.OriginSelections = set.OriginSelections;
        }

        #endregion public methods

        #region Distinct properties

        /// <summary>
        /// Owner of the set
        /// </summary>
        public virtual ModelOwner Owner { get; protected set; }

        /// <summary>
        /// The list of selections that were applied to the building set as it evolved.
        /// </summary>
        public virtual IList<Selection.Selection> OriginSelections { get; protected set; }

        #endregion Properties
        #region Additional properties

        /// <summary>
        /// Collection of historic entries describing changes to this set
        /// </summary>
        public virtual IList<SetHistoryEntry> HistoryEntries { get; protected set; }

        #endregion Properties
        #region Serialization

        public override AbstractSet CloneForSerialisation()
        {
            return CloneForSerialisation(true, null);
        }

        /// <summary>
        /// Passing false leaves the clone's OriginSelections null. Passing true clones each
        /// selection with the given session, and RegionSelection in turn clones its own building
        /// set with false, which ends the chain.
        /// </summary>
        public virtual AbstractSet CloneForSerialisation(bool bCloneOriginSelections, ISession session)
        {
            BuildingSet set = new BuildingSet(this);
            set.Owner = this.Owner != null ? this.Owner.CloneForSerialisation() : null;
            if (bCloneOriginSelections && this.OriginSelections != null)
            {
                set.OriginSelections = new List<Selection.Selection>(this.OriginSelections.Count);
                foreach (Selection.Selection selection in this.OriginSelections)
                    set.OriginSelections.Add(selection.CloneForSerialisation(session));
            }
            else
                set.OriginSelections = null;
            
            return set;
        }

        #endregion Serialization
    }
}
