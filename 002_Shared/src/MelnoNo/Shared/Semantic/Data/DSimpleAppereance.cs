/*
 * Abstract serializable appearance base with no fields of its own, so its custom serialization
 * (the GetObjectData override and the matching info/context constructor) only forwards to DGml.
 */
using System.Xml.Serialization;

using System.Security.Permissions;
using System.Runtime.Serialization;

namespace MelnoNo.Shared.Semantic.Data
{
    [System.Serializable]
    public abstract class DSimpleAppereance : DGml, ISimpleAppearance
    {
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Pairs with GetObjectData: it restores, through DGml, what that override wrote.
        /// </summary>
        public DSimpleAppereance(SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {

        }

        public DSimpleAppereance()
            : base()
        {
        }
    }
    
}
