/*
 * An equatable float vector with settable X, Y and Z and a SlimMath Vector3 view.
 */
using SlimMath;
using System;

namespace Shared.Interfaces
{
    public interface IVector3 : IEquatable<IVector3>
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
        Vector3 XNAVector { get; }
    }
}
