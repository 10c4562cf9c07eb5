/*
 * Exposes IFrontendService and forwards every call to a remote object reached through .NET
 * Remoting over TCP. The constructor checks the given instance key and fixes the service URL. The
 * first forwarded call creates the remote proxy through DoCheckInit, and later calls reuse it.
 * Each method only forwards its arguments, return value and out parameters to the proxy method
 * with the same name.
 */
using System;
using MelnoNo.Shared.Common_Classes;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Interfaces.Remoting;

namespace MELLAZO.LorvaTo.Remoting
{
    public class FrontendService_Master : IFrontendService
    {
        private string getInstanceAuthKey()
        {
            return "<INSTANCE_AUTH_KEY>";
        }

        public FrontendService_Master(string host, int port, string instanceAuthKey)
        {
            // Compares the passed key with the value from getInstanceAuthKey. A null key does not
            // match.
            if (String.Compare(instanceAuthKey, getInstanceAuthKey()) != 0)
            {
                // On a mismatch the constructor waits 10 seconds and then throws, so no instance
                // is created.
                System.Threading.Thread.Sleep(10000);
                throw new Exception("nope");
            }
            m_URL = String.Format("tcp://{0}:{1}/{2}", host, port, ServiceName);
        }

        /// <summary>
        /// Creates the proxy lazily, on the first forwarded call. Activator.GetObject only builds a
        /// transparent proxy and does not contact the server, so connection errors show up on the
        /// first real call instead.
        /// </summary>
        private void DoCheckInit()
        {
            if (m_SlaveProxy == null)
            {
                m_SlaveProxy = (IFrontendServiceProxy)Activator.GetObject(
                    typeof(IFrontendServiceProxy), m_URL);
            }
        }
        private const string ServiceName = "ConverterService";
        /// <summary>
        /// Fixed in the constructor. Every proxy created by DoCheckInit points here.
        /// </summary>
        private readonly string m_URL;

        /// <summary>
        /// Null until the first forwarded call, then reused for the object's lifetime.
        /// </summary>
        private IFrontendServiceProxy m_SlaveProxy;



        #region IFrontendService Members


        /// <summary>
        /// Forwards creation of a set for the owner. Any check on type, name or srid happens on the
        /// remote side.
        /// </summary>
        public void NewSet(long ownerId, int abstractSetType, string name, int srid)
        {
            DoCheckInit();
            m_SlaveProxy.NewSet(ownerId, abstractSetType, name, srid);
        }

        public void StartDecompression(long ownerId, string relPath)
        {
            DoCheckInit();
            m_SlaveProxy.StartDecompression(ownerId, relPath);
        }

        /// <summary>
        /// Import and export start, cancel and status calls carry only the job id. The job itself
        /// runs on the remote side.
        /// </summary>
        public void StartImport(long lImportId)
        {
            DoCheckInit();
            m_SlaveProxy.StartImport(lImportId);
        }

        public void CancelImport(long lImportId)
        {
            DoCheckInit();
            m_SlaveProxy.CancelImport(lImportId);
        }

        /// <summary>
        /// All three out values come from the remote call. If it throws, the caller gets the
        /// exception and no values.
        /// </summary>
        public void GetImportStatus(long lImportId, out string status, out string details, out float progress)
        {
            DoCheckInit();
            m_SlaveProxy.GetImportStatus(lImportId, out status, out details, out progress);
        }

        public void StartExport(long lExportId)
        {
            DoCheckInit();
            m_SlaveProxy.StartExport(lExportId);
        }

        public void CancelExport(long lExportId)
        {
            DoCheckInit();
            m_SlaveProxy.CancelExport(lExportId);
        }

        public void GetExportStatus(long lExportId, out string status, out string details, out float progress)
        {
            DoCheckInit();
            m_SlaveProxy.GetExportStatus(lExportId, out status, out details, out progress);
        }

        /// <summary>
        /// bDeleteSet is forwarded unchanged. The remote side decides whether to empty the set or
        /// delete it.
        /// </summary>
        public void EmptyOrDeleteSet(int setType, long setPkId, bool bDeleteSet)
        {
            DoCheckInit();
            m_SlaveProxy.EmptyOrDeleteSet(setType, setPkId, bDeleteSet);
        }

        public void DeleteSelection(long lSelectionId)
        {
            DoCheckInit();
            m_SlaveProxy.DeleteSelection(lSelectionId);
        }

        public void RenameSet(int setType, long setPkId, string strNewName, int iNewSrid)
        {
            DoCheckInit();
            m_SlaveProxy.RenameSet(setType, setPkId, strNewName, iNewSrid);
        }

        /// <summary>
        /// The list is created on the remote side and passed back through Remoting to the caller.
        /// </summary>
        public System.Collections.Generic.List<MELLAZO.LorvaTo.Domain.Data.SemanticMetadata> 
            GetSemanticMetadata(long lOwnerPkid, string setName)
        {
            DoCheckInit();
            return m_SlaveProxy.GetSemanticMetadata(lOwnerPkid, setName);
        }

