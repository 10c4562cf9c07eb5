using System;
using Shared.Semantic;

namespace Shared.CCF3
{
    /// <summary>
    /// Who provides this info ?
    /// </summary>
    /// <remarks>
    /// This is available for each ObjectGoup. 
    /// ObjectGroups are batched together in a CCF heap by type and lod. 
    /// In the streaming tree, the CCF heaps form the leafs.
    /// In the web viewer UI, ObjectTypes can get enabled/disables via checkboxes. 
    /// Only those CCF heaps that hold at least one reachable ObjectGroup will have to be loaded.
    /// </remarks>
    [Flags]
    public enum ObjectTypeBits
    {
        /// <summary>
        /// Bits 30 and 31 are flag modes rather than object types; EVERYTHING covers only bits 0 to
        /// 29.
        /// </summary>
        NOTHING = 0,
        INTERPRET_NUMBER = 1 << 30,
        /// <summary>
        /// 1 &lt;&lt; 31 is the sign bit, so this member and any mask holding it are negative as
        /// int.
        /// </summary>
        INTERPRET_STRINGINDEX = 1 << 31,

        /// <summary>
        /// Equals 0x3FFFFFFF, every type bit below the two interpret flags.
        /// </summary>
        EVERYTHING = (1 << 30) - 1,

        /// <summary>
        /// Composite masks are defined before their members; the compiler resolves these references
        /// regardless of order.
        /// </summary>
        Building = (Building_GroundSurface | Building_WallSurface | Building_RoofSurface | Building_Lod_1 | Building_Lod_2 | Building_Lod_3 | Building_Lod_4),
        Building_GroundSurface = 1 << 0,
        Building_WallSurface = 1 << 1,
        Building_RoofSurface = 1 << 2,
        Building_Lod_1 = 1 << 3,
        Building_Lod_2 = 1 << 4,
        Building_Lod_3 = 1 << 5,
        Building_Lod_4 = 1 << 6,

        Terrain = Terrain_Regular | Terrain_Irregular,
        Terrain_Regular = 1 << 8,
        Terrain_Irregular = 1 << 9,

        Vegetation = (Vegetation_DeciduousTree | Vegetation_ConiferTree | Vegetation_Bush | Vegetation_Area),
        Vegetation_DeciduousTree = 1 << 11,
        Vegetation_ConiferTree = 1 << 12,
        Vegetation_Bush = 1 << 13,
        Vegetation_Area = 1 << 14,

        /// <summary>
        /// This mask is written with literal shifts instead of the Water_ members.
        /// </summary>
        Water = (1 << 12 | 1 << 13 | 1 << 14),
        Water_River = 1 << 16,
        Water_Lake = 1 << 17,
        Water_Sea = 1 << 18,

        Transportation = (Transportation_Road | Transportation_Pedestrian | Transportation_Tunnel | Transportation_Bridge | Transportation_Railroad),
        Transportation_Road = 1 << 20,
        Transportation_Pedestrian = 1 << 21,
        Transportation_Tunnel = 1 << 22,
        Transportation_Bridge = 1 << 23,
        Transportation_Railroad = 1 << 24,

        CityFurniture = CityFurniture_StreetLight | CityFurniture_Bench,
        CityFurniture_StreetLight = 1 << 26,
        CityFurniture_Bench = 1 << 27,

        /// <summary>
        /// A single bit meant to combine with any of the types above.
        /// </summary>
        Underground = 1 << 29
    }
}
