/*
 * A box whose lower-left and upper-right corners are SlimMath float vectors.
 */
using SlimMath;

namespace Shared.Interfaces
{
    public interface IModelBox
    {
        Vector3 LowerLeft { get; set; }
        Vector3 UpperRight { get; set; }
    }
}
