/*
 * Value type for a triangle whose corners are three ushort indices, so no index exceeds 65535.
 * Like Face, it offers access by position, equality against any IFace16 and a space-separated text
 * form.
 */
using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// A triangle given by three 16-bit indices into a vertex list.
    /// </summary>
    [Serializable]
    public struct Face16 : IFace16
    {
        public Face16(ushort i1, ushort i2, ushort i3) : this() { this.i1 = i1; this.i2 = i2; this.i3 = i3; }
        /// <summary>
        /// Copies the three indices of any IFace16 implementation.
        /// </summary>
        public Face16(IFace16 copy) : this(copy.i1, copy.i2, copy.i3) { }

        public ushort i1 { get; set; }
        public ushort i2 { get; set; }
        public ushort i3 { get; set; }

        public ushort this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return i1;
                    case 1: return i2;
                    case 2: return i3;
                }
                throw new IndexOutOfRangeException();
            }
            set
            {
                switch (index)
                {
                    case 0: i1 = value; break;
                    case 1: i2 = value; break;
                    case 2: i3 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public bool Equals(IFace16 other)
        {
            return other != null && i1 == other.i1 && i2 == other.i2 && i3 == other.i3;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IFace16);
        }

        public override int GetHashCode()
        {
            // The ushorts widen to int, so (1, 2, 3) gives 65538 ^ 768 = 66306. Because i3 is
            // shifted into the bits of i2, (0, 256, 0) and (0, 0, 1) both hash to 256, and Equals
            // still tells them apart.
            return (i1 << 16 | i2) ^ (i3 << 8);
        }

        public override string ToString()
        {
            return i1 + " " + i2 + " " + i3;
        }
    }
}
