namespace MELLAZO.LorvaTo.Interfaces.Import
{
    /// <summary>
    /// Counters are added to, not set, so each file reports only its own counts.
    /// </summary>
    public interface IImportedObjectListener
    {
        /// <summary>
        /// To be called by the data receiver to notify the new file listener of the number of imported buildings within the file that has just been parsed.
        /// </summary>
        /// <param name="iBuildingCount">The number of buildings within the file.</param>
        void AddImportedBuildingCount(int iBuildingCount);
       
        void AddImportedTINPoint(int count);

        void AddImportedTINTriangle(int count);

        void AddImportedTerrainTextureCount(int iTerrainTextureCount);

        void AddImportedMetadataColumn(int iColumnCount);

        void AddImportedMetadataRow(int iRowCount);

        void AddImportedInventoryItem(int iInventoryItemCount);

        void AddImportedPrototype(int iPrototypeCount);
    }
}
