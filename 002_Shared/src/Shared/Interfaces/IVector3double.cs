/*
 * The double-precision counterpart of IVector3, equatable but without a SlimMath vector view.
 */
using System;

namespace Shared.Interfaces
{
    public interface IVector3double : IEquatable<IVector3double>
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }
}
