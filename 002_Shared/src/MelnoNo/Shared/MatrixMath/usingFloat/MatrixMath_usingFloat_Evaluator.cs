/*
 * Declares a parameterless void delegate type for the float-based matrix math.
 */
namespace MelnoNo.Shared.MatrixMath.usingFloat
{
    public delegate void Evaluator ();
}
