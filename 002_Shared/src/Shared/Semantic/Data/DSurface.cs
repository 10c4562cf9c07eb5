/*
 * Serves as the abstract base for surfaces and adds no serialized state of its own: both
 * serialization paths pass straight to DGeometry. Subclasses supply the part type, the orientation
 * and the read-only composite flag.
 */
using System;
using System.Runtime.Serialization;

namespace Shared.Semantic.Data
{
    [Serializable]
    public abstract class DSurface : DGeometry, ISurface, IGeometry, IGml, IProperty
    {
        public DSurface(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }

        public DSurface()
        {

        }

        public abstract PartType BuildingPartType { get; set; }

        public abstract bool isComposite { get; }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

        }

        public abstract OrientionType Orientation { get; set; }
    }
}
