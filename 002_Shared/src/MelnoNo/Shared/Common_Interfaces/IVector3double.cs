using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine dreidimensionale Vertex-Definition, jedoch ohne Beschränkung an direkter Berechnung
    /// </summary>
    public interface IVector3double : IEquatable<IVector3double>
    {
        /// <summary>
        /// Double-precision vector, as used by ITriangulator.Vertices.
        /// </summary>
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }
}
