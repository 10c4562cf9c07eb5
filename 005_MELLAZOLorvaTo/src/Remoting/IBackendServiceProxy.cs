/*
 * Remoting endpoint that implements IBackendService by forwarding each call straight to an event
 * with the same parameters. The hosting side subscribes to these events to receive registrations,
 * import and export updates, set changes, status reports and messages. Each method invokes its
 * event without a null check, so a handler must be attached before a client calls the matching
 * method.
 */
using System;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Export;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Interfaces.Cluster;
using MELLAZO.LorvaTo.Domain.Administration;
using static MELLAZO.LorvaTo.Messaging.MessageSystem;

namespace MELLAZO.LorvaTo.Remoting
{
    public class IBackendServiceProxy : MarshalByRefObject, IBackendService
    {
        //just using this class to set lifetime infinite
        public override object InitializeLifetimeService()
        {
            // A null lease means .NET Remoting never expires this object for idleness.
            return null;
        }

        #region IBackendService Members

        /// <summary>
        /// Registration and unregistration carry only the caller's worker name; what follows is up
        /// to the handler.
        /// </summary>
        public delegate void del_Register(string MyworkerName);

        public event del_Register ev_Register;
        public void Register(string MyworkerName)
        {
            ev_Register(MyworkerName);
        }

        public delegate void del_Unregister(string MyworkerName);

        public event del_Unregister ev_Unregister;
        public void Unregister(string MyworkerName)
        {
            ev_Unregister(MyworkerName);
        }

        public delegate void del_UpdateImport(Domain.Import.Import export, string errorMessage);

        public event del_UpdateImport ev_UpdateImport;
        /// <summary>
        /// Import and export updates pass the object and its error message to the handler
        /// unchanged.
        /// </summary>
        public void UpdateImport(Domain.Import.Import import, string errorMessage)
        {
            ev_UpdateImport(import, errorMessage);
        }

        public delegate void del_UpdateExport(Export export, string errorMessage);

        public event del_UpdateExport ev_UpdateExport;
        public void UpdateExport(Export export, string errorMessage)
        {
            ev_UpdateExport(export, errorMessage);
        }

        public delegate void del_UpdateSet(string ownername, AbstractSet set);

        public event del_UpdateSet ev_UpdateSet;
        public void UpdateSet(string ownername, AbstractSet set)
        {
            ev_UpdateSet(ownername, set);
        }

        /// <summary>
        /// Arguments reach the handler as given, with no validation here.
        /// </summary>
        public delegate void del_UpdateDecompressStatus(long ownerId, string relPath, DecompressStatus status);

        public event del_UpdateDecompressStatus ev_UpdateDecompressStatus;
        public void UpdateDecompressStatus(long ownerId, string relPath, DecompressStatus status)
        {
            ev_UpdateDecompressStatus(ownerId, relPath, status);
        } 

        /// <summary>
        /// The flag passes through untouched; the subscribed handler decides what it does.
        /// </summary>
        public delegate void del_UpdateEmptyOrDelete(long platformDBPkid, bool bDeleteSet);

        public event del_UpdateEmptyOrDelete ev_UpdateEmptyOrDelete;
        public void UpdateEmptyOrDelete(long platformDBPkid, bool bDeleteSet)
        {
            ev_UpdateEmptyOrDelete(platformDBPkid, bDeleteSet);
        }

        public delegate void del_UpdateDeleteSelection(long selectionPkid, int iDeletedBuildings, int iDeletedBuildingIDs);

        public event del_UpdateDeleteSelection ev_UpdateDeleteSelection;
        public void UpdateDeleteSelection(long selectionPkid, int iDeletedBuildings, int iDeletedBuildingIDs)
        {
            ev_UpdateDeleteSelection(selectionPkid, iDeletedBuildings, iDeletedBuildingIDs);
        }

        public delegate void del_UpdateOwnerVolumeInfo(string modelOwnerName, ModelOwnerVolumeInfo info);
        public event del_UpdateOwnerVolumeInfo ev_UpdateOwnerVolumeInfo;
        public void UpdateOwnerVolumeInfo(string modelOwnerName, ModelOwnerVolumeInfo info)
        {
            ev_UpdateOwnerVolumeInfo(modelOwnerName, info);
        }

        public delegate void del_PostClueMessage(ModelOwner owner, string tagLine, string clue, MessageType type);

        /// <summary>
        /// Subscribers must attach to this event, ev_PostClueMessaget, for PostClueMessage to reach
        /// them.
        /// </summary>
        public event del_PostClueMessage ev_PostClueMessaget;
        public void PostClueMessage(ModelOwner owner, string tagLine, string clue, MessageType type)
        {
            ev_PostClueMessaget(owner, tagLine, clue, type);
        }

        public delegate void del_TestConnection();

        public event del_TestConnection ev_TestConnection;
        /// <summary>
        /// Carries no data; it returns normally only if the subscribed handler runs without
        /// throwing.
        /// </summary>
        public void TestConnection()
        {
            ev_TestConnection();
        }

        #endregion
    }
}
