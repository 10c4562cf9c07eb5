/*
 * Holds a room's class, function and usage strings behind private properties, plus a solid field
 * and a multi-surface field, on top of DGml. Unlike the other data classes here, it is not marked
 * Serializable and has neither a deserialization constructor nor a GetObjectData override. Only
 * the parameterless constructor exists, and it leaves all fields null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace Shared.Semantic.Data
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    class DRoom :DGml
    {
        private ISolid RoomSolid;
        private IMultiSurface RoomSurface;
        private String roomClass;
        private String roomFunction;
        private String roomUsage;
        private String RoomClass
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return roomClass; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { roomClass = value; }
        }
        private String RoomFunction
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return roomFunction; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { roomFunction = value; }
        }
        private String RoomUsage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return roomUsage; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { roomUsage = value; }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DRoom()
        {
        }
    }
}
