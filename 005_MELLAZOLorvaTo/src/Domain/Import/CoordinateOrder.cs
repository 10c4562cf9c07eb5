namespace MELLAZO.LorvaTo.Domain.Import
{
    /// <summary>
    /// Describes the order that coordinates of points will have as the program reads them
    /// (EastingNorthing: first coordinate will be easting, then northing)
    /// (NorthingEasting: first coordinate will be northing, then easting)
    /// </summary>
    public enum CoordinateOrder
    {
        EastingNorthing = 0,
        NorthingEasting,
        /// <summary>latitude (northing) first</summary>
        LAT_LON_ELEV_EAST_NORTH_UP = NorthingEasting
    }
}
