using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine Indexliste mit drei 32-Bit-Werten, mit der TriangleList effizienter dargestellt werden kann
    /// </summary>
    public interface IFace : IEquatable<IFace>
    {
        /// <summary>
        /// Three indices into a vertex list form one triangle; 32-bit indices allow more than 65535
        /// vertices.
        /// </summary>
        int i1 { get; set; }
        int i2 { get; set; }
        int i3 { get; set; }
        /// <summary>
        /// Indexer for loops; index 0, 1 and 2 map to i1, i2 and i3.
        /// </summary>
        int this[int index] { get; set; }
    }
}
