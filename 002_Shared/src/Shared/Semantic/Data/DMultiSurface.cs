/*
 * Holds a set of surfaces together with a level of detail, and serializes the level, a part type
 * and the surface array. The part type is not stored state: it is derived from the surfaces'
 * BuildingPartType on first read and then cached, and its setter discards the value. As in
 * DLodXGeometry, deserialization waits to push this object's LodType onto each surface until the
 * context raises its afterDesrialisation event.
 */
using System.Runtime.Serialization;

namespace Shared.Semantic.Data
{
    using System;
    using Intf = Shared.Semantic;

    [Serializable]
    public class DMultiSurface : DGml, IMultiSurface, IGml, IProperty
    {
        #region Fields private

        private LodType lodType;
        private PartType partType;
        private Boolean partTypeSet;
        private ISurface[] surfaces;

        #endregion Fields private

        #region Instance Constructor(s)

        public DMultiSurface(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            lodType = (LodType)info.GetByte("lod");
            // Assigning through the Type setter has no effect, so the stored byte is only read;
            // the value is recomputed from the surfaces when first requested.
            Type = (PartType)info.GetByte("type");

            surfaces = (ISurface[])info.GetValue("multiSurface", typeof(ISurface[]));
            getContext(context).afterDesrialisation += new BuildingWrapper.onDeserializedDelegate(afterDesrialisation);
        }

        public DMultiSurface()
        {
            surfaces = new ISurface[0];
        }

        #endregion Instance Constructor(s)

        #region Instance method(s) 'Public'

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Reading Type here computes and caches the part type if it has not been read yet.
            info.AddValue("type", (byte)Type);
            info.AddValue("multiSurface", surfaces);

            info.AddValue("lod", (byte)lodType);
        }

        #endregion Instance method(s) 'Public'

        #region Instance method(s) 'Private'

        private void afterDesrialisation(BuildingWrapper info)
        {
            if (surfaces != null)
                foreach (var item in surfaces)
                {
                    ((DGeometry)item).LodType = this.LodType;
                }
        }
        #endregion Instance method(s) 'Private'

        #region signatures from Interface 'IMultiSurface'

        public ISurface[] Surfaces
        {
            get
            {
                return surfaces;
            }

            set
            {
                surfaces = value;
            }
        }

        public LodType LodType
        {
            get
            {
                return lodType;
            }
            set
            {
                lodType = value;
            }
        }

        public PartType Type
        {
            get
            {
                // Example: surfaces of types A, A, B give A from the first item and then MULTIPLE
                // at the third, which ends the loop. With no surfaces, partTypeSet stays false and
                // the default PartType is returned, recomputed on each call. A null surface array
                // throws.
                if (!partTypeSet)
                {
                    foreach (var item in surfaces)
                    {
                        if (!partTypeSet)
                        {
                            partTypeSet = true;
                            partType = item.BuildingPartType;
                        }
                        else if (partType != item.BuildingPartType)
                        {
                            partType = PartType.MULTIPLE;
                            break;
                        }
                    }
                }
                return partType;
            }

            set
            {
            }
        }

        #endregion signatures from Interface 'IMultiSurface'
    }
}
