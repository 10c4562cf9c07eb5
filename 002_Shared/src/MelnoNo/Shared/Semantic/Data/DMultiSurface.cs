/*
 * Holds a multi-surface: an array of surfaces plus a level of detail, written by GetObjectData and
 * read back by the matching serialization constructor. After the building wrapper finishes
 * deserializing, the level of detail is copied onto every surface. The part type is derived from
 * the surfaces on first read and then cached.
 */
using Microsoft.Xna.Framework;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    [System.Serializable]
    public class DMultiSurface : DGml, IMultiSurface
    {
        private LodType lodType;

        private ISurface[] surfaces;

        private bool partTypeSet = false;
        private PartType partType;

        #region serialize

        /// <summary>
        /// Writes the computed part type and the level of detail as bytes, and the surface array as
        /// an object graph, under the keys the constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("typ", (byte)this.Type);
            info.AddValue("sur", this.surfaces);
            info.AddValue("lod", (byte)this.lodType);
        }

        public DMultiSurface(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            this.lodType = (LodType)info.GetByte("lod");
            this.Type = (PartType)info.GetByte("typ");
            this.surfaces = (ISurface[])info.GetValue("sur", typeof(ISurface[]));

            // Surfaces get their level of detail only when the wrapper raises its
            // after-deserialization event, not in this constructor.
            this.getContext(context).afterDesrialisation += new BuildingWrapper.onDeserializedDelegate(afterDesrialisation);
        }

        private void afterDesrialisation(BuildingWrapper info)
        {
            if (surfaces != null)
                foreach (ISurface surf in surfaces)
                {
                    // The cast is unchecked, so every surface must be a DGeometry here.
                    DGeometry ds = (DGeometry)surf;
                    ds.LodType = LodType;
                }
        }

        #endregion

        public DMultiSurface()
        {
            surfaces = new ISurface[0];
        }

        public ISurface[] Surfaces
        {
            get { return surfaces; }
            set { surfaces = value; }
        }

        public LodType LodType
        {
            get { return lodType; }
            set { lodType = value; }
        }

        public PartType Type 
        {
            get
            {
                // Evaluated once, then cached. The first surface's type is taken, and any later
                // differing type gives MULTIPLE and stops the loop: types A, A, B yield MULTIPLE
                // at the third surface. With no surfaces the flag stays false, so the default
                // value is returned and the loop runs again on the next read.
                if (!partTypeSet)
                {
                    foreach (ISurface surf in surfaces)
                    {
                        if (!partTypeSet)
                        {
                            partTypeSet = true;
                            partType = surf.BuildingPartType;
                        }
                        else if(partType != surf.BuildingPartType)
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
    }
}
