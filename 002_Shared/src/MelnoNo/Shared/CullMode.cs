namespace MelnoNo.Shared
{
    /// <summary>
    /// Only two windings exist; there is no value for no culling.
    /// </summary>
    public enum CullMode
    {
        ClockWise, CounterClockWise
    }
}