        public void UpdateMetadata(MELLAZO.LorvaTo.Domain.Data.SemanticMetadata metadata, string ownerName, string setName)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateMetadata(metadata, ownerName, setName);
        }

        /// <summary>
        /// The preview columns, record count and rows are all produced by the remote side.
        /// maxRecordCount is passed through unchanged.
        /// </summary>
        public void GetSemanticPreviewer(long lOwnerPkid, string inputFile, char delimiter, int maxRecordCount, out System.Collections.Generic.List<string> columns, out int recordCount, out System.Collections.Generic.List<System.Collections.Generic.List<string>> previewData)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticPreviewer(lOwnerPkid, inputFile, delimiter, maxRecordCount, out columns, out recordCount, out previewData);
        }

        public void GetSemanticPreviewerSet(long lOwnerPkid, string setname, System.Collections.Generic.List<string> columnNames, int maxRecordCount, out System.Collections.Generic.List<string> columns, out int recordCount, out System.Collections.Generic.List<System.Collections.Generic.List<string>> previewData)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticPreviewerSet(lOwnerPkid, setname, columnNames, maxRecordCount, out columns, out recordCount, out previewData);
        }

        /// <summary>
        /// The category filter is sent as given. The columns come back as name and category pairs
        /// together with every row.
        /// </summary>
        public void GetSemanticAll(long lOwnerPkid, string setname, System.Collections.Generic.List<SemanticMetadataCategory> metadataCategoryFilter, out System.Collections.Generic.List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out System.Collections.Generic.List<System.Collections.Generic.List<string>> allData)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticAll(lOwnerPkid, setname, metadataCategoryFilter, out columns, out recordCount, out allData);
        }

        /// <summary>
        /// Adding, updating, reading and deleting semantic tuples all identify a tuple by a
        /// building id and a point, and forward both unchanged.
        /// </summary>
        public void AddSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, System.Collections.Generic.List<Pair<string>> column_value)
        {
            DoCheckInit();
            m_SlaveProxy.AddSemanticTupel(lOwnerPkid, setName, hookBuildingId, hookPoint, column_value);
        }

        public void UpdateSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, System.Collections.Generic.List<Pair<string>> column_value)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateSemanticTupel(lOwnerPkid, setName, hookBuildingId, hookPoint, column_value);
        }

        public void GetSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, out System.Collections.Generic.List<Pair<string>> column_value)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticTupel(lOwnerPkid, setName, hookBuildingId, hookPoint, out column_value);
        }

        /// <summary>
        /// Returns the remote side's int result unchanged. The adding and deleting methods below do
        /// the same.
        /// </summary>
        public int DeleteMetadataColumns(long lOwnerPkid, string setName, string[] columnNames)
        {
            DoCheckInit();
            return m_SlaveProxy.DeleteMetadataColumns(lOwnerPkid, setName, columnNames);
        }

        public int AddMetadataColumns(long lOwnerPkid, string setName, System.Collections.Generic.List<string> columnNames, System.Collections.Generic.List<SemanticMetadataCategory> columnCategories, MelnoNo.Shared.Semantic.AttributeHookType attributeHookType)
        {
            DoCheckInit();
            return m_SlaveProxy.AddMetadataColumns(lOwnerPkid, setName, columnNames, columnCategories, attributeHookType);
        }

        public int DeleteSemanticTupel(long lOwnerPkid, string setName, string[] hookBuildingIds, double[][] hookPoints)
        {
            DoCheckInit();
            return m_SlaveProxy.DeleteSemanticTupel(lOwnerPkid, setName, hookBuildingIds, hookPoints);           
        }

        /// <summary>
        /// Overlay prototype calls pass the owner id and then the filter, list or ids unchanged.
        /// What a filter matches is decided remotely.
        /// </summary>
        public System.Collections.Generic.List<IOverlayPrototype> GetOverlayPrototypes(long lOwnerPkid, string idFilter)
        {
            DoCheckInit();
            return m_SlaveProxy.GetOverlayPrototypes(lOwnerPkid, idFilter);
        }

        public void UpdateOverlayPrototypes(long lOwnerPkid, System.Collections.Generic.List<IOverlayPrototype> list)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateOverlayPrototypes(lOwnerPkid, list);
        }

        public DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(long lOwnerPkid, System.Collections.Generic.List<string> ids)
        {
            DoCheckInit();
            return m_SlaveProxy.DeleteOverlayPrototypes(lOwnerPkid, ids);
        }

        /// <summary>
        /// Returns the remote result, so any failure to reach the service surfaces here as an
        /// exception.
        /// </summary>
        public int TestConnection()
        {
            DoCheckInit();
            return m_SlaveProxy.TestConnection();
        }

        /// <summary>
        /// Forwards both numbers and returns the sum computed on the remote side.
        /// </summary>
        public int Add(int iVar1, int iVar2)
        {
            DoCheckInit();
            return m_SlaveProxy.Add(iVar1, iVar2);
        }

        #endregion
    }
}
