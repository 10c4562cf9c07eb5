/*
 * A building stored in a building set. Every public constructor first runs the set-only one, which
 * sets a generated placeholder id, an unknown type and level of detail -1 and derives pkId from
 * them; the other constructors then override these values.
 */
using System;
using GeoAPI.Geometries;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;
using MELLAZO.LorvaTo.Import;

namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public class Building : AbstractBuilding<BuildingSetCommon>
    {
        #region Fields
        public const string c_strNoIdPrefix = "NOBID_";
        private const string c_strNoType = "UnknownBuildingType";
        #endregion

        #region Constructors

        protected Building()
            : base(null, null, null, -1)
        {

        }

        /// <summary>
        /// The base constructor runs before this null check, so with a null set the base skips pkId
        /// and the set is then rejected here.
        /// </summary>
        public Building(BuildingSetCommon set)
            : base(set, c_strNoIdPrefix + Guid.NewGuid().ToString(), c_strNoType, -1)
        {
            if (set == null)
                throw new ArgumentNullException("set");
        }

        public Building(BuildingSetCommon set, String strId, String strType)
            : this(set)
        {
            if (set == null)
                throw new ArgumentNullException("set");

            // A null or empty id keeps the placeholder, NOBID_ followed by a new GUID, and pkId
            // keeps the key derived from it.
            if (!String.IsNullOrEmpty(strId))
            {
                this.Id = strId;
                pkId = GetPkId(set, Id, m_Lod);
            }

            if (!String.IsNullOrEmpty(strType))
                Type = strType;
        }

        public Building(BuildingSetCommon set, String strId, String strType, short lod)
            : this(set)
        {
            if (set == null)
                throw new ArgumentNullException("set");

            m_Lod = lod;
            if (!String.IsNullOrEmpty(strId))
            {
                this.Id = strId;
                pkId = GetPkId(set, Id, m_Lod);
            }

            if (!String.IsNullOrEmpty(strType))
                Type = strType;
        }

        /// <summary>
        /// Copies id, type, level of detail and the same geometry objects into the new set and
        /// derives pkId there; surfaces, sub-buildings and Source start empty or unset.
        /// </summary>
        public Building(Building cpy, BuildingSetCommon set)
            : this(set)
        {
            if (set == null)
                throw new ArgumentNullException("set");

            Set = set;
            m_Lod = cpy.Lod;
            Id = cpy.Id;
            Type = cpy.Type;
            pkId = GetPkId(set, Id, m_Lod);
            ReferencePoint = cpy.ReferencePoint;
            BoundingBox = cpy.BoundingBox;
        }
        #endregion
    }
}
