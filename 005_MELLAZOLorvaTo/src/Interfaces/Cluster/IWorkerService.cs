/*
 * Declares the operations a worker carries out on request. These cover decompression, starting,
 * cancelling and polling imports and exports, and emptying, deleting or renaming sets. They also
 * cover deleting selections, reading and editing semantic metadata and tuples, previewing semantic
 * data from a file or a set, managing overlay prototypes, and a connection test. Owner-scoped
 * semantic calls take a ModelOwner object, while the by-name preview and overlay calls take the
 * owner name as a string.
 */
namespace MELLAZO.LorvaTo.Interfaces.Cluster
{
    using MelnoNo.Shared.Common_Classes;
    using MelnoNo.Shared.Semantic;
    using NHibernate;
    using MELLAZO.LorvaTo.Domain.Administration;
    using MELLAZO.LorvaTo.Domain.Data;
    using MELLAZO.LorvaTo.Domain.Export;
    using MELLAZO.LorvaTo.Domain.Import;
    using MELLAZO.LorvaTo.Domain.Selection;
    using MELLAZO.LorvaTo.Interfaces.Remoting;
    using System.Collections.Generic;
    using MelnoNo.Shared;

    public interface IWorkerService
    {
        // importing

        void StartDecompression(ModelOwner owner, string relPath);

        void StartImport(Domain.Import.Import import);

        void CancelImport(long lImportId);

        /// <summary>
        /// Status text, details and a float progress all come back through out parameters from one
        /// call keyed by the import id.
        /// </summary>
        void GetImportStatus(long lImportId, out string status, out string details, out float progress);

        // exporting

        void StartExport(Export export);

        void CancelExport(long lExportId);

        void GetExportStatus(long lExportId, out string status, out string details, out float progress);

        // empty or update

        void EmptyOrDeleteSet(long platformDBPkid, AbstractSet.SetType type, string setname, string ownername, bool bDeleteSet);

        void RenameSet(AbstractSet.SetType type, string setname, string ownername, string strNewName);

        void DeleteSelection(Selection selection);

        // semantic exchange

        List<SemanticMetadata> GetSemanticMetadata(ModelOwner owner, string setName);

        void UpdateMetadata(SemanticMetadata metadata, ModelOwner owner, string setName);

        /// <summary>
        /// A tuple is addressed by owner, set name, hook building id and a hook point given as a
        /// double array; only this add returns an int, while update and get return void.
        /// </summary>
        int AddSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);

        void UpdateSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);

        void GetSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value);

        int DeleteMetadataColumns(ModelOwner owner, string setName, string[] columnNames);

        /// <summary>
        /// Takes arrays of hook building ids and hook points, each point itself a double array, and
        /// returns an int.
        /// </summary>
        int DeleteSemanticTupel(ModelOwner owner, string setName, string[] hookBuildingIds, double[][] hookPoints);

        int AddMetadataColumns(ModelOwner owner, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType);

        /// <summary>
        /// Reads an input file with the given delimiter character; column names, record count and
        /// preview rows come back through out parameters.
        /// </summary>
        void GetSemanticPreviewer(ModelOwner owner, string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);

        // semantic exchange by name

        void GetSemanticPreviewerSet(string ownername, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);

        /// <summary>
        /// Only columns whose category is in metadataCategoryFilter are asked for; each returned
        /// column pairs its name with its category.
        /// </summary>
        void GetSemanticAll(string ownername, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData);

        // overlay handling

        List<IOverlayPrototype> GetOverlayPrototypes(string ownername, string idFilter);

        void UpdateOverlayPrototypes(string ownername, List<IOverlayPrototype> list);

        DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(string ownername, List<string> ids);

        // backendservice connection check

        void TestConnection();
    }
}
