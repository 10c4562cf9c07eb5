/*
 * Entity that adds an owning ModelOwner and a list of history entries to the shared set data
 * inherited from TerrainSetCommon. Update copies the base data and Owner from another set.
 * CloneForSerialisation builds such a copy and then replaces its Owner with that owner's own
 * serialisation clone.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Import;
using MELLAZO.LorvaTo.Domain.Administration;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Domain.Data {
  [Serializable]
  public class TerrainSet : TerrainSetCommon {

    public TerrainSet() : base() {
      this.HistoryEntries = new List<SetHistoryEntry>();
    }

    public TerrainSet(ModelOwner owner, string strName) : base(strName) {
      this.HistoryEntries = new List<SetHistoryEntry>();
      this.Owner = owner;
    }
    public TerrainSet(ModelOwner owner, string strName, int iSrid) : this(owner, strName) {
      this.SRID = iSrid;
    }
    private TerrainSet(TerrainSet set) : this() {
      Update(set);
    }

    public virtual void Update(TerrainSet set) {
      base.Update((AbstractSet)set);
      this.Owner = set.Owner;
    }

    #region Attribute - Properties
    public virtual ModelOwner Owner { get; protected set; }
    #endregion

    public virtual IList<SetHistoryEntry> HistoryEntries { get; protected set; }

    public override AbstractSet CloneForSerialisation() {
      TerrainSet clone = new TerrainSet(this);
      // Update copied the Owner reference. It is swapped here for a clone, or set to null when
      // there is no owner.
      clone.Owner = (Owner != null) ? this.Owner.CloneForSerialisation() : null;      
      return clone;
    }

  }
}
