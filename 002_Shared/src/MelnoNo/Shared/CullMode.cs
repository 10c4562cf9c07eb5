namespace MelnoNo.Shared
{
    /// <summary>
    /// Only two windings exist; there is no value for no culling.
    /// </summary>
    public enum CullMode
    {
        ClockWise, CounterClockWise,
        // other names: culling of back faces, and the winding of exported data
        Back = ClockWise, Backface = Back, CullBack = Back,
        EXPORT = CounterClockWise
    }
}
