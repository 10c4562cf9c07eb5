/*
 * Root of the serializable property hierarchy. Its constructors and GetObjectData do nothing, so
 * derived classes can call base without side effects. It also gives subclasses two serialization
 * helpers: one reaches the BuildingWrapper passed as the streaming context, and one decides
 * whether a point list can be stored as floats.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using SlimMath;
using System.Security.Permissions;
using Shared.Classes;
using GeoVector3 = MelnoNo.Shared.GeoVector3;

namespace Shared.Semantic.Data
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    [Serializable]
    public abstract class DProperty : IProperty, ISerializable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DProperty(
            SerializationInfo info, StreamingContext context)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DProperty()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        virtual public  void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected BuildingWrapper getContext(StreamingContext context)
        {
            // The StreamingContext must carry a BuildingWrapper. Any other object makes the cast
            // throw, and a missing context returns null.
            return (BuildingWrapper)context.Context;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool needFloat(GeoVector3 offset, Location[] loc, decimal minDelta)
        {
            bool needfloat = true;
            for (int i = 0; i < loc.Length; i++)
            {
                float floa1 = (float)(loc[i].Geo.X - offset.X);
                float floa2 = (float)(loc[i].Geo.Y - offset.Y);
                float floa3 = (float)(loc[i].Geo.Z - offset.Z);

                decimal decx = loc[i].Geo.X - offset.X;
                decimal decy = loc[i].Geo.Y - offset.Y;
                decimal decz = loc[i].Geo.Z - offset.Z;
                if (Math.Abs(decx - (decimal)floa1) > minDelta)
                {
                    needfloat = false;
                    break;
                }
                if (Math.Abs(decy - (decimal)floa2) > minDelta)
                {
                    needfloat = false;
                    break;
                }
                if (Math.Abs(decz - (decimal)floa3) > minDelta)
                {
                    needfloat = false;
                    break;
                }
            }
            return needfloat;
        }

    }
}
