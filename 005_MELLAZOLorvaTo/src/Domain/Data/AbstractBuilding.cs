/*
 * Base for building-like objects that belong to a set. It holds the id, type, level of detail,
 * geometry, and string-keyed surfaces and sub-buildings. Its key pkId is derived through the set's
 * GetChildId, both in the constructor and in UpdatePkIdWithProperties, while Init writes every key
 * field directly.
 */
using System;
using System.Collections.Generic;
using GeoAPI.Geometries;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public abstract class AbstractBuilding<SET> : AbstractParentObject, IAbstractBuilding where SET : AbstractSet
    {
        /// <summary>
        /// Backing field of Lod. Derived constructors also write it directly before they derive
        /// pkId.
        /// </summary>
        protected short m_Lod;

        /// <summary>
        /// The key is derived in two steps: first from the object, then from that result with the
        /// level of detail appended as text, so for lod 2 the second call gets the first key
        /// followed by "2".
        /// </summary>
        protected static string GetPkId(AbstractParentObjectLong parent, object obj, short lod)
        {
            string strPkId = parent.GetChildId(obj);
            strPkId = parent.GetChildId(strPkId + lod);
            return strPkId;
        }

        protected AbstractBuilding(SET set, string strId, string strType, short lod)
        {
            this.Surfaces = new Dictionary<string, Surface>();
            this.SubBuildings = new Dictionary<string, Building>();

            Set = set;
            Id = strId;
            Type = strType;
            m_Lod = lod;

            // Without a set, pkId stays as the base class holds it; the protected parameterless
            // Building constructor relies on this.
            if (set != null)
            {
                pkId = GetPkId(set, Id, m_Lod);
            }
        }



        #region Properties

        public virtual String Id
        {
            get;
            protected set;
        }

        public virtual SET Set
        {
            get;
            protected set;
        }

        public virtual Semantic Source
        {
            get;
            set;
        }

        public virtual String Type
        {
            get;
            set;
        }

        /// <summary>
        /// Setting Lod or Id does not refresh pkId; call UpdatePkIdWithProperties afterwards, which
        /// needs Set to be non-null.
        /// </summary>
        public virtual short Lod
        {
            get
            {
                return m_Lod;
            }
            set
            {
                m_Lod = value;
            }
        }

        protected internal virtual void UpdatePkIdWithProperties()
        {
            pkId = GetPkId(this.Set, this.Id, this.m_Lod);
        }

        public virtual IGeometry ReferencePoint
        {
            get;
            set;
        }

        public virtual IGeometry BoundingBox
        {
            get;
            set;
        }

        public virtual IDictionary<string, Surface> Surfaces
        {
            get;
            protected set;
        }

        public virtual IDictionary<string, Building> SubBuildings
        {
            get;
            protected set;
        }
        #endregion

        /// <summary>
        /// Takes pkid as given instead of deriving it; Set, Source, geometry and both dictionaries
        /// keep their values.
        /// </summary>
        public virtual void Init(string pkid, string id, string type, short lod)
        {
            this.pkId = pkid;
            this.Id = id;
            this.Type = type;
            this.m_Lod = lod;
        }
    }
}
