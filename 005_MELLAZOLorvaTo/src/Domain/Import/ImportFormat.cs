/*
 * Kinds of source data an import accepts, from buildings and terrain to textures, semantics and
 * inventory, numbered 0 to 7.
 */
namespace MELLAZO.LorvaTo.Domain.Import
{
    public enum ImportFormat
    {
        MelnoNo = 0,
        Buildings = 1,
        Terrain = 2,
        TerrainTextureFiles = 3,
        TerrainTextureWMS = 4,
        Semantic = 5,
        CityAdditional = 6,
        Inventory = 7
    }
}
