using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine Indexliste mit drei 16-Bit-Werten, mit der TriangleList effizienter dargestellt werden kann
    /// </summary>
    public interface IFace16 : IEquatable<IFace16>
    {
        /// <summary>
        /// 16-bit variant of IFace; only usable while the vertex list has at most 65536 entries
        /// (indices 0 to 65535).
        /// </summary>
        ushort i1 { get; set; }
        ushort i2 { get; set; }
        ushort i3 { get; set; }
        /// <summary>
        /// Indexer for loops; index 0, 1 and 2 map to i1, i2 and i3.
        /// </summary>
        ushort this[int index] { get; set; }
    }
}
