/*
 * GeoMatrix holds a 4×4 transform in decimal, which gives exact base-10 arithmetic instead of
 * binary floating point. A matrix is built from 16 row-major decimals (identity on null), from a
 * string split by Tools.GetDecimals, or from a 4×4 jagged double array; wrong sizes throw.
 * Multiply returns a new product, Invert replaces m in place, and ToString writes
 * culture-independent text. The field m is public and mutable, so callers can change entries
 * directly.
 */
namespace MelnoNo.Shared
{
  using System;
  using System.Text;
  using System.Globalization;

  public class GeoMatrix
  {
    /// <summary>
    /// Indexed [row, col]; every constructor allocates exactly 4×4.
    /// </summary>
    public decimal[,] m;

    /// <summary>
    /// Leaves all 16 entries at zero; Multiply relies on this and then overwrites every entry.
    /// </summary>
    private GeoMatrix()
    {
      m = new decimal[4,4];
    }

    /// <summary>
    /// Multiplies two matrices.
    /// </summary>
    /// <param name="A">Left matrix</param>
    /// <param name="B">Right matrix</param>
    /// <returns>Resulting matrix A·B</returns>
    public static GeoMatrix Multiply(GeoMatrix A, GeoMatrix B)
    {
      // Each entry is the dot product of row i of A with column j of B, so Multiply(A, B) and
      // Multiply(B, A) generally differ. Decimal arithmetic throws OverflowException instead of
      // wrapping.
      GeoMatrix C = new GeoMatrix();

      C.m[0, 0] = A.m[0, 0] * B.m[0, 0] + A.m[0, 1] * B.m[1, 0] + A.m[0, 2] * B.m[2, 0] + A.m[0, 3] * B.m[3, 0];
      C.m[0, 1] = A.m[0, 0] * B.m[0, 1] + A.m[0, 1] * B.m[1, 1] + A.m[0, 2] * B.m[2, 1] + A.m[0, 3] * B.m[3, 1];
      C.m[0, 2] = A.m[0, 0] * B.m[0, 2] + A.m[0, 1] * B.m[1, 2] + A.m[0, 2] * B.m[2, 2] + A.m[0, 3] * B.m[3, 2];
      C.m[0, 3] = A.m[0, 0] * B.m[0, 3] + A.m[0, 1] * B.m[1, 3] + A.m[0, 2] * B.m[2, 3] + A.m[0, 3] * B.m[3, 3];

      C.m[1, 0] = A.m[1, 0] * B.m[0, 0] + A.m[1, 1] * B.m[1, 0] + A.m[1, 2] * B.m[2, 0] + A.m[1, 3] * B.m[3, 0];
      C.m[1, 1] = A.m[1, 0] * B.m[0, 1] + A.m[1, 1] * B.m[1, 1] + A.m[1, 2] * B.m[2, 1] + A.m[1, 3] * B.m[3, 1];
      C.m[1, 2] = A.m[1, 0] * B.m[0, 2] + A.m[1, 1] * B.m[1, 2] + A.m[1, 2] * B.m[2, 2] + A.m[1, 3] * B.m[3, 2];
      C.m[1, 3] = A.m[1, 0] * B.m[0, 3] + A.m[1, 1] * B.m[1, 3] + A.m[1, 2] * B.m[2, 3] + A.m[1, 3] * B.m[3, 3];

      C.m[2, 0] = A.m[2, 0] * B.m[0, 0] + A.m[2, 1] * B.m[1, 0] + A.m[2, 2] * B.m[2, 0] + A.m[2, 3] * B.m[3, 0];
      C.m[2, 1] = A.m[2, 0] * B.m[0, 1] + A.m[2, 1] * B.m[1, 1] + A.m[2, 2] * B.m[2, 1] + A.m[2, 3] * B.m[3, 1];
      C.m[2, 2] = A.m[2, 0] * B.m[0, 2] + A.m[2, 1] * B.m[1, 2] + A.m[2, 2] * B.m[2, 2] + A.m[2, 3] * B.m[3, 2];
      C.m[2, 3] = A.m[2, 0] * B.m[0, 3] + A.m[2, 1] * B.m[1, 3] + A.m[2, 2] * B.m[2, 3] + A.m[2, 3] * B.m[3, 3];

      C.m[3, 0] = A.m[3, 0] * B.m[0, 0] + A.m[3, 1] * B.m[1, 0] + A.m[3, 2] * B.m[2, 0] + A.m[3, 3] * B.m[3, 0];
      C.m[3, 1] = A.m[3, 0] * B.m[0, 1] + A.m[3, 1] * B.m[1, 1] + A.m[3, 2] * B.m[2, 1] + A.m[3, 3] * B.m[3, 1];
      C.m[3, 2] = A.m[3, 0] * B.m[0, 2] + A.m[3, 1] * B.m[1, 2] + A.m[3, 2] * B.m[2, 2] + A.m[3, 3] * B.m[3, 2];
      C.m[3, 3] = A.m[3, 0] * B.m[0, 3] + A.m[3, 1] * B.m[1, 3] + A.m[3, 2] * B.m[2, 3] + A.m[3, 3] * B.m[3, 3];

      return C;
    }

