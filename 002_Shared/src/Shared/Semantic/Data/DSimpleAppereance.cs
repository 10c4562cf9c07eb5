/*
 * Abstract appearance base that adds no state of its own: both constructors and GetObjectData only
 * pass through to DGml. Subclasses therefore serialize through the same chain and must still call
 * base.GetObjectData.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Shared.Semantic.Data
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    [Serializable]
    public abstract class DSimpleAppereance : DGml, ISimpleAppearance, IGml, IProperty
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DSimpleAppereance(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DSimpleAppereance()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        override public  void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
