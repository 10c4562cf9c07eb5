/*
 * Holds the row and column count of a matrix expression, with value equality over both fields.
 */
namespace Shared.MatrixMath.usingDouble
{

    public struct OpSize
    {
        public int cols;
        public int rows;
        /// <summary>
        /// First argument is rows, second is cols.
        /// </summary>
        public OpSize(int i, int j)
        {
            rows = i;
            cols = j;
        }
        public override bool Equals(object o)
        {
            return o is OpSize && (OpSize)o == this;
        }
        public static bool operator !=(OpSize o1, OpSize o2)
        {
            return o1.rows != o2.rows || !(o1.cols == o2.cols);
        }
        public static bool operator ==(OpSize o1, OpSize o2)
        {
            return o1.rows == o2.rows && o1.cols == o2.cols;
        }
        public override int GetHashCode()
        {
            // Product hash: sizes 2x3 and 3x2 collide but still compare unequal.
            return rows * cols;
        }
        public override string ToString()
        {
            return rows.ToString() + " " + cols.ToString();
        }
        /// <summary>
        /// A 1x1 size marks a scalar operand.
        /// </summary>
        public static OpSize Scalar = new OpSize(1, 1);
    }
}
