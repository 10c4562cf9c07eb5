using MelnoNo.UpdateClient.XML;

namespace MelnoNo.UpdateClient
{

    /// <summary>
    /// Interface to receive infomration about the update check
    /// </summary>
    public interface IUpdateListener
    {
        /// <summary>
        /// Called when the update check failed
        /// </summary>
        void OnUpdateRequestFailed();

        /// <summary>
        /// Called when the update check was successful
        /// </summary>
        void OnUpdateRequestSucceeded(CompactUpdateResponse response);
    }
}
