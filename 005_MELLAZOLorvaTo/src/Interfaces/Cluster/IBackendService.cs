/*
 * Declares decompression outcome codes and the service that workers report back to. Workers
 * register and unregister by name. They push status updates for imports, exports, sets,
 * decompression, set emptying or deletion, selection deletion and owner volume info. They can also
 * post clue messages to an owner and test the connection.
 */
namespace MELLAZO.LorvaTo.Interfaces.Cluster
{
    using MELLAZO.LorvaTo.Domain.Administration;
    using MELLAZO.LorvaTo.Domain.Data;
    using MELLAZO.LorvaTo.Domain.Export;
    using MELLAZO.LorvaTo.Domain.Import;
    using static MELLAZO.LorvaTo.Messaging.MessageSystem;

    /// <summary>
    /// Members start at 1, so the default value 0 of this enum matches none of them.
    /// </summary>
    public enum DecompressStatus
    {
        DecompressionSucessful = 1,
        ZipError = 2,
        FormatError = 3,
        DecompressionFailed = 4
    };

    public interface IBackendService
    {
        // managing workers

        void Register(string MyworkerName);

        void Unregister(string MyworkerName);

        // updating of objects status

        void UpdateImport(Domain.Import.Import import, string errorMessage);

        void UpdateExport(Export export, string errorMessage);

        void UpdateSet(string ownername, AbstractSet set);

        /// <summary>
        /// Decompression status is reported per owner id and relative path, using the codes
        /// declared above.
        /// </summary>
        void UpdateDecompressStatus(long ownerId, string relPath, DecompressStatus status);
        
        void UpdateEmptyOrDelete(long platformDBPkid, bool bDeleteSet);

        void UpdateDeleteSelection(long selectionPkid, int iDeletedBuildings, int iDeletedBuildingIDs);

        void UpdateOwnerVolumeInfo(string modelOwnerName, ModelOwnerVolumeInfo info);

        void PostClueMessage(ModelOwner owner, string tagLine, string clue, MessageType type);

        void TestConnection();
    }
}
