/*
 * Base class for a slave server that takes commands from a master over .NET Remoting. StartListen
 * registers a TCP channel on m_Port, publishes an IWorkerService_Proxy under a fixed name, and
 * subscribes the abstract operations to the proxy's events, so events raised by the proxy run the
 * subclass's implementations. Subclasses supply the import, export, set, metadata, preview and
 * overlay work, and they control when the service is reachable by calling StartListen and
 * StopListen. StartListen calls StopListen first, so a restart replaces the previous channel and
 * proxy.
 */
namespace MELLAZO.LorvaTo.Remoting
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Runtime.Serialization.Formatters;

    using MELLAZO.LorvaTo.Domain.Administration;
    using MELLAZO.LorvaTo.Domain.Data;
    using MELLAZO.LorvaTo.Domain.Export;
    using MELLAZO.LorvaTo.Domain.Import;
    using MELLAZO.LorvaTo.Domain.Selection;
    using MELLAZO.LorvaTo.Interfaces.Cluster;
    using MELLAZO.LorvaTo.Interfaces.Remoting;

    using MelnoNo.Shared.Common_Classes;
    using MelnoNo.Shared.Semantic;

    /// <summary>
    /// Base service for handling requests of the master on a slave server.
    /// </summary>
    public abstract class WorkerService_Slave : IWorkerService
    {

        /// <summary>
        /// The service name used for listening on the port for requests.
        /// </summary>
        private const string ServiceName = "PlatformServiceWorker";

        /// <summary>
        /// Stores the PORT number this slave is listening on.
        /// </summary>
        protected readonly int m_Port;

        /// <summary>
        /// Stores the object reference of the service.
        /// </summary>
        private ObjRef mi_Service;

        /// <summary>
        /// Stores the channel used for remoting communication.
        /// </summary>
        private TcpChannel mi_Channel;

        /// <summary>
        /// Stores the object reference for the master.
        /// </summary>
        private IWorkerService_Proxy m_MasterProxy;


        //Import/decompression
        public abstract void StartDecompression(ModelOwner owner, string relPath);
        /// <summary>
        /// Each abstract operation is attached to a proxy event in StartListen, so its signature
        /// must match that event's delegate.
        /// </summary>
        public abstract void StartImport(Domain.Import.Import import);
        public abstract void CancelImport(long lImportId);
        public abstract void GetImportStatus(long lImportId, out string status, out string details, out float progress);
        
        //Export
        public abstract void StartExport(Export export);
        public abstract void CancelExport(long lExportId);
        public abstract void GetExportStatus(long lExportId, out string status, out string details, out float progress);

        
        //Sets
        public abstract void EmptyOrDeleteSet(long platformDBPkid, AbstractSet.SetType type, string setname, string ownername, bool bDeleteSet);
        public abstract void RenameSet(AbstractSet.SetType type, string setname, string ownername, string strNewName);
        public abstract void DeleteSelection(Selection selection);

        //free metadata
        public abstract List<SemanticMetadata> GetSemanticMetadata(ModelOwner owner, string setName);
        public abstract void UpdateMetadata(SemanticMetadata metadata, ModelOwner owner, string setName);


        /// <summary>
        /// The int-returning operations here and below need proxy events whose delegates return
        /// int.
        /// </summary>
        public abstract int AddSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);
        public abstract void UpdateSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);
        public abstract void GetSemanticTupel(ModelOwner owner, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value);

        public abstract int DeleteMetadataColumns(ModelOwner owner, string setName, string[] columnNames);
        public abstract int AddMetadataColumns(ModelOwner owner, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType);
        public abstract int DeleteSemanticTupel(ModelOwner owner, string setName, string[] hookBuildingIds, double[][] hookPoints);

        //Preview
        public abstract void GetSemanticPreviewer(ModelOwner owner, string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);
        public abstract void GetSemanticPreviewerSet(string ownername, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);
        public abstract void GetSemanticAll(string ownername, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData);

        //overlay prototypes
        public abstract List<IOverlayPrototype> GetOverlayPrototypes(string ownername, string idFilter);
        public abstract void UpdateOverlayPrototypes(string ownername, List<IOverlayPrototype> list);
        public abstract DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(string ownername, List<string> ids);

        /// <summary>
        /// Bound to ev_TestConnection, so the master can check that the slave answers.
        /// </summary>
        public abstract void TestConnection();
        /// <summary>
        /// Initializes the slave with the port to listen on.
        /// </summary>
        protected WorkerService_Slave(int port)
        {
            // Only stores the port; nothing listens until a subclass calls StartListen.
            this.m_Port = port;
        }

        /// <summary>
        /// Starts listening on the pre-configured port for incoming connections.
        /// </summary>
        protected virtual void StartListen()
        {
            // Tears down any earlier channel and proxy first, because registering a second channel
            // with the same name makes RegisterChannel throw.
            this.StopListen();

            try
            {
                BinaryServerFormatterSinkProvider serverSinkProvider = new BinaryServerFormatterSinkProvider();
                // Low limits the types the binary formatter will deserialize from incoming
                // messages to a basic set.
                serverSinkProvider.TypeFilterLevel = TypeFilterLevel.Low;

                IDictionary props = new Hashtable();
                // The 'port' and 'name' keys configure the TcpChannel; the same name is reused as
                // the object URI passed to Marshal below.
                props["port"] = this.m_Port;
                props["name"] = WorkerService_Slave.ServiceName;

                // A null client sink provider leaves the client side of the channel at its
                // default.
                this.mi_Channel = new TcpChannel(props, null, serverSinkProvider);
                ChannelServices.RegisterChannel(mi_Channel);


                this.m_MasterProxy = new IWorkerService_Proxy();
                // Publishes the proxy under ServiceName so a master can reach it at that URI on
                // this port; the returned ObjRef is kept for StopListen.
                mi_Service = RemotingServices.Marshal(m_MasterProxy, WorkerService_Slave.ServiceName);

                // Every handler is an instance method, so events raised on the proxy reach this
                // object's overrides.
                m_MasterProxy.ev_StartImport += this.StartImport;
                m_MasterProxy.ev_StartDecompression += this.StartDecompression;
                m_MasterProxy.ev_CancelImport += this.CancelImport;
                m_MasterProxy.ev_TestConnection += this.TestConnection;
                
                m_MasterProxy.ev_CancelExport += this.CancelExport;
                m_MasterProxy.ev_StartExport += this.StartExport;

                m_MasterProxy.ev_DeleteSet += this.EmptyOrDeleteSet;
                m_MasterProxy.ev_RenameSet += this.RenameSet;
                m_MasterProxy.ev_DeleteSelection += this.DeleteSelection;
                m_MasterProxy.ev_GetExportStatus += this.GetExportStatus;
                m_MasterProxy.ev_GetImportStatus += this.GetImportStatus;
                m_MasterProxy.ev_GetExportStatus += this.GetExportStatus;
                
                m_MasterProxy.ev_UpdateMetadata += this.UpdateMetadata;
                m_MasterProxy.ev_GetSemanticMetadata += this.GetSemanticMetadata;

                m_MasterProxy.ev_GetSemanticPreviewer += this.GetSemanticPreviewer;
                m_MasterProxy.ev_GetSemanticPreviewerSet += this.GetSemanticPreviewerSet;
                m_MasterProxy.ev_AddSemanticTupel += this.AddSemanticTupel;
                m_MasterProxy.ev_AddMetadataColumns += this.AddMetadataColumns;
                m_MasterProxy.ev_UpdateSemanticTupel += this.UpdateSemanticTupel;
                m_MasterProxy.ev_GetSemanticTupel += this.GetSemanticTupel;
                m_MasterProxy.ev_DeleteMetadataColumns += this.DeleteMetadataColumns;
                m_MasterProxy.ev_DeleteSemanticTupel += this.DeleteSemanticTupel;
                m_MasterProxy.ev_GetSemanticAll += this.GetSemanticAll;

                m_MasterProxy.ev_GetOverlayPrototypes += this.GetOverlayPrototypes;
                m_MasterProxy.ev_UpdateOverlayPrototyes += this.UpdateOverlayPrototypes;
                m_MasterProxy.ev_DeleteOverlayPrototypes += this.DeleteOverlayPrototypes;
                
            }
            catch (Exception)
            {
                // Breaks into an attached debugger before rethrowing, so a setup failure can be
                // inspected; without a debugger the exception just propagates.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                throw;
            }
        }

        /// <summary>
        /// Stops listening on the currently configured port.
        /// </summary>
        protected virtual void StopListen()
        {
            // Each step checks its field first, so calling StopListen before StartListen, or twice
            // in a row, does nothing extra.
            if (mi_Service != null)
            {
                RemotingServices.Unmarshal(mi_Service);
            }

            if (m_MasterProxy != null)
            {
                // Disconnect stops the published proxy from accepting further remote calls.
                RemotingServices.Disconnect(m_MasterProxy);
            }

            if (mi_Channel != null)
            {
                // Unregistering frees the channel's port and name so a later StartListen can
                // register again.
                ChannelServices.UnregisterChannel(mi_Channel);
            }

            // Clearing the fields lets the next StopListen skip every step and gives StartListen a
            // clean starting state.
            this.mi_Service = null;
            this.m_MasterProxy = null;
            this.mi_Channel = null;
        }
    }
}
