/*
 * SemanticAttribute is a value typed by SemanticMetadata and identified either by a string id or
 * by a 3D reference point; each public constructor sets exactly one of the two.
 * SemanticAttributeHash reduces an attribute to the pair of its id and its reference point as a
 * GeoVector3. That gives a key whose Equals and GetHashCode look only at those two. Update copies
 * every field except bImportedNow from another attribute, pkId included.
 */
using System;
using GeoAPI.Geometries;

using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Interfaces;
using MelnoNo.Shared;

using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Import;

using GisSharpBlog.NetTopologySuite.Geometries;

namespace MELLAZO.LorvaTo.Domain.Data
{
    #region Data /////////////////////////////////////////////////////////////////////////

    public class SemanticAttributeHash : Pair<String, IVertex>
    {
        public SemanticAttributeHash(String st, IVertex v) : base(st, v) { }
        /// <summary>
        /// For an id-based attribute the second value stays unset, so the key carries only the id.
        /// </summary>
        public SemanticAttributeHash(SemanticAttribute att)
        {
            value1 = att.Id;
            if (att.ReferencePoint != null)
            {
                IPoint point = (IPoint)att.ReferencePoint;
                value2 = new GeoVector3(point.X, point.Y, point.Z);
            }
        }

        #region Object Overrides

        /// <summary>
        /// Equal only when both sides have the same parts present and those parts match: both
        /// values, only the point, or only the id. Mixed presence gives false, and two keys with
        /// neither value set are never equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            SemanticAttributeHash oth = obj as SemanticAttributeHash;
            if (oth == null) return false;

            if (oth.value1 != null && value1 != null && oth.value2 != null && value2 != null)
            {
                return oth.value1.Equals(value1) && oth.value2.Equals(value2);
            }

            if (oth.value1 == null && value1 == null && oth.value2 != null && value2 != null)
            {
                return oth.value2.Equals(value2);
            }

            if (oth.value2 == null && value2 == null && oth.value1 != null && value1 != null)
            {
                return oth.value1.Equals(value1);
            }


            return false;
        }

        /// <summary>
        /// Null parts are skipped; e.g. an id-only key hashes to 27 * 23 plus the id's hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 27;
            if (value1 != null)
            {
                hash = hash * 23 + value1.GetHashCode();
            }

            if (value2 != null)
            {
                hash = hash * 23 + value2.GetHashCode();
            }
            return hash;
        }

        #endregion
    }

    public class SemanticAttribute : AbstractParentObjectLong
    {
        #region Public Properties
        public virtual SemanticMetadata Metadata { get; set; }
     
        public virtual String Id { get; protected set; }
        public virtual IGeometry ReferencePoint { get; protected set; }

		public virtual string Value { get; set; }

        /// <summary>
        /// Not copied by Update or the copy constructor, so a copy starts with false.
        /// </summary>
        public virtual bool bImportedNow { get; set; }
        #endregion Public Properties

        #region Constructors
        
        protected SemanticAttribute() { }
        /// <summary>
        /// Copies the vertex coordinates as doubles into a new Point with SRID -1 and leaves Id
        /// null.
        /// </summary>
        public SemanticAttribute(SemanticMetadata meta, IVertex referencePoint)
        {
            Metadata = meta;
            Id = null;
            ReferencePoint = new Point((double)referencePoint.X, (double)referencePoint.Y, (double)referencePoint.Z);
            ReferencePoint.SRID = -1;
        }

        public SemanticAttribute(SemanticMetadata meta, String id)
        {
            Metadata = meta;
            Id = id;
            ReferencePoint = null;
        }

        public SemanticAttribute(SemanticAttribute cpy)
        {
            Update(cpy);
        }

        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// ReferencePoint and Metadata are shared with att, not copied. pkId is overwritten, so
        /// both objects carry the same key.
        /// </summary>
        public virtual void Update(SemanticAttribute att)
        {
            pkId = att.pkId;
            Metadata = att.Metadata;
            Id = att.Id;
            ReferencePoint = att.ReferencePoint;
            Value = att.Value;
        }
        #endregion Public Methods
    }
    #endregion Data //////////////////////////////////////////////////////////////////////
}
