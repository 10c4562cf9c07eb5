/*
 * Turns the pair of type strings stored for a city object into ObjectTypeBits. The group string is
 * first mapped to a category flag, and that category then picks the helper that maps the primitive
 * string. The result holds only the helper's primitive bits, not the category flag.
 */
using System.Diagnostics;

namespace Shared.CCF3
{
    /// <summary>
    /// This static layer (mapping layer) maps cityDB objecttypes
    /// to CCF2 objecttypes
    /// </summary>
    public static class ObjectTypeFactory
    {
        /// <summary>
        /// Equal to the case string that GetTypeBits(string) maps to Terrain.
        /// </summary>
        public const string TerrainTypeString = "TERRAIN_TIN";

        public static ObjectTypeBits GetTypeBits(string groupTypeString, string primitiveTypeString)
        {
            ObjectTypeBits objectTypeBits = GetTypeBits(groupTypeString);
            int primitiveTypeBits = 0;

            // Only Building, Vegetation and CityFurniture have a helper, so Terrain and NOTHING
            // keep 0. Example: ("BUILDING", "RoofSurface") gives Building_RoofSurface, while
            // ("TERRAIN_TIN", anything) gives (ObjectTypeBits)0.
            switch (objectTypeBits)
            {
                case ObjectTypeBits.Building:
                    primitiveTypeBits = GetBuildingBits(primitiveTypeString);

                    break;
                case ObjectTypeBits.Vegetation:
                    primitiveTypeBits = GetVegetationBits(primitiveTypeString);

                    break;
                case ObjectTypeBits.CityFurniture:
                    primitiveTypeBits = GetCityFurnitureBits(primitiveTypeString);

                    break;
                case ObjectTypeBits.NOTHING:
                default:
                    break;
            }

            return (ObjectTypeBits)primitiveTypeBits;
        }

        /// <summary>
        /// Matches exact, case-sensitive strings; a null or unknown group yields NOTHING, and three
        /// different vegetation strings share the Vegetation category.
        /// </summary>
        public static ObjectTypeBits GetTypeBits(string groupTypeString)
        {
            switch (groupTypeString)
            {
                case "TERRAIN_TIN":
                    return ObjectTypeBits.Terrain;
                case "BUILDING":
                    return ObjectTypeBits.Building;
                case "SOLITARY_VEGETATION_OBJECT":
                case "PLANT_COVER":
                case "VEGETATION_OBJECT":
                    return ObjectTypeBits.Vegetation;
                case "CITY_FURNITURE":
                    return ObjectTypeBits.CityFurniture;
                default:
                    return ObjectTypeBits.NOTHING;
            }
        }

        /// <summary>
        /// Returns the flag as an int so the caller can cast it back; the case must match exactly,
        /// so "Building_lod2" maps but "Building_LOD2" does not.
        /// </summary>
        private static int GetBuildingBits(string primitiveType)
        {
            switch (primitiveType)
            {
                case "WallSurface":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_WallSurface);
                case "GroundSurface":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_GroundSurface);
                case "RoofSurface":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_RoofSurface);
                case "Building_lod1":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_Lod_1);
                case "Building_lod2":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_Lod_2);
                case "Building_lod3":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_Lod_3);
                case "Building_lod4":
                    return System.Convert.ToInt32(ObjectTypeBits.Building_Lod_4);
                default:
                    // An unknown primitive string halts an attached debugger so it can be seen,
                    // and otherwise yields 0.
                    if(Debugger.IsAttached)
                        Debugger.Break();
                    return 0;
            }
        }

        private static int GetVegetationBits(string primitiveType)
        {
            return 0;
        }

        private static int GetCityFurnitureBits(string primitiveType)
        {
            return 0;
        }
    }
}
