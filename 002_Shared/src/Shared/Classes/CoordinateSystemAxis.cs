/*
 * Names the three coordinate axes, numbered from zero as X, Y and Z.
 */
namespace Shared.Classes
{
    public enum CoordinateSystemAxis
    {
        X = 0,
        Y = 1,
        Z = 2,
    }
}
