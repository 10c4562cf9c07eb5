/*
 * Holds a solid geometry made of outer surfaces and hole surfaces, together with a level-of-detail
 * type and a composite flag, and saves and restores itself through a serialization constructor and
 * GetObjectData that share named keys. After deserialization, a callback copies the solid's level
 * of detail onto every surface and hole.
 */
using System;

namespace Shared.Semantic.Data
{
    [Serializable]
    public class DSolid : DGml, ISolid, IGml, IProperty
    {
        protected LodType _type;

        protected bool composite = false;

        protected ISurface[] holes;

        protected ISurface[] surfaces;

        public DSolid(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            composite = info.GetBoolean("composite");

            _type = (LodType)info.GetByte("_type");
            surfaces = (ISurface[])info.GetValue("surfaces", typeof(ISurface[]));
            // The key is "_holes", not "holes", and it must match the key written in
            // GetObjectData.
            holes = (ISurface[])info.GetValue("_holes", typeof(ISurface[]));
            // The level-of-detail copy runs in this callback rather than here, because the surface
            // objects in the arrays may not be fully deserialized while this constructor runs.
            this.getContext(context).afterDesrialisation += afterDesrialisation;
        }

        public DSolid()
        {
            // Uses empty arrays rather than null, so a new solid can be looped over without null
            // checks.
            holes = new ISurface[0];
            surfaces = new ISurface[0];
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("composite", composite);
            info.AddValue("_type", (byte)_type);
            info.AddValue("surfaces", surfaces);
            info.AddValue("_holes", holes);
        }

        void afterDesrialisation(BuildingWrapper info)
        {
            // Each element is cast to DSurface, so a null entry or another ISurface type throws
            // here.
            if (surfaces != null)

                foreach (ISurface s in surfaces)
                {
                    ((DSurface)s).LodType = this.LodType;
                }
            if (holes != null)

                foreach (ISurface s in holes)
                {
                    ((DSurface)s).LodType = this.LodType;
                }
        }

        public LodType LodType
        {
            get { return _type; }
            set { _type = value; }
        }

        public ISurface[] Holes
        {
            get
            {
                return holes;
            }

            set
            {
                holes = value;
            }
        }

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

        public bool isComposite
        {
            get
            {
                return composite;
            }

            set
            {
                composite = value;
            }
        }
    }
}
