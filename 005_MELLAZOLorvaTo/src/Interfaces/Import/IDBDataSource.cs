/*
 * Declares a disposable import source. It is started with input files, parameters and a 3D data
 * receiver, can be cancelled, and reports int progress and a description of the file in progress.
 * A new-file listener can be attached.
 */
namespace MELLAZO.LorvaTo.Interfaces.Import
{
    using MELLAZO.LorvaTo.Import;
    using System.Collections.Generic;

    public interface IDBDataSource : System.IDisposable
    {
        // managing DataSource aspects 

        bool StartImport(List<string> inputfiles,
                                      DBDataSourceParams param,
                                      I3DDataReceiver dataReceiver);

        void CancelImport();

        int GetProgress();

        string GetProgressedFilenameDescr();

        INewFileListener NewFileListener
        {
            get;
            set;
        }
    }
}
