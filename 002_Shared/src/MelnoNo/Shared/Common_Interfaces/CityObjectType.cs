namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Die Art eines Stadtobjekts
    /// </summary>
    public enum CityObjectType
    {
        /// <summary>
        /// Default member (value 0), so an uninitialised CityObjectType reads as Unknown.
        /// </summary>
        Unknown,
        Building,
        CityFurniture,
        Water
    }
}
