/*
 * Declares the remote entry point for clients, addressing owners, imports, exports, sets and
 * selections by numeric ids instead of domain objects. It creates sets and starts decompression.
 * It starts, cancels and polls imports and exports, and empties, deletes or renames sets. It also
 * deletes selections, exchanges semantic metadata and tuples, manages overlay prototypes, and
 * offers an int-returning connection test. Set types arrive as plain ints.
 */
namespace MELLAZO.LorvaTo.Interfaces.Remoting
{
    using MelnoNo.Shared;
    using MelnoNo.Shared.Common_Classes;
    using MelnoNo.Shared.Semantic;
    using MELLAZO.LorvaTo.Domain.Administration;
    using MELLAZO.LorvaTo.Domain.Data;
    using MELLAZO.LorvaTo.Domain.Export;
    using MELLAZO.LorvaTo.Domain.Import;
    using MELLAZO.LorvaTo.Domain.Selection;
    using System;
    using System.Collections.Generic;

    public interface IFrontendService
    {
        // set managing

        void NewSet(long ownerId, int abstractSetType, string name, int srid);

        void StartDecompression(long ownerId, string relPath);

        // importing

        void StartImport(long lImportId);

        void CancelImport(long lImportId);

        void GetImportStatus(long lImportId, out string status, out string details, out float progress);

        // exporting

        void StartExport(long lExportId);

        void CancelExport(long lExportId);

        void GetExportStatus(long lExportId, out string status, out string details, out float progress);

        // empty or update

        void EmptyOrDeleteSet(int setType, long setPkId, bool bDeleteSet);

        void DeleteSelection(long lSelectionId);

        /// <summary>
        /// Unlike IWorkerService.RenameSet, this takes the set pkid and also carries iNewSrid.
        /// </summary>
        void RenameSet(int setType, long setPkId, string strNewName, int iNewSrid);

        // semantic exchange

        List<SemanticMetadata> GetSemanticMetadata(long lOwnerPkid, string setName);

        /// <summary>
        /// The only semantic call here addressed by owner name; all the others take lOwnerPkid.
        /// </summary>
        void UpdateMetadata(SemanticMetadata metadata, string ownerName, string setName);

        void GetSemanticPreviewer(long lOwnerPkid, string inputFile, Char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);

        // semantic exchange by binded set by name

        void GetSemanticPreviewerSet(long lOwnerPkid, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);

        void GetSemanticAll(long lOwnerPkid, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData);

        /// <summary>
        /// Unlike IWorkerService.AddSemanticTupel, which returns an int, this returns nothing.
        /// </summary>
        void AddSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);

        void UpdateSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);

        void GetSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value);

        int DeleteMetadataColumns(long lOwnerPkid, string setName, string[] columnNames);

        int AddMetadataColumns(long lOwnerPkid, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType);

        int DeleteSemanticTupel(long lOwnerPkid, string setName, string[] hookBuildingIds, double[][] hookPoints);

        // overlay

        List<IOverlayPrototype> GetOverlayPrototypes(long lOwnerPkid, string idFilter);

        void UpdateOverlayPrototypes(long lOwnerPkid, List<IOverlayPrototype> list);

        DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(long lOwnerPkid, List<string> ids);

        // backendservice connection check

        int TestConnection();

        /// <summary>
        /// Takes two ints and returns an int; the neighbouring TestConnection here also returns
        /// int, while the backend and worker versions return void.
        /// </summary>
        int Add(int iVar1, int iVar2);
    }
}
