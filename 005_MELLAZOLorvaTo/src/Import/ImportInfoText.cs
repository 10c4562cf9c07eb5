/*
 * German display labels for import statistics, one pair per kind of imported item: a plain label
 * and one marked as total.
 */
namespace MELLAZO.LorvaTo.Import
{
    /// <summary>
    /// The values are const, so any assembly that uses them embeds the text at build time and must
    /// be rebuilt to see a change.
    /// </summary>
    public static class ImportInfoText
    {
        public const string ImportedBuildings = "Importierte Gebäude";
        public const string ImportedBuildingsAll = "Importierte Gebäude (Total)";

        public const string ImportedTIN = "Importierte Geländepunkte";
        public const string ImportedTINAll = "Importierte Geländepunkte (Total)";

        public const string ImportedTerrainTexture = "Importierte Geländetexturen";
        public const string ImportedTerrainTextureAll = "Importierte Geländetexturen (Total)";

        public const string ImportedMetadataColumn = "Importierte Attributspalten";
        public const string ImportedMetadataColumnAll = "Importierte Attributspalten (Total)";
        public const string ImportedMetadataRow = "Importierte Attributzeilen";
        public const string ImportedMetadataRowAll  = "Importierte Attributzeilen (Total)";

        public const string ImportedInventoryItems = "Importierte Inventarobjekte";
        public const string ImportedInventoryItemsAll  = "Importierte Inventarobjekte (Total)";

        public const string ImportedPrototypes = "Importierte Geometryprototypen";
        public const string ImportedPrototypesAll  = "Importierte Geometrieprototypen(Total)";
    }
}
