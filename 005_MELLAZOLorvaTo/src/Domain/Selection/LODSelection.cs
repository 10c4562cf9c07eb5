/*
 * LODSelection is a selection over a building set that decides which level-of-detail variants of
 * buildings survive filtering. Its flags either keep only the highest LOD per building Id, or keep
 * LODs 1 to 4 chosen individually. DoFilter applies these flags in place to a caller's list.
 * CloneForSerialisation produces a copy whose owner and set are replaced by their own
 * serialisation clones.
 */
using System;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;

namespace MELLAZO.LorvaTo.Domain.Selection
{
    [Serializable()]
    public class LODSelection : Selection
    {
        protected LODSelection() { }

        /// <summary>
        /// Rejects any set whose Type is not BuildingSet. A new selection defaults to highest-LOD
        /// mode with all four individual flags off.
        /// </summary>
        public LODSelection(ModelOwner owner, BuildingSetCommon set) : base(owner, set) 
        { 
            if (set.Type != AbstractSet.SetType.BuildingSet)
                throw new Exception("Set must be a BuildingSet");

            this.UseHighestLod = true;
            this.UseLod1 = UseLod2 = UseLod3 = UseLod4 = false;
        }

        public LODSelection(LODSelection lodSelection)
        {
            Update(lodSelection);
  
        }

        /// <summary>
        /// Copies the base selection state first, then the five LOD flags from the parameter, which
        /// is cast to LODSelection.
        /// </summary>
        public override void Update(Selection param)
        {
            base.Update(param);
            UseLod1 = ((LODSelection)param).UseLod1;
            UseLod2 = ((LODSelection)param).UseLod2;
            UseLod3 = ((LODSelection)param).UseLod3;
            UseLod4 = ((LODSelection)param).UseLod4;
            UseHighestLod = ((LODSelection)param).UseHighestLod;

            if (!(param is LODSelection))
                throw new Exception("Invalid type");
            if (param.Type != this.Type)
                throw new Exception("Invalid type");

        }


        public virtual bool UseLod1 {  get;  set; }
        public virtual bool UseLod2 { get; set; }
        public virtual bool UseLod3 { get; set; }
        public virtual bool UseLod4 { get; set; }
        public virtual bool UseHighestLod { get; set; }

        /// <summary>
        /// Owner and Set on the result, when present, are swapped for their serialisation clones;
        /// the set clone is requested with false and the given session. Assigning on the result
        /// leaves this selection's own references as they were.
        /// </summary>
        public override Selection CloneForSerialisation(NHibernate.ISession session)
        {
            LODSelection result = new LODSelection(this);

            if (result.Owner != null)
            {
                result.Owner = result.Owner.CloneForSerialisation();
            }

            if (result.Set != null)
                result.Set = ((BuildingSet)result.Set).CloneForSerialisation(false, session);

            return result;
        }
        #region Filter
        
        /// <summary>
        /// Removes filtered buildings from the passed list in place. Candidates are collected first
        /// and removed after the scan, because removing from a list while a foreach enumerates it
        /// invalidates the enumerator.
        /// </summary>
        public virtual void DoFilter(System.Collections.Generic.IList<Building> buildings)
        {
            System.Collections.Generic.List<Building> removedBuildings = new System.Collections.Generic.List<Building>();

            // Highest-LOD mode keeps one building per Id. Example: entries with Id A at Lod 2,
            // then Lod 3, then Lod 1. The Lod 2 entry is stored, then displaced and marked for
            // removal by Lod 3, and Lod 1 is marked as lower, leaving only Lod 3. On an equal Lod,
            // the entry seen first is kept.
            if(UseHighestLod)
            {
                System.Collections.Generic.Dictionary<string, Building> lodBuildings = new System.Collections.Generic.Dictionary<string, Building>(buildings.Count);

                foreach(Building element in buildings)
                {
                    Building storedElement;
                    if (lodBuildings.TryGetValue(element.Id, out storedElement))
                    {
                        if (storedElement.Lod > element.Lod || storedElement.Lod == element.Lod)
                        {
                            removedBuildings.Add(element);
                        }
                        if (storedElement.Lod < element.Lod)
                        {
                            removedBuildings.Add(storedElement);
                            lodBuildings[element.Id] = element;
                        }
                    }
                    else
                    {
                        lodBuildings.Add(element.Id, element);
                    }
                }
            }
            else
            {
                foreach (Building element in buildings)
                {
                    // A building whose Lod is not 1 to 4 matches no case and is always kept.
                    switch (element.Lod)
                    {
                        case 1:
                            if (!UseLod1) removedBuildings.Add(element);
                            break;
                        case 2:
                            if (!UseLod2) removedBuildings.Add(element);
                            break;
                        case 3:
                            if (!UseLod3) removedBuildings.Add(element);
                            break;
                        case 4:
                            if (!UseLod4) removedBuildings.Add(element);
                            break;
                    }
                }
            }
            foreach (Building b in removedBuildings)
            {
                buildings.Remove(b);
            }
        }

        #endregion
    }
}
