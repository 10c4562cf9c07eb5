using System;

namespace Shared.Interfaces
{
    /// <summary>
    /// A vertex with additional normal
    /// </summary>
    public interface IVertexWithNormal : IVertex, IEquatable<IVertex>
    {
        /// <summary>
        /// The normal is stored as a vertex, with its direction held in X, Y and Z.
        /// </summary>
        IVertex Normal { get; set; }
    }
}
