/*
 * Client side of a TCP remoting link: forwards every IWorkerService call unchanged to a remote
 * object at a tcp URL built from host, port and the PlatformServiceWorker name. The constructor
 * checks an instance key and builds the URL. Each member calls DoCheckInit, which creates the
 * remote proxy on first use, and then forwards its arguments. Return values and out parameters
 * come straight back from the remote side. No call is retried or caught, so transport errors and
 * remote exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using MELLAZO.LorvaTo.Interfaces.Cluster;
using MELLAZO.LorvaTo.Interfaces.Remoting;
using MelnoNo.Shared.Common_Classes;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Semantic;
using MELLAZO.LorvaTo.Domain.Selection;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Domain.Export;

namespace MELLAZO.LorvaTo.Remoting
{
    public class WorkerService_Master : IWorkerService
    {
        /// <summary>
        /// The URL ends with this object name, so the remote side must publish its object under it.
        /// </summary>
        private const string ServiceName = "PlatformServiceWorker";
        /// <summary>
        /// Fixed by the constructor; DoCheckInit connects to it.
        /// </summary>
        private readonly string m_URL;

        /// <summary>
        /// Null until the first forwarded call; after that, all members share it.
        /// </summary>
        private IWorkerService_Proxy m_SlaveProxy;


        /// <summary>
        /// The key an instance is expected to carry; the constructor compares it with the key it is
        /// given.
        /// </summary>
        private string getInstanceAuthKey()
        {
            return "INSTANCE_AUTH_KEY_PLACEHOLDER";
        }

        #region Properties
        public string Name { get; private set; }
        #endregion

        #region Konstruktion

        public WorkerService_Master(string name, string host, int port, string instanceAuthKey)
        {
            // Any key that differs makes the constructor wait 10 * 1000 ms, which is ten seconds,
            // and then throw. No instance is ever built with a wrong key, and each rejected
            // attempt costs the caller that delay.
            if (String.Compare(instanceAuthKey, getInstanceAuthKey()) != 0)
            {
                System.Threading.Thread.Sleep(10 * 1000);
                throw new Exception("nope");
            }

            // Host and port are only formatted into the URL here; the constructor contacts
            // nothing.
            m_URL = String.Format("tcp://{0}:{1}/{2}", host, port, ServiceName);
            this.Name = name;
        }
        #endregion
        #region Methoden
        /// <summary>
        /// Activator.GetObject only builds a transparent proxy for the URL, so the first real
        /// network contact happens at the forwarded call that follows. Later calls reuse the same
        /// proxy.
        /// </summary>
        private void DoCheckInit()
        {
            if (m_SlaveProxy == null)
            {
                m_SlaveProxy = (IWorkerService_Proxy)Activator.GetObject(typeof(IWorkerService_Proxy), m_URL);
            }
        }
        #endregion

        #region IWorkerService Members

        /// <summary>
        /// Arguments such as owner travel across the remoting channel, so their types must be
        /// serializable or marshal-by-reference.
        /// </summary>
        public void StartDecompression(ModelOwner owner, string relPath)
        {
            DoCheckInit();
            m_SlaveProxy.StartDecompression(owner, relPath);
        }

        public void StartImport(Domain.Import.Import import)
        {
            DoCheckInit();
            m_SlaveProxy.StartImport(import);
        }

        public void CancelImport(long lImportId)
        {
            DoCheckInit();
            m_SlaveProxy.CancelImport(lImportId);
        }

        /// <summary>
        /// The out values are whatever the remote side assigned; if the call throws, the caller
        /// gets none of them.
        /// </summary>
        public void GetImportStatus(long lImportId, out string status, out string details, out float progress)
        {
            DoCheckInit();
            m_SlaveProxy.GetImportStatus(lImportId, out status, out details, out progress);
        }

        public void StartExport(Export export)
        {
            DoCheckInit();
            m_SlaveProxy.StartExport(export);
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
        /// platformDBPkid is forwarded here, but RenameSet below has no such parameter; both
        /// identify the set by type, set name and owner name.
        /// </summary>
        public void EmptyOrDeleteSet(long platformDBPkid, AbstractSet.SetType type, string setname, string ownername, bool bDeleteSet)
        {
            DoCheckInit();
            m_SlaveProxy.EmptyOrDeleteSet(platformDBPkid, type, setname, ownername, bDeleteSet);
        }

        public void RenameSet(AbstractSet.SetType type, string setname, string ownername, string strNewName)
        {
            DoCheckInit();
            m_SlaveProxy.RenameSet(type, setname, ownername, strNewName);

        }

        public void DeleteSelection(Selection selection)
        {
            DoCheckInit();
            m_SlaveProxy.DeleteSelection(selection);
        }

        /// <summary>
        /// The returned list arrives by value from the remote side, so changing it here does not
        /// change the remote data.
        /// </summary>
        public List<SemanticMetadata> GetSemanticMetadata(ModelOwner owner, string setName)
        {
            DoCheckInit();
            return m_SlaveProxy.GetSemanticMetadata(owner, setName);
        }

        public void UpdateMetadata(SemanticMetadata metadata, ModelOwner owner, string setName)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateMetadata(metadata, owner, setName);
        }

        public int AddSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value)
        {
            DoCheckInit();
            return m_SlaveProxy.AddSemanticTupel(owner, setName, hookBuildingId, hookPoint, column_value);
        }

        public void UpdateSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateSemanticTupel(owner, setName, hookBuildingId, hookPoint, column_value);
        }

        public void GetSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticTupel(owner, setName, hookBuildingId, hookPoint, out column_value);
        }

        public int DeleteMetadataColumns(ModelOwner owner, string setName, string[] columnNames)
        {
            DoCheckInit();
            return m_SlaveProxy.DeleteMetadataColumns(owner, setName, columnNames);
        }

        public int DeleteSemanticTupel(ModelOwner owner, string setName, string[] hookBuildingIds, double[][] hookPoints)
        {
            DoCheckInit();
            return m_SlaveProxy.DeleteSemanticTupel(owner, setName, hookBuildingIds, hookPoints);
        }

        public int AddMetadataColumns(ModelOwner owner, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType)
        {
            DoCheckInit();
            return m_SlaveProxy.AddMetadataColumns(owner, setName, columnNames, columnCategories, attributeHookType);
        }

        public void GetSemanticPreviewer(ModelOwner owner, string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticPreviewer(owner, inputFile, delimiter, maxRecordCount, out columns, out recordCount, out previewData);
        }

        /// <summary>
        /// Unlike GetSemanticPreviewer above, this call identifies the owner by name rather than by
        /// a ModelOwner object.
        /// </summary>
        public void GetSemanticPreviewerSet(string ownername, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticPreviewerSet(ownername, setname, columnNames, maxRecordCount, out columns, out recordCount, out previewData);
        }

        public void GetSemanticAll(string ownername, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData)
        {
            DoCheckInit();
            m_SlaveProxy.GetSemanticAll(ownername, setname, metadataCategoryFilter, out columns, out recordCount, out allData);
        }

        public List<IOverlayPrototype> GetOverlayPrototypes(string ownername, string idFilter)
        {
            DoCheckInit();
            return m_SlaveProxy.GetOverlayPrototypes(ownername, idFilter);
        }

        public void UpdateOverlayPrototypes(string ownername, List<IOverlayPrototype> list)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateOverlayPrototypes(ownername, list);
        }

        public DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(string ownername, List<string> ids)
        {
            DoCheckInit();
            return m_SlaveProxy.DeleteOverlayPrototypes(ownername, ids);
        }

        /// <summary>
        /// Forwards and returns nothing. A normal return shows the remote object was reached; a
        /// failure arrives as an exception.
        /// </summary>
        public void TestConnection()
        {
            DoCheckInit();
            m_SlaveProxy.TestConnection();
        }

        #endregion
    }
}
