/*
 * Server side of a TCP remoting link. A subclass supplies the abstract operations and calls
 * StartListen to publish them. StartListen opens a named TcpChannel on m_Port with a binary
 * formatter, marshals an IFrontendServiceProxy under the ConverterService name, and subscribes
 * each abstract member to the matching proxy event. A remote call that reaches the proxy therefore
 * ends up in the subclass implementation. StopListen tears down the published object, the proxy
 * and the channel, then clears the three fields they share.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using MELLAZO.LorvaTo.Interfaces.Remoting;
using System.Collections.Generic;
using MelnoNo.Shared.Common_Classes;
using MELLAZO.LorvaTo.Domain.Data;
using MelnoNo.Shared.Semantic;
using System.Runtime.Serialization.Formatters;

namespace MELLAZO.LorvaTo.Remoting
{
    /// <summary>
    /// This class never calls the abstract members directly; they are reached only through the
    /// proxy events wired in StartListen.
    /// </summary>
    public abstract class FrontendService_Slave : IFrontendService
    {
        private const string ServiceName = "ConverterService";
        /// <summary>
        /// Set once by the constructor; StartListen reads it for each channel it opens.
        /// </summary>
        protected readonly int m_Port;

        #region Member
        /// <summary>
        /// These three members are filled by StartListen and cleared together by StopListen.
        /// </summary>
        private ObjRef mi_Service;
        private TcpChannel mi_Channel;
        private IFrontendServiceProxy m_MasterProxy;
        #endregion

        public abstract void NewSet(long ownerId, int abstractSetType, string name, int srid);

        public abstract void StartDecompression(long ownerId, string relPath);

        public abstract void StartImport(long lImportId);

        public abstract void CancelImport(long lImportId);

        public abstract void GetImportStatus(long lImportId, out string status, out string details, out float progress);

        public abstract void StartExport(long lExportId);

        public abstract void CancelExport(long lExportId);

        public abstract void GetExportStatus(long lExportId, out string status, out string details, out float progress);

        public abstract void EmptyOrDeleteSet(int setType, long setPkId, bool bDeleteSet);

        public abstract void DeleteSelection(long lSelectionId);

        public abstract void RenameSet(int setType, long setPkId, string strNewName, int iNewSrid);

        #region Semantic Metadata Tool
        public abstract List<SemanticMetadata> GetSemanticMetadata(long lOwnerPkid, string setName);

        public abstract void UpdateMetadata(SemanticMetadata metadata, string ownerName, string setName);

        public abstract void GetSemanticPreviewer(long lOwnerPkid, string inputFile, char delimiter, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);

        public abstract void GetSemanticPreviewerSet(long lOwnerPkid, string setname, List<string> columnNames, int maxRecordCount, out List<string> columns, out int recordCount, out List<List<string>> previewData);

        public abstract void GetSemanticAll(long lOwnerPkid, string setname, List<SemanticMetadataCategory> metadataCategoryFilter, out List<Pair<string, SemanticMetadataCategory>> columns, out int recordCount, out List<List<string>> allData);

        public abstract void AddSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);

        public abstract void UpdateSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, List<Pair<string>> column_value);

        public abstract void GetSemanticTupel(long lOwnerPkid, string setName, string hookBuildingId, double[] hookPoint, out List<Pair<string>> column_value);

        public abstract int DeleteMetadataColumns(long lOwnerPkid, string setName, string[] columnNames);

        public abstract int AddMetadataColumns(long lOwnerPkid, string setName, List<string> columnNames, List<SemanticMetadataCategory> columnCategories, AttributeHookType attributeHookType);

        public abstract int DeleteSemanticTupel(long lOwnerPkid, string setName, string[] hookBuildingIds, double[][] hookPoints);
        #endregion

        #region Style management

        public abstract List<IOverlayPrototype> GetOverlayPrototypes(long lOwnerPkid, string idFilter);
        public abstract void UpdateOverlayPrototypes(long lOwnerPkid, List<IOverlayPrototype> list);
        public abstract DeleteOverlayPrototypesReturnValue DeleteOverlayPrototypes(long lOwnerPkid, List<string> ids);
        #endregion

        /// <summary>
        /// Wired to ev_TestConnection, so a remote caller can check the link by invoking it.
        /// </summary>
        public abstract int TestConnection();

        public abstract int Add(int iVar1, int iVar2);

        #region Konstruktion
        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="port">TCP-Port des Kanals</param>
        protected FrontendService_Slave(int port)
        {
            this.m_Port = port;
        }
        #endregion
        #region Methoden

        /// <summary>
        /// Kanal initialisieren, Klasse registrieren und Service starten
        /// </summary>
        protected virtual void StartListen()
        {
            // Releasing any earlier channel and proxy first means a repeated call replaces the
            // previous registration instead of colliding with it on the port and the channel name.
            this.StopListen();

            try
            {
                BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
                // Low restricts which types the binary formatter will deserialize from incoming
                // calls; types outside that set are rejected.
                serverProvider.TypeFilterLevel = TypeFilterLevel.Low;

                // Kanal initialisieren
                IDictionary props = new Hashtable();
                props["port"] = this.m_Port;
                // The channel name is fixed, so only one such channel can be registered in the
                // process at a time.
                props["name"] = FrontendService_Slave.ServiceName;

                // With no client provider given, the channel uses default client sinks, and
                // serverProvider handles incoming messages.
                this.mi_Channel = new TcpChannel(props, null, serverProvider);
                ChannelServices.RegisterChannel(this.mi_Channel);

                // Klasse bei Remote-Vermittlung eintragen
                m_MasterProxy = new IFrontendServiceProxy();
                // Publishes the proxy under the same name as the channel. mi_Service keeps the
                // ObjRef so StopListen can undo the publication.
                this.mi_Service = RemotingServices.Marshal(m_MasterProxy, ServiceName);
                // Each proxy event is bound to the abstract member for the same operation. A new
                // operation needs both an abstract member above and a subscription here before the
                // remote side can reach it.
                m_MasterProxy.ev_Add += new IFrontendServiceProxy.del_Add(Add);
                m_MasterProxy.ev_StartImport += new IFrontendServiceProxy.del_StartImport(StartImport);
                m_MasterProxy.ev_StartDecompression += new IFrontendServiceProxy.del_StartDecompression(StartDecompression);
                m_MasterProxy.ev_CancelImport += new IFrontendServiceProxy.del_CancelImport(CancelImport);
                m_MasterProxy.ev_TestConnection += new IFrontendServiceProxy.del_TestConnection(TestConnection);
                m_MasterProxy.ev_CancelExport += new IFrontendServiceProxy.del_CancelExport(CancelExport);
                m_MasterProxy.ev_StartExport += new IFrontendServiceProxy.del_StartExport(StartExport);

                m_MasterProxy.ev_DeleteSelection += new IFrontendServiceProxy.del_DeleteSelection(DeleteSelection);

                // The event name and the handler name differ here: ev_DeleteSet is served by
                // EmptyOrDeleteSet.
                m_MasterProxy.ev_DeleteSet += new IFrontendServiceProxy.del_DeleteSet(EmptyOrDeleteSet);
                m_MasterProxy.ev_RenameSet += new IFrontendServiceProxy.del_RenameSet(RenameSet);

                m_MasterProxy.ev_GetImportStatus += new IFrontendServiceProxy.del_GetImportStatus(GetImportStatus);
                m_MasterProxy.ev_GetExportStatus += new IFrontendServiceProxy.del_GetExportStatus(GetExportStatus);
                m_MasterProxy.ev_NewSet += new IFrontendServiceProxy.del_NewSet(NewSet);

                // Semantic Metadata
                m_MasterProxy.ev_GetSemanticMetadata += new IFrontendServiceProxy.del_GetSemanticMetadata(GetSemanticMetadata);
                m_MasterProxy.ev_UpdateMetadata += new IFrontendServiceProxy.del_UpdateMetadata(UpdateMetadata);
                m_MasterProxy.ev_GetSemanticPreviewer += new IFrontendServiceProxy.del_GetSemanticPreviewer(GetSemanticPreviewer);
                m_MasterProxy.ev_GetSemanticPreviewerSet += new IFrontendServiceProxy.del_GetSemanticPreviewerSet(GetSemanticPreviewerSet);
                m_MasterProxy.ev_GetSemanticAll += new IFrontendServiceProxy.del_GetSemanticAll(GetSemanticAll);
                m_MasterProxy.ev_AddSemanticTupel += new IFrontendServiceProxy.del_AddSemanticTupel(AddSemanticTupel);
                m_MasterProxy.ev_UpdateSemanticTupel += new IFrontendServiceProxy.del_UpdateSemanticTupel(UpdateSemanticTupel);
                m_MasterProxy.ev_GetSemanticTupel += new IFrontendServiceProxy.del_GetSemanticTupel(GetSemanticTupel);
                m_MasterProxy.ev_DeleteMetadataColumns += new IFrontendServiceProxy.del_DeleteMetadataColumns(DeleteMetadataColumns);
                m_MasterProxy.ev_DeleteSemanticTupel += new IFrontendServiceProxy.del_DeleteSemanticTupel(DeleteSemanticTupel);
                m_MasterProxy.ev_GetOverlayPrototypes += new IFrontendServiceProxy.del_GetOverlayPrototypes(GetOverlayPrototypes);
                m_MasterProxy.ev_AddMetadataColumns += new IFrontendServiceProxy.del_AddMetadataColumns(AddMetadataColumns);
                m_MasterProxy.ev_UpdateOverlayProrotypes += new IFrontendServiceProxy.del_UpdateOverlayPrototypes(UpdateOverlayPrototypes);
                m_MasterProxy.ev_DeleteOverlayPrototypes += new IFrontendServiceProxy.del_DeleteOverlayPrototypes(DeleteOverlayPrototypes);
            }
            catch (Exception)
            {
                // Any setup failure stops in an attached debugger and then reaches the caller
                // unchanged. Fields set before the failure stay set until the next StopListen.
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }
        }

        /// <summary> 
        /// Kanal beenden, entfernen
        /// </summary>
        protected virtual void StopListen()
        {
            // Each step runs only for what was actually created, so StopListen does nothing before
            // StartListen or on a second call.
            if (this.mi_Service != null)
            {
                RemotingServices.Unmarshal(this.mi_Service);
            }
            if (m_MasterProxy != null)
            {
                // Disconnecting the proxy stops it from serving remote calls before its channel is
                // removed.
                RemotingServices.Disconnect(m_MasterProxy);
            }
            if (this.mi_Channel != null)
            {
                ChannelServices.UnregisterChannel(this.mi_Channel);
            }
            // Clearing all three fields lets the next StartListen build everything anew.
            this.mi_Service = null;
            this.m_MasterProxy = null;
            this.mi_Channel = null;
        }
        #endregion
    }
}
