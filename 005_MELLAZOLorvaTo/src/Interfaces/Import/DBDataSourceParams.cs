/*
 * Holds the NHibernate session, the model owner and the five data sets a database source works
 * with. All properties have private setters and are set only in the constructors.
 */
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Import;
using NHibernate;

namespace MELLAZO.LorvaTo.Interfaces.Import
{
    public class DBDataSourceParams
    {
        // MelnoNo, Terrain, Texture, BuildingMetadata, InventoryMetadata
        public ISession Session { get; private set; }
        public ModelOwner ModelOwner { get; private set; }
        public TerrainSetCommon TerrainSet { get; private set; }
        public BuildingSetCommon BuildingSet { get; private set; }
        public TerrainTextureSetCommon TerrainTextureSet { get; private set; }
        public MetadataSetCommon MetadataSet { get; private set; }
        public InventorySetCommon InventorySet { get; private set; }

        /// <summary>
        /// A null other leaves every property null. Otherwise the references are copied, so both
        /// instances share the same session and set objects.
        /// </summary>
        public DBDataSourceParams(DBDataSourceParams other)
        {
            if (other != null)
            {
                Session = other.Session;
                ModelOwner = other.ModelOwner;
                TerrainSet = other.TerrainSet;
                BuildingSet = other.BuildingSet;
                TerrainTextureSet = other.TerrainTextureSet;
                MetadataSet = other.MetadataSet;
                InventorySet = other.InventorySet;
            }
        }

        /// <summary>
        /// No argument is checked, so any of them may be null.
        /// </summary>
        public DBDataSourceParams(ISession session, ModelOwner modelOwner, TerrainSetCommon terrainSet, BuildingSetCommon buildingSet, TerrainTextureSetCommon terrainTextureSet, MetadataSetCommon metadataSet, InventorySetCommon inventorySet)
        {
            Session = session; 
            ModelOwner = modelOwner; 
            TerrainSet = terrainSet; 
            BuildingSet = buildingSet; 
            TerrainTextureSet = terrainTextureSet; 
            MetadataSet = metadataSet; 
            InventorySet = inventorySet;
        }
    }
}
