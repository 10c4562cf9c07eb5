/*
 * Client-side forwarder for the backend calls. The constructor checks a caller-supplied key
 * against the instance key and builds a tcp remoting URL from host and port. Every public method
 * first calls DoCheckInit to obtain the remote proxy, then passes its arguments straight through
 * to it. No method adds logic of its own, so results and exceptions come from the remote object.
 * The proxy is cached in m_SlaveProxy after the first call and reused for all later ones.
 */
using System;
using MELLAZO.LorvaTo.Interfaces.Cluster;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using static MELLAZO.LorvaTo.Messaging.MessageSystem;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Domain.Export;
using System.Threading;

namespace MELLAZO.LorvaTo.Remoting
{
    /// <summary>
    /// Forwards the backend service calls to the remote service over TCP remoting.
    /// </summary>
    public class BackendService_Master : IBackendService
    {
        /// <summary>
        /// Object name appended to the URL path; the remote side must publish its object under this
        /// exact name or forwarded calls fail.
        /// </summary>
        const string ServiceName = "FrontendService_Master";
        readonly string m_URL; 
        IBackendServiceProxy m_SlaveProxy;

        string getInstanceAuthKey() { return "<INSTANCE_AUTH_KEY>"; }

        public BackendService_Master(string host, int port, string instanceAuthKey) 
        {
            // string.Compare is culture-sensitive here, and any nonzero result counts as a
            // mismatch, including a null key against a non-null one. A mismatch blocks the calling
            // thread for ten seconds and then throws, so no URL is built.
            if (string.Compare(instanceAuthKey, getInstanceAuthKey()) != 0)
            {
                // some dude facing off - boo.
                Thread.Sleep(10000);
                throw new Exception("nope");
            }

            m_URL = string.Format("{0}://{1}:{2}/{3}", "tcp", host, port, ServiceName);
        }


        /// <summary>
        /// Activator.GetObject only builds a transparent proxy from m_URL and does not contact the
        /// server. A wrong host or port therefore surfaces on the first forwarded call, not here.
        /// </summary>
        void DoCheckInit()
        {
            if (m_SlaveProxy == null)
            {
                m_SlaveProxy = (IBackendServiceProxy)Activator.GetObject(typeof(IBackendServiceProxy), m_URL);
            }
        }

        public void Register(string MyworkerName)
        {
            DoCheckInit();
            m_SlaveProxy.Register(MyworkerName);
        }

        public void Unregister(string MyworkerName)
        {
            DoCheckInit();
            m_SlaveProxy.Unregister(MyworkerName);
        }

        public void UpdateImport(LorvaTo.Domain.Import.Import import, string errorMessage)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateImport(import, errorMessage);
        }

        public void UpdateExport(LorvaTo.Domain.Export.Export export, string errorMessage)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateExport(export, errorMessage);
        }

        public void UpdateSet(string ownername, AbstractSet set)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateSet(ownername, set);
        }

        public void UpdateDecompressStatus(long ownerId, string relPath, DecompressStatus status)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateDecompressStatus(ownerId, relPath, status);
        }

        //NOTE: bDeleteSet: set this function as deleteSet OR EmptyOrDeleteSet !!!
        public void UpdateEmptyOrDelete(long platformDBPkid, bool bDeleteSet)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateEmptyOrDelete(platformDBPkid, bDeleteSet);
        }

        public void UpdateDeleteSelection(long selectionPkid, int iDeletedBuildings, int iDeletedBuildingIDs)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateDeleteSelection(selectionPkid, iDeletedBuildings, iDeletedBuildingIDs);
        }

        public void UpdateOwnerVolumeInfo(string modelOwnerName, ModelOwnerVolumeInfo info)
        {
            DoCheckInit();
            m_SlaveProxy.UpdateOwnerVolumeInfo(modelOwnerName, info);
        }

        public void PostClueMessage(ModelOwner owner, string tagLine, string clue, MessageType type)
        {
           DoCheckInit();
           m_SlaveProxy.PostClueMessage(owner, tagLine, clue, type);
        }

        /// <summary>
        /// Like the other forwarders, any remoting failure reaches the caller as an exception from
        /// the proxy call.
        /// </summary>
        public void TestConnection()
        {
            DoCheckInit();
            m_SlaveProxy.TestConnection();
        }
    }
}
