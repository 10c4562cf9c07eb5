/*
 * Two winding orders for culling, with clockwise as zero and counterclockwise as one.
 */
namespace Shared.Classes
{
    public enum CullMode
    {
        ClockWise = 0,
        CounterClockWise = 1,
    }
}
