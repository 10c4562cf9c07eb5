/*
 * Coarse city object categories; Unknown is the zero default.
 */
namespace Shared.Interfaces
{
    public enum CityObjectType
    {
        Unknown,
        Building,
        CityFurniture,
        Water
    }
}
