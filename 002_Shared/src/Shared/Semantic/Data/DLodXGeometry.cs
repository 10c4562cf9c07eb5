/*
 * Groups the geometries of one level of detail under a LodType, serializing the type as a byte and
 * the geometry array under the key "multiSurface". When read back, it subscribes to the context's
 * afterDesrialisation event. The handler then copies this object's LodType onto every inner
 * geometry, so the inner objects are changed only when the context raises that event rather than
 * inside the constructor.
 */
namespace Shared.Semantic.Data
{
    using Intf = Shared.Semantic;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class DLodXGeometry : DGml, ILodXGeometry, IGml, IProperty
    {
        #region Fields protected

        protected IGeometry[] innerGeometries;
        protected LodType type;

        #endregion Fields protected

        #region Instance Constructor(s)

        public DLodXGeometry(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The enum round-trips through a single byte, matching the cast in GetObjectData.
            type = (LodType)info.GetByte("type");

            innerGeometries = (IGeometry[])info.GetValue("multiSurface", typeof(IGeometry[]));
            getContext(context).afterDesrialisation += new BuildingWrapper.onDeserializedDelegate(afterDesrialisation);
        }

        public DLodXGeometry()
        {
            innerGeometries = new IGeometry[0];
        }

        #endregion Instance Constructor(s)

        #region Instance method(s) 'Public'

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("type", (byte)type);
            info.AddValue("multiSurface", innerGeometries);
        }

        #endregion Instance method(s) 'Public'

        #region Instance method(s) 'Private'

        private void afterDesrialisation(BuildingWrapper info)
        {
            // Each item is cast to DGeometry, so an inner geometry of any other type throws an
            // InvalidCastException, and a null entry throws when its LodType is set.
            if (innerGeometries != null)
                foreach (var item in innerGeometries)
                {
                    ((DGeometry)item).LodType = this.LodType;
                }
        }

        #endregion Instance method(s) 'Private'

        #region signatures from Interface 'ILodXGeometry'

        public IGeometry[] Geometries
        {
            get
            {
                return innerGeometries;
            }

            set
            {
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

        #endregion signatures from Interface 'ILodXGeometry'
    }
}
