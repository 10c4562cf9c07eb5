/*
 * Abstract base for a worker-side remoting endpoint: subclasses implement the abstract callbacks,
 * and StartListen publishes a proxy object over a TCP channel whose events are wired to those
 * callbacks. The port is fixed at construction. The channel, the marshalled reference and the
 * proxy are kept as fields so that StopListen can undo each registration. StartListen always calls
 * StopListen first, so calling it twice replaces the earlier channel rather than registering a
 * second one.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using System.Diagnostics;


using MELLAZO.LorvaTo.Interfaces.Cluster;

using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Domain.Export;

using MELLAZO.LorvaTo.Domain.Data;
using static MELLAZO.LorvaTo.Messaging.MessageSystem;

using MELLAZO.LorvaTo.Domain.Administration;



namespace MELLAZO.LorvaTo.Remoting
{
	#region BackendService_Slave
	/// <summary>
	/// Base class for our BackendService that babbles to the master
	/// </summary>
	public abstract class BackendService_Slave : IBackendService
	{
		/// <summary>
		/// Name of the served object used by remoting
		/// </summary>
		private const string ServiceName = "FrontendService_Master";
		/// <summary>
		/// Port we are listening on
		/// </summary>
		protected readonly int m_Port;

		/// <summary>
		/// Reference returned by marshalling the proxy; it is null while not listening.
		/// </summary>
		private ObjRef mi_Service;
		private TcpChannel mi_Channel;

		private IBackendServiceProxy m_BackendServiceProxy;


		// ---------------------------------------------------------------------------------
		// ALL these functions are serialised to the master - directly called (implemented) by the different worker types (i.e. import, export, cluster inits
		
		public abstract void Register(string MyworkerName);
		public abstract void Unregister(string MyworkerName);
		public abstract void UpdateImport(MELLAZO.LorvaTo.Domain.Import.Import import, string errorMessage);
		public abstract void UpdateExport(MELLAZO.LorvaTo.Domain.Export.Export export, string errorMessage);
		public abstract void UpdateSet(string ownername, AbstractSet set);//to send a message the the importat the update is finished
		public abstract void UpdateDecompressStatus(long ownerId, string relPath, DecompressStatus status);
		public abstract void UpdateEmptyOrDelete(long platformDBPkid, bool bDeleteSet);
		public abstract void UpdateDeleteSelection(long selectionPkid, int iDeletedBuildings, int iDeletedBuildingIDs);
		public abstract void UpdateOwnerVolumeInfo(string modelOwnerName, ModelOwnerVolumeInfo info);
		public abstract void PostClueMessage(MELLAZO.LorvaTo.Domain.Administration.ModelOwner owner, string tagLine, string clue, MessageType type);
		#region connection
		/// <summary>
		/// Test whether connection with server is still open by sending a test package
		/// </summary>
		public abstract void TestConnection();
		#endregion


		// ---------------------------------------------------------------------------------
		protected BackendService_Slave(int port)
		{
			m_Port = port;
		}

		protected virtual void StartListen()
		{
			StopListen();

			try
			{
				BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
				// The Low filter level limits the set of types the binary formatter will
				// deserialize from incoming calls.
				serverProv.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;

				IDictionary settings = new Hashtable();
				// The channel listens on the constructor's port and is registered under the same
				// name as the served object.
				settings["port"] = m_Port;
				settings["name"] = ServiceName;

				mi_Channel = new TcpChannel(settings, null, serverProv);
				// Registering a channel whose name is already registered throws, which is why
				// StopListen runs before this.
				ChannelServices.RegisterChannel(mi_Channel);

				// create and export the object
				m_BackendServiceProxy = new IBackendServiceProxy();
				// The proxy becomes reachable by clients under the service name, and the returned
				// reference is kept so that StopListen can release it.
				mi_Service = RemotingServices.Marshal(m_BackendServiceProxy, ServiceName);

				// connect sub functions and methods
				m_BackendServiceProxy.ev_UpdateImport += new IBackendServiceProxy.del_UpdateImport(UpdateImport);
				// These subscriptions connect each of the eleven proxy events to the matching
				// abstract method, so a subclass only has to implement those methods.
				m_BackendServiceProxy.ev_UpdateExport += new IBackendServiceProxy.del_UpdateExport(UpdateExport);
				m_BackendServiceProxy.ev_UpdateDecompressStatus += new IBackendServiceProxy.del_UpdateDecompressStatus(UpdateDecompressStatus);
				m_BackendServiceProxy.ev_TestConnection += new IBackendServiceProxy.del_TestConnection(TestConnection);
				m_BackendServiceProxy.ev_PostClueMessaget += new IBackendServiceProxy.del_PostClueMessage(PostClueMessage);
				m_BackendServiceProxy.ev_Register += new IBackendServiceProxy.del_Register(Register);
				m_BackendServiceProxy.ev_Unregister += new IBackendServiceProxy.del_Unregister(Unregister);
				m_BackendServiceProxy.ev_UpdateEmptyOrDelete += new IBackendServiceProxy.del_UpdateEmptyOrDelete(UpdateEmptyOrDelete);
				m_BackendServiceProxy.ev_UpdateSet += new IBackendServiceProxy.del_UpdateSet(UpdateSet);
				m_BackendServiceProxy.ev_UpdateDeleteSelection += new IBackendServiceProxy.del_UpdateDeleteSelection(UpdateDeleteSelection);
				m_BackendServiceProxy.ev_UpdateOwnerVolumeInfo += new IBackendServiceProxy.del_UpdateOwnerVolumeInfo(UpdateOwnerVolumeInfo);
			}
			catch (Exception)
			{
				// The break only happens with a debugger attached, and the exception is rethrown
				// either way. Any channel or proxy already created stays in the fields for the
				// next StopListen.
				if (Debugger.IsAttached)
					Debugger.Break();
				throw;
			}
		}
		protected virtual void StopListen()
		{
			// Each resource is released only if present, so StopListen does nothing before the
			// first StartListen or when called twice.
			if (mi_Service != null)
				RemotingServices.Unmarshal(mi_Service);

			if (m_BackendServiceProxy != null)
				RemotingServices.Disconnect(m_BackendServiceProxy);

			if (mi_Channel != null)
				ChannelServices.UnregisterChannel(mi_Channel);

			// Clearing the fields lets a later StopListen skip what has already been released.
			mi_Service = null;
			m_BackendServiceProxy = null;
			mi_Channel = null;
		}
	}
	// class BackendService_Slave
	#endregion
}
// namespace MELLAZO.LorvaTo.Remoting
