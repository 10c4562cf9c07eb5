/*
 * Base for a stored data set with a kind, a name, a status, a bounding geometry and a spatial
 * reference id. Subclasses store geometry and SRID and supply the description text, clean-up of
 * empty values, a serialisable clone and copying from another set.
 */
using System;
using GeoAPI.Geometries;

namespace MELLAZO.LorvaTo.Domain.Data
{
    [Serializable]
    public abstract class AbstractSet : AbstractParentObjectLong
    {
        /// <summary>
        /// Unknown is -1, so the other kinds count from 0 upwards in the order listed.
        /// </summary>
        public enum SetType { Unknown = -1, BuildingSet, TerrainSet, TerrainTextureSet, MetadataSet, InventorySet }
        public enum SetStatus { Idle, Deleting, Emptying, Importing, Exporting, Locked }

        public const int SRID_INVALID = -1;
        /// <summary>
        /// Lower and upper bounds of two SRID ranges; nothing in this class tests SRID against
        /// them.
        /// </summary>
        public const int SRID_UTM_min = 25828;
        public const int SRID_UTM_max = 25838;
        public const int SRID_GK_min = 31466;
        public const int SRID_GK_max = 31469;

        public abstract IGeometry BoundingBox { get; set; }

        public abstract int SRID { get; set; }

		protected AbstractSet()
        {
            // SRID is abstract, so this call reaches the subclass setter before that subclass's
            // own constructor body has run.
            SRID = SRID_INVALID;            
        }

        /// <summary>
        /// Type of set (building/terrain)
        /// </summary>
        public virtual SetType Type { get; protected set; }

        /// <summary>
        /// Name of the Set
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gibt Status von Set zurück
        /// </summary>
        public virtual SetStatus Status { get; set; }

        public abstract string GetDescriptionString();

        public abstract void ResetEmptyValues();

        public abstract AbstractSet CloneForSerialisation();

        public abstract void Update(AbstractSet set);
    }

}
