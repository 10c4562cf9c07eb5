/*
 * Address data as read-only strings, from locality type to country, plus an array of Location
 * points in MultiPoints.
 */
using System;
using Shared.Classes;

namespace Shared.Semantic
{
    public interface IAdress : IProperty
    {
        String LocalityType { get; }
        String StreetName { get; }
        String StreetNumber { get; }
        String Plz { get; }
        String City { get; }
        String Country { get; }
        Location[] MultiPoints { get; }
    }
}
