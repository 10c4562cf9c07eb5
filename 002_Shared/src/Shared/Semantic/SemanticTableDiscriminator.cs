namespace Shared.Semantic
{
    /// <summary>
    /// Values start at 1, so 0 is not a valid table.
    /// </summary>
    public enum SemanticTableDiscriminator
    {
        // store building data in the BuildingTable
        BuildingTable = 1,
        // store general objects with positions in the POITable
        POITable = 2,
        //store general objects *without* positions in the LooseTable
        LooseTable = 3
    }
}
