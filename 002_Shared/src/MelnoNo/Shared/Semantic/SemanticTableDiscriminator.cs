using System;

namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// Auf Basis des (aktualisierten) zippyGML-Formats zeigt dieses Enum an, was für ein Attribut geparsed worden ist
    /// 
    /// BuildingTable ist die HauptTabelle, bei der alle Attribute, die nicht spezell zu anderen Tabellen gehören enthalten sind
    /// POITable zeigt die POI-Attribute an
    /// LooseTable zeigt Attribute an, die keiner Tabelle zugeordnet werden.
    /// </summary>
    public enum SemanticTableDiscriminator
    {
        /// <summary>
        /// Values start at 1, so 0 does not name any table.
        /// </summary>
        BuildingTable = 1,
        POITable = 2,
        LooseTable = 3     
    }
}
