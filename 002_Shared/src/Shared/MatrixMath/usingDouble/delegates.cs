/*
 * A parameterless void callback type named Evaluator for the double-based matrix math.
 */
namespace Shared.MatrixMath.usingDouble
{
    public delegate void Evaluator();
}