    /// <summary>
    /// Constructs a matrix from the given values in row-major order.
    /// If valuesRowMajor is null, the Identity matrix is constructed.
    /// </summary>
    public GeoMatrix(decimal[] valuesRowMajor)
    {
      // null is the only route to identity; an empty array throws like any length other than 16.
      if (null != valuesRowMajor)
      {
        m = new decimal[4, 4];
        if (valuesRowMajor.Length != 16) throw new Exception("Matrix fehlerhaft");
        int i = 0;
        for (int row = 0; row < 4; row++)
        {
          for (int col = 0; col < 4; col++)
          {
            // Row-major: the first four values form row 0, so the fifth value (index 4) goes to
            // m[1,0].
            m[row, col] = valuesRowMajor[i++];
          }
        }
      }
      else
      {
        m = new decimal[4, 4];
        m[0, 0] = 1;
        m[1, 1] = 1;
        m[2, 2] = 1;
        m[3, 3] = 1;
      }
    }

    public GeoMatrix(string strMat)
    {
      this.m = new decimal[4, 4];
      decimal[] dMatrix;
      // Whatever GetDecimals yields must hold exactly 16 values, which are read row by row as in
      // the array constructor.
      Tools.GetDecimals(strMat, out dMatrix);
      if (dMatrix.Length != 16) throw new Exception("Matrix fehlerhaft");
      int i = 0;
      for (int row = 0; row < 4; row++)
      {
        for (int col = 0; col < 4; col++)
        {
          m[row, col] = dMatrix[i++];
        }
      }
    }

    public GeoMatrix(double[][] values)
    {
      m = new decimal[4, 4];
      if (values.Length != 4) throw new Exception("Matrix fehlerhaft");

      for (int i = 0; i < 4; i++)
      {
        if (values[i].Length != 4) throw new Exception("Matrix fehlerhaft");
        for (int j = 0; j < 4; j++)
        {
          // The explicit double-to-decimal conversion throws OverflowException for NaN, infinity
          // or magnitudes beyond decimal range.
          m[i, j] = (decimal)values[i][j];
        }
      }
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      for (int row = 0; row < 4; row++)
      {
        sb.Append("(");
        for (int col = 0; col < 4; col++)
        {
          // Invariant culture keeps '.' as the separator; the identity matrix prints as "(1 0 0 0)
          // (0 1 0 0) (0 0 1 0) (0 0 0 1)".
          sb.Append(m[row, col].ToString(CultureInfo.InvariantCulture));
          if (col != 3) sb.Append(" ");
        }
        sb.Append(")");
        if (row != 3) sb.Append(" ");
      }
      return sb.ToString();
    }

    /// <summary>
    /// Invertiert die Matrix.
    /// </summary>
    public void Invert()
    {
      // Gauss-Jordan elimination on a copy. Every row operation on a is mirrored on inv, which
      // starts as identity, so when a reaches identity inv holds the inverse. m is replaced only
      // at the end, so a singular matrix leaves it untouched.
      decimal[,] a = (decimal[,])m.Clone();
      decimal[,] inv = new decimal[4, 4];
      for (int i = 0; i < 4; i++) inv[i, i] = decimal.One;
      for (int c = 0; c < 4; c++)
      {
        int p = c;
        // Partial pivoting: the row at or below c with the largest absolute entry in column c
        // becomes the pivot row, which avoids dividing by small values where a larger one exists.
        for (int r = c + 1; r < 4; r++)
        {
          if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
        }
        // Only an exact zero pivot counts as singular; a tiny nonzero pivot goes ahead.
        if (a[p, c] == decimal.Zero) throw new Exception("Matrix is singular");
        for (int k = 0; k < 4; k++)
        {
          decimal tmp = a[c, k]; a[c, k] = a[p, k]; a[p, k] = tmp;
          tmp = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = tmp;
        }
        decimal d = a[c, c];
        // Scales the pivot row so that a[c,c] becomes 1; for diag(2,4,1,1), c=0 divides row 0 by 2
        // and inv[0,0] becomes 0.5.
        for (int k = 0; k < 4; k++) { a[c, k] /= d; inv[c, k] /= d; }
        for (int r = 0; r < 4; r++)
        {
          if (r == c) continue;
          decimal f = a[r, c];
          // Subtracts a multiple of the pivot row from every other row, which clears column c both
          // above and below the diagonal.
          for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inv[r, k] -= f * inv[c, k]; }
        }
      }
      m = inv;
    }

  }
}
