namespace MelnoNo.Shared
{
    /// <summary>
    /// Exactly three axes, numbered from zero in X, Y, Z order.
    /// </summary>
    public enum CoordinateSystemAxis
    {
        X, Y, Z,
        // other names of the axes on which the easting lies: X keeps the database order
        LeftHanded = X, RightHanded = Y,
        EastNorthUp_LatLonElev = X, LatLonElev_EastNorthUp = Y
    }
}
