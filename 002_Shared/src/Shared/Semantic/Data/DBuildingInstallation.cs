/*
 * Building installation data with no fields of its own; both serialisation paths only pass through
 * to DGml, so just base-class entries are written and read.
 */
using System;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    [Serializable]
    public class DBuildingInstallation : DGml, IBuildingInstallation, ISerializable
    {
        public DBuildingInstallation(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public DBuildingInstallation()
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
