/*
 * Provides base classes for geometries that belong to the building they were loaded with and that
 * carry a level-of-detail type. A plain geometry records the wrapper's root building during
 * deserialization and asks that building for its appearance. A level-of-detail wrapper holds inner
 * geometries. Once the root building finishes loading, the wrapper copies its own LodType into
 * each of them through the after-deserialization event.
 */
using System;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    [Serializable()]
    public abstract class DGeometry : DGml,IGeometry
    {
        protected DBuilding Building;
        protected LodType lodType;

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            
        }
        public DGeometry(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Building is set only here, so getAppereance on a geometry created in code has no
            // building to ask and fails with NullReferenceException.
            Building = getContext(context).rootBuilding;
        }

        public DGeometry()
        {
            
        }
        

        public IAppearance getAppereance()
        {
            return Building.getAppereance(this);
        }

        public virtual LodType LodType
        {
            get
            {
                return lodType;
            }
            set
            {
                // Subclasses that accept a level of detail override this setter; DLodXGeometry
                // relies on that override when it assigns LodType to its inner geometries.
                throw new NotImplementedException("Must be overriden in derivated class!");
            }
        }
    }

    [Serializable()]
    public class DLodXGeometry : DGml,ILodXGeometry
    {
        protected LodType type;
        protected IGeometry[] innerGeometries;
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("typ", (byte)type);
            info.AddValue("sur", innerGeometries);
            
        }
        public DLodXGeometry(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            type = (LodType)info.GetByte("typ");
            innerGeometries = (IGeometry[])info.GetValue("sur", typeof(IGeometry[]));

            // The assignment is deferred to the root building's OnDeserialized step, which fires
            // this event after the whole graph has been restored.
            getContext(context).afterDesrialisation += new BuildingWrapper.onDeserializedDelegate(afterDesrialisation);
        }

        private void afterDesrialisation(BuildingWrapper info)
        {
            if (innerGeometries != null)
            {
                DGeometry dg;
                foreach (IGeometry ig in innerGeometries)
                {
                    // Each inner geometry must derive from DGeometry and override the LodType
                    // setter; otherwise the cast or the setter throws.
                    dg = (DGeometry)ig;
                    dg.LodType = this.LodType;
                }

            }
        }

        public DLodXGeometry()
        {
            innerGeometries = new IGeometry[0];
        }


        public IGeometry[] Geometries
        {
            get{
                return innerGeometries;

            }
            set{
                innerGeometries = value;
            }

        }

        public LodType LodType
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

    }

}
