using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine dreidimensionale Vertex-Definition, jedoch ohne Beschränkung an direkter Berechnung
    /// </summary>
    public interface IVector3 : IEquatable<IVector3>
    {
        /// <summary>
        /// Float precision, for rendering; use IVertex when full coordinate precision is needed.
        /// </summary>
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
    }
}
