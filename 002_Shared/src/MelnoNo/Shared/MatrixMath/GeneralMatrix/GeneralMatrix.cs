namespace MelnoNo.Shared.MatrixMath.GeneralMatrix
{
    /// <summary>
    /// A matrix of doubles, stored by rows.
    /// </summary>
    public class GeneralMatrix
    {
        public GeneralMatrix(double[][] a)
        {
            Array = a;
        }

        public double[][] Array { get; private set; }
    }
}
