namespace MelnoNo.Shared
{
    /// <summary>
    /// Exactly three axes, numbered from zero in X, Y, Z order.
    /// </summary>
    public enum CoordinateSystemAxis
    {
        X, Y, Z
    }
}
