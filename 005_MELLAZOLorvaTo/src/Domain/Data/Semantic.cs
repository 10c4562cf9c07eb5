/*
 * Semantic links a building id and a SemanticType to a building set, with an optional byte payload
 * in Source. When a set is given, the constructors derive pkId from the set, id and type through
 * GetPkId. Equals and GetHashCode use only set, id and type, so pkId and Source play no part in
 * equality.
 */
using System;
using MELLAZO.LorvaTo.Domain.Administration;

using MelnoNo.Shared.Common_Interfaces;


namespace MELLAZO.LorvaTo.Domain.Data
{
    public class Semantic : AbstractParentObject
    {
        #region Construction
        protected Semantic() { }
        public Semantic(BuildingSetCommon set, Building building, SemanticType type)
        {
            Set = set;
            Id = building.Id;
            Type = type;
            // Without a set, pkId is left unset.
            if (set != null)
            {
                pkId = GetPkId(this.Set, Id, type);
            }
        }

        public Semantic(BuildingSetCommon set, string buildingId, SemanticType type)
        {
            Set = set;
            Id = buildingId;
            Type = type;
            if (set != null)
            {
                pkId = GetPkId(this.Set, Id, type);
            }
        }

        /// <summary>
        /// Unlike the other constructors, this one calls GetPkId unconditionally, so set must not
        /// be null. Source refers to the same array as the copied object.
        /// </summary>
        public Semantic(Semantic cpy, BuildingSetCommon set)
        {
            Set = set;
            Id = cpy.Id;
            Type = cpy.Type;
            pkId = GetPkId(set, Id, Type);
            Source = cpy.Source;
        }
        #endregion Construction


        #region Semantic 
        /// <summary>
        /// Calls parent.GetChildId twice: first on the building id, then on that result with the
        /// type's string form appended.
        /// </summary>
        private static string GetPkId(AbstractParentObjectLong parent, string id, SemanticType type)
        {
            string strId = parent.GetChildId(id);
            strId = parent.GetChildId(strId + type);
            return strId;
        }
        

        public override string ToString()
        {
            return Id;
        }

        #endregion Semantic

        #region ObjectOverrides

        /// <summary>
        /// The compared object's Set must not be null, since its Equals is called directly.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Semantic)
            {
                Semantic tobj = (Semantic)obj;
                return tobj.Set.Equals(Set) && tobj.Id.Equals(Id) && tobj.Type.Equals(Type);
            }
            return base.Equals(obj);
        }

        /// <summary>
        /// Combines set, id and type from seed 27 with multiplier 23; a null Set or Id throws here.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 27;
            hash = hash * 23 + this.Set.GetHashCode();
            hash = hash * 23 + this.Id.GetHashCode();
            hash = hash * 23 + this.Type.GetHashCode();
            return hash;
        }
        #endregion ObjectOverrides

        #region Public Properties
        public virtual BuildingSetCommon Set { get; set; }
        public virtual string Id { get; set; }
        public virtual SemanticType Type { get; protected set; }
        public virtual byte[] Source { get; set; }
        
        #endregion Public Properties
    }
}
