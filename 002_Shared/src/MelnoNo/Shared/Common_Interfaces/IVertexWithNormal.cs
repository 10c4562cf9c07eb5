using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Ein Vertex mit einem Normalvektor
    /// </summary>
    public interface IVertexWithNormal : IVertex, IEquatable<IVertex>
    {
        /// <summary>
        /// Normal stored as an IVertex, so its components are decimal.
        /// </summary>
        IVertex Normal { get; set; }
    }
}
