/*
 * Read-only address: locality type, street name and number, postal code, city, country, and
 * Location points.
 */
namespace MelnoNo.Shared.Semantic
{
    public interface IAdress : IProperty
    {
        string LocalityType { get; }
        string StreetName { get; }
        string StreetNumber { get; }
        string Plz { get; }
        string City { get; }
        string Country { get; }
        Location[] MultiPoints { get; }
    }
}
