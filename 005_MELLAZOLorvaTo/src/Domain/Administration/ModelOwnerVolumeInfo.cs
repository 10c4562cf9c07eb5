/*
 * Carries a creation time and four volume figures. UpdateProperties copies them between instances,
 * Update adds the primary key, and CloneForSerialisation builds a new instance through the
 * protected copy constructor, which calls Update.
 */
using System;
using GeoAPI.Geometries;

namespace MELLAZO.LorvaTo.Domain.Administration
{
    [Serializable]
    public class ModelOwnerVolumeInfo : AbstractParentObjectLong
    {
        public ModelOwnerVolumeInfo()
        {
        }

        protected ModelOwnerVolumeInfo(ModelOwnerVolumeInfo info)
        {
            Update(info);
        }

        /// <summary>
        /// Updates the properties without updating the primary key.
        /// </summary>
        /// <param name="info">The info to take the values from.</param>
        public virtual void UpdateProperties(ModelOwnerVolumeInfo info)
        {
            // Copies every value except pkId, so a stored record can take over values from another
            // instance without changing its key.
            Created = info.Created;

            MBGeometryVolume = info.MBGeometryVolume;
            MBTextureVolume = info.MBTextureVolume;
            MBModelVolume = info.MBModelVolume;
            MBFTPUploadVolume = info.MBFTPUploadVolume;
        }

        /// <summary>
        /// Copies the values first and then pkId, giving a full copy that includes identity; call
        /// UpdateProperties instead when the target's key must stay.
        /// </summary>
        public virtual void Update(ModelOwnerVolumeInfo info)
        {
            UpdateProperties(info);
            pkId = info.pkId;
        }

        #region Properties
        public virtual DateTime Created { get; set; }

        public virtual int MBGeometryVolume { get; set; }
        public virtual int MBTextureVolume { get; set; }
        public virtual int MBModelVolume { get; set; }
        public virtual int MBFTPUploadVolume { get; set; }
        #endregion

        /// <summary>
        /// Returns a plain new instance of this exact class with the same key and values, built by
        /// the copy constructor.
        /// </summary>
        public virtual ModelOwnerVolumeInfo CloneForSerialisation()
        {
            var cpy = new ModelOwnerVolumeInfo(this);
            return cpy;
        }
    }
}
