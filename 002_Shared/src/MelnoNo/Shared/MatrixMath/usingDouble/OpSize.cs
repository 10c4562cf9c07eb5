using System;

namespace MelnoNo.Shared.MatrixMath.usingDouble
{
    /// <summary>
    /// size of matrix.
    /// </summary>
    public struct OpSize
    {
        /// <summary>
        /// note, this is constructed rows first.
        /// </summary>
        public OpSize(int i, int j)
        {
            rows = i;
            cols = j;
        }
        public int rows;
        public int cols;
        /// <summary>
        /// instead of dealing with a 0x0 matrix to represent a scalar,
        /// use this for this purpose.  size does not need to be 0x0.
        /// </summary>
        public static OpSize Scalar = new OpSize(1, 1);
        #region mundane overrides
        /// <summary>
        /// equality
        /// </summary>
        public override bool Equals(object o)
        {
            // Null or any non-OpSize object returns false before the cast is tried.
            return (o is OpSize) && ((OpSize)o == this);
        }
        /// <summary>
        /// inequality
        /// </summary>
        public static bool operator !=(OpSize o1, OpSize o2)
        {
            // Exact negation of == below; change both together.
            return (o1.rows != o2.rows) || (o1.cols != o2.cols);
        }
        /// <summary>
        /// equality
        /// </summary>
        public static bool operator ==(OpSize o1, OpSize o2)
        {
            return (o1.rows == o2.rows) && (o1.cols == o2.cols);
        }
        public override int GetHashCode()
        {
            // Equal sizes always give equal products, so this agrees with ==; transposed sizes
            // such as 2x3 and 3x2 share the hash 6.
            return rows * cols;
        }
        public override String ToString()
        {
            // Rows first, so a 2x3 size prints "2 3".
            return rows + " " + cols;
        }
        #endregion
    }
}
