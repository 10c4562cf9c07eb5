/*
 * Declares a parameterless void delegate type for the double-based matrix math.
 */
namespace MelnoNo.Shared.MatrixMath.usingDouble
{
    public delegate void Evaluator ();
}
