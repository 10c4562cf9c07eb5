/*
 * Server-side remoting endpoint that turns each incoming IFrontendService call into an event.
 * Every method invokes its matching ev_ event with the same arguments and hands back whatever the
 * handler returns or writes to its out parameters. Hosting code must subscribe a handler to each
 * event before clients call in. The events are invoked without a null check, so an unsubscribed
 * one throws NullReferenceException. As a MarshalByRefObject with an infinite lease, one published
 * instance stays reachable and all callers share its handlers.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Interfaces.Remoting;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Common_Classes;
using MELLAZO.LorvaTo.Domain.Administration;
using MelnoNo.Shared.Semantic;

namespace MELLAZO.LorvaTo.Remoting
{
    /// <summary>
    /// Despite the leading I, this is a concrete class, not an interface, so it can be
    /// instantiated, given handlers and registered for remoting.
    /// </summary>
    public class IFrontendServiceProxy : MarshalByRefObject, IFrontendService
    {
        #region Proxy

        /// <summary>
        /// Returning null gives the object an infinite lifetime lease, so the remoting lease
        /// manager never disconnects it after idle time. Without this, clients would lose the
        /// published object once the default lease expired.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null; // force the proxy to live forever
        }

        public delegate void del_NewSet(long ownerId, int abstractSetType, string name, int srid);
        public event del_NewSet ev_NewSet;
        /// <summary>
        /// Remote calls are dispatched on remoting worker threads, so handlers run on those threads
        /// rather than on the thread that subscribed them.
        /// </summary>
        public void NewSet(long ownerId, int abstractSetType, string name, int srid) { ev_NewSet(ownerId, abstractSetType, name, srid); }

        public delegate void del_StartDecompression(long ownerId, string relPath);
        public event del_StartDecompression ev_StartDecompression;
        public void StartDecompression(long ownerId, string relPath) { ev_StartDecompression(ownerId, relPath); }

        /// <summary>
        /// Start and cancel methods take only an id; what happens for an unknown or already
        /// finished id is decided entirely by the handler.
        /// </summary>
        public delegate void del_StartImport(long lImportId);
        public event del_StartImport ev_StartImport;
        public void StartImport(long lImportId) { ev_StartImport(lImportId); }

        public delegate void del_CancelImport(long lImportId);
        public event del_CancelImport ev_CancelImport;
        public void CancelImport(long lImportId) { ev_CancelImport(lImportId); }

        /// <summary>
        /// If several handlers are attached, each runs in order, and the out values left by the
        /// last one are what the remote caller receives.
        /// </summary>
        public delegate void del_GetImportStatus(long lImportId, out string status, out string details, out float progress);
        public event del_GetImportStatus ev_GetImportStatus;
        public void GetImportStatus(long lImportId, out string status, out string details, out float progress) { ev_GetImportStatus(lImportId, out status, out details, out progress); }

        public delegate void del_StartExport(long lExportId);
        public event del_StartExport ev_StartExport;
        public void StartExport(long lExportId) { ev_StartExport(lExportId); }

        public delegate void del_CancelExport(long lExportId);
        public event del_CancelExport ev_CancelExport;
        public void CancelExport(long lExportId) { ev_CancelExport(lExportId); }

        public delegate void del_GetExportStatus(long lExportId, out string status, out string details, out float progress);
        public event del_GetExportStatus ev_GetExportStatus;
        public void GetExportStatus(long lExportId, out string status, out string details, out float progress) { ev_GetExportStatus(lExportId, out status, out details, out progress); }

        /// <summary>
        /// EmptyOrDeleteSet raises ev_DeleteSet. bDeleteSet is passed on unchanged, so the handler
        /// chooses between emptying and deleting the set.
        /// </summary>
        public delegate void del_DeleteSet(int setType, long setPkId, bool bDeleteSet);
        public event del_DeleteSet ev_DeleteSet;
        public void EmptyOrDeleteSet(int setType, long setPkId, bool bDeleteSet) { ev_DeleteSet(setType, setPkId, bDeleteSet); }

        public delegate void del_DeleteSelection(long lSelectionId);
        public event del_DeleteSelection ev_DeleteSelection;
        public void DeleteSelection(long lSelectionId) { ev_DeleteSelection(lSelectionId);  }

        /// <summary>
        /// The new name and new srid travel in one event, so a handler that changes only one of
        /// them still receives both.
        /// </summary>
        public delegate void del_RenameSet(int setType, long setPkId, string strNewName, int iNewSrid);
        public event del_RenameSet ev_RenameSet;
        public void RenameSet(int setType, long setPkId, string strNewName, int iNewSrid) { ev_RenameSet(setType, setPkId, strNewName, iNewSrid); }

        /// <summary>
        /// For events that return a value, only the result of the last subscribed handler is
        /// returned; results from earlier handlers are discarded.
        /// </summary>
        public delegate List<SemanticMetadata> del_GetSemanticMetadata(long lOwnerPkid, string setName);
        public event del_GetSemanticMetadata ev_GetSemanticMetadata;
        public List<SemanticMetadata> GetSemanticMetadata(long lOwnerPkid, string setName) { return ev_GetSemanticMetadata(lOwnerPkid, setName); }

        public delegate void del_UpdateMetadata(SemanticMetadata metadata, string ownerName, string setName);
        public event del_UpdateMetadata ev_UpdateMetadata;
        public void UpdateMetadata(SemanticMetadata metadata, string ownerName, string setName) { ev_UpdateMetadata(metadata, ownerName, setName); }

        /// <summary>
        /// delimiter and maxRecordCount are passed through unchecked, so any limit on the rows in
        /// previewData is applied by the handler.
        /// </summary>
        public delegate void del_GetSemanticPreviewer(long lOwnerPkid, string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);
        public event del_GetSemanticPreviewer ev_GetSemanticPreviewer;
        public void GetSemanticPreviewer(long lOwnerPkid, string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData) { ev_GetSemanticPreviewer(lOwnerPkid, inputFile, delimiter, maxRecordCount, out columns, out recordCount, out previewData); }

        public delegate void del_GetSemanticPreviewerSet(long lOwnerPkid, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);
        public event del_GetSemanticPreviewerSet ev_GetSemanticPreviewerSet;
        public void GetSemanticPreviewerSet(long lOwnerPkid, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData) { ev_GetSemanticPreviewerSet(lOwnerPkid, setname, columnNames, maxRecordCount, out columns, out recordCount, out previewData); }

        public delegate void del_GetSemanticAll(long lOwnerPkid, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData);
        public event del_GetSemanticAll ev_GetSemanticAll;
        public void GetSemanticAll(long lOwnerPkid, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData) { ev_GetSemanticAll(lOwnerPkid, setname, metadataCategoryFilter, out columns, out recordCount, out allData); }

        /// <summary>
        /// hookBuildingId and hookPoint both go to the handler exactly as given; which of them
        /// locates the tuple is the handler's rule.
        /// </summary>
        public delegate void del_AddSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);
        public event del_AddSemanticTupel ev_AddSemanticTupel;
        public void AddSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value) { ev_AddSemanticTupel(lOwnerPkid, setName, hookBuildingId, hookPoint, column_value); }

        public delegate void del_UpdateSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);
        public event del_UpdateSemanticTupel ev_UpdateSemanticTupel;
        public void UpdateSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value) { ev_UpdateSemanticTupel(lOwnerPkid, setName, hookBuildingId, hookPoint, column_value); }

        public delegate void del_GetSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value);
        public event del_GetSemanticTupel ev_GetSemanticTupel;
        public void GetSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value) { ev_GetSemanticTupel(lOwnerPkid, setName, hookBuildingId, hookPoint, out column_value); }

        public delegate int del_DeleteMetadataColumns(long lOwnerPkid, string setName, string[] columnNames);
        public event del_DeleteMetadataColumns ev_DeleteMetadataColumns;
        public int DeleteMetadataColumns(long lOwnerPkid, string setName, string[] columnNames) { return ev_DeleteMetadataColumns(lOwnerPkid, setName, columnNames); }

        public delegate int del_AddMetadataColumns(long lOwnerPkid, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType);
        public event del_AddMetadataColumns ev_AddMetadataColumns;
        public int AddMetadataColumns(long lOwnerPkid, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType) { return ev_AddMetadataColumns(lOwnerPkid, setName, columnNames, columnCategories, attributeHookType); }

        /// <summary>
        /// hookBuildingIds and hookPoints arrive as two separate arrays. Any pairing by index is
        /// the handler's concern, and the int it returns goes back to the caller unchanged.
        /// </summary>
        public delegate int del_DeleteSemanticTupel(long lOwnerPkid, string setName, string[] hookBuildingIds, double[][] hookPoints);
        public event del_DeleteSemanticTupel ev_DeleteSemanticTupel;
        public int DeleteSemanticTupel(long lOwnerPkid, string setName, string[] hookBuildingIds, double[][] hookPoints) { return ev_DeleteSemanticTupel(lOwnerPkid, setName, hookBuildingIds, hookPoints); }

        public delegate List<IOverlayPrototype> del_GetOverlayPrototypes(long lOwnerPkid, string idFilter);
        public event del_GetOverlayPrototypes ev_GetOverlayPrototypes;
        public List<IOverlayPrototype> GetOverlayPrototypes(long lOwnerPkid, string idFilter) { return ev_GetOverlayPrototypes(lOwnerPkid, idFilter); }

        public delegate void del_UpdateOverlayPrototypes(long lOwnerPkid, List<IOverlayPrototype> list);
        /// <summary>
        /// The event keeps the spelling ev_UpdateOverlayProrotypes, and subscribers must use that
        /// exact name.
        /// </summary>
        public event del_UpdateOverlayPrototypes ev_UpdateOverlayProrotypes;
        public void UpdateOverlayPrototypes(long lOwnerPkid, List<IOverlayPrototype> list) { ev_UpdateOverlayProrotypes(lOwnerPkid, list); }

        /// <summary>
        /// The DeleteOverlayPrototypesReturnValue produced by the handler is returned as is; this
        /// class never inspects it.
        /// </summary>
        public delegate DeleteOverlayPrototypesReturnValue del_DeleteOverlayPrototypes(long lOwnerPkid, List<string> ids);
        public event del_DeleteOverlayPrototypes ev_DeleteOverlayPrototypes;
        public DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(long lOwnerPkid, List<string> ids) { return ev_DeleteOverlayPrototypes(lOwnerPkid, ids); }

        /// <summary>
        /// Returns the handler's int, so a client can confirm that a round trip reaches a
        /// subscribed handler. With no handler attached it throws like every other member.
        /// </summary>
        public delegate int del_TestConnection();
        public event del_TestConnection ev_TestConnection;
        public int TestConnection() { return ev_TestConnection(); }


        /// <summary>
        /// Add only forwards iVar1 and iVar2; the arithmetic, including any overflow behaviour,
        /// belongs to the handler.
        /// </summary>
        public delegate int del_Add(int iVar1, int iVar2);
        public event del_Add ev_Add;
        public int Add(int iVar1, int iVar2) { return ev_Add(iVar1, iVar2); }
     

        #endregion
    }
}
