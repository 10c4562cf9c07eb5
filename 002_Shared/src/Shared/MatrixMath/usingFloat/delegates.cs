/*
 * A parameterless void callback type named Evaluator for the float-based matrix math.
 */
namespace Shared.MatrixMath.usingFloat
{
    public delegate void Evaluator();
}
