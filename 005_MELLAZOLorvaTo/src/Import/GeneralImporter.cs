/*
 * Hands one prepared TIN to an I3DDataReceiver as a single model, without reading any files. A
 * caller sets TIN and then calls StartImport. StartImport opens a model, passes the TIN if there
 * is one, and then either closes the model or reports a cancel, depending on whether CancelImport
 * ran first. While the TIN is being passed, m_curDescription holds "TIN (n)", where n is the
 * triangle count; otherwise it is empty.
 */
using System;
using System.Collections.Generic;
using MELLAZO.LorvaTo.Interfaces.Import;
using MELLAZO.LorvaTo.Import.GeometryClasses;
using MELLAZO.LorvaTo.Domain.Data;

namespace MELLAZO.LorvaTo.Import
{
    public class GeneralImporter : IDBDataSource, IDisposable
    {
        public GeomTinPart TIN { get; set; }
        private bool m_bCanceled;
        private string m_curDescription;

        #region public methods
        public GeneralImporter()
        {}

        public void Dispose()
        {}


        public bool StartImport(List<string> inputfiles, DBDataSourceParams param, I3DDataReceiver dataReceiver)
        {
            // Any non-null file list is rejected, so callers pass null and supply the data through
            // TIN.
            if (inputfiles != null) throw new Exception("Can not import any inputfiles");
            m_curDescription = "";

            dataReceiver.OnStartNewModel(null);
            #region write models
            if (TIN != null)
            {
                m_curDescription = "TIN ("+TIN.Count+")";
                dataReceiver.OnAddTIN(TIN);
            }
            #endregion
            // The flag is read only after OnAddTIN returns, so a cancel cannot interrupt the
            // hand-over itself.
            if (!m_bCanceled)
            {
                dataReceiver.OnEndModel();
            }
            else
            {
                dataReceiver.OnCancelRequest();
            }
            m_curDescription = "";

            return true;
        }

        public void CancelImport()
        {
            m_bCanceled = true;
        }


        public int GetProgress()
        {
            return 5000; /* just a big number */;
        }

        public string GetProgressedFilenameDescr()
        {
            return m_curDescription;
        }
    #endregion

    #region legacy methods
        public INewFileListener NewFileListener { get; set; }
#endregion
    }
}
