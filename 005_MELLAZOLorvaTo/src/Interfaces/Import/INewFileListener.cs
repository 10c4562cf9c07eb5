/*
 * Declares callbacks that receive the total file count and each new file name.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    public interface INewFileListener
    {
        void SetTotalFileCount(int fileCount);

        void OnNewFile(string fileName);
    }
}
