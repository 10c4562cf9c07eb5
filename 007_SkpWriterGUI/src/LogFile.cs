/*
 * Records the outcome of each surface in a model-writing run to a text log beside the target file,
 * and keeps totals. Create opens the log. Callers then bracket each building with
 * OnBeginnBuilding/OnEndBuilding and each surface with OnBeginnSurface/OnEndSurface. Between those
 * calls they report either direct creation or each triangle that succeeded or failed. OnEndSurface
 * puts the surface into one of four counters and may write a line for it; WriteStatistic appends
 * the totals, and Close releases the file, which the finalizer also attempts.
 */
using System;
using System.IO;

namespace SkpWriterGUI
{
    public class LogFile
    {
        /// <summary>
        /// Null until Create succeeds and again after Close; every write is skipped while it is
        /// null.
        /// </summary>
        private System.IO.StreamWriter _stream;
        private String _skpFileName;
        private String _logFilename;

        /// <summary>
        /// Current building and surface ids, used only inside surface messages; a null or empty id
        /// becomes "", and OnEnd* resets them to null.
        /// </summary>
        String _curBuilding;
        String _curSurface;

        /// <summary>
        /// Except for the building count, these counters stop at UInt32.MaxValue rather than
        /// wrapping.
        /// </summary>
        uint _countBuildingsTotal;
        uint _countSurfacesTotal;
        uint _countSuccessful;
        uint _countTriaSuccessful;
        uint _countPartialSuccessful;
        uint _countFailure;

        /// <summary>
        /// Per-surface state, reset by OnBeginnSurface and evaluated by OnEndSurface.
        /// </summary>
        bool _surfaceSuccessfullyCreated;
        uint _tmpSucceededTriaSurfaces;
        uint _tmpFailedTriaSurfaces;

        /// <summary>
        /// Set by WriteLine and cleared by WriteStripline, so repeated divider calls without text
        /// in between produce a single divider.
        /// </summary>
        bool _newTextWritten;

        //########################

        public LogFile()
        {
            _stream = null;
            _logFilename = null;
            
            _countBuildingsTotal = 0;
            _countSurfacesTotal = 0;
            _countSuccessful = 0;
            _countPartialSuccessful = 0;
            _countFailure = 0;
            
            _newTextWritten = false;

        }

        //---------------------------------
        ~LogFile()
        { 
            try
            {
                Close();
            }
            catch (Exception)
            {
                // The underlying file stream may already have been finalized.
            }
        }


        //--------------------------
        public uint CountFailure { get { return (_countFailure); } }

        //--------------------------
        public uint CountPartialSuccessful { get { return (_countPartialSuccessful); } }

        //--------------------------
        public uint CountSuccessful { get { return (_countSuccessful); } }

        //--------------------------
        public uint CountTriaSuccessful { get { return (_countTriaSuccessful); } }

        //--------------------------
        public uint CountSurfacesTotal { get { return (_countSurfacesTotal); } }

        //--------------------------
        public uint CountBuildingsTotal { get { return (_countBuildingsTotal); } }
        
        //--------------------------
        public bool LogCreated()
        {
            // True only when Create computed a name and that file now exists on disk.
            return (!String.IsNullOrEmpty(_logFilename) && File.Exists(_logFilename));
        }

        //--------------------------
        public String LogFilename { get { return (_logFilename); } }

        //####################

        public void OnBeginnBuilding(String id)
        {
            _curBuilding = ((!String.IsNullOrEmpty(id))? id: "");

            _countBuildingsTotal++;
        }

        //-------------------

        public void OnEndBuilding()
        {
            _curBuilding = null;
        }

        //####################

        public void OnBeginnSurface(String id)
        {
            // Separates any lines written since the last divider from this surface's output.
            WriteStripline();

            _curSurface = ((!String.IsNullOrEmpty(id)) ? id : "");

            _surfaceSuccessfullyCreated = false;
            _tmpSucceededTriaSurfaces = 0;
            _tmpFailedTriaSurfaces = 0;
        }

        //-------------------

        public void OnEndSurface()
        {
            // Checks run in order: the creation flag wins; otherwise zero succeeded triangles
            // means failure; zero failed triangles means full triangulation; anything else is
            // partial, e.g. 3 succeeded and 1 failed logs "3 from 4".
            if (_countSurfacesTotal < UInt32.MaxValue)
                _countSurfacesTotal++;

            if (_surfaceSuccessfullyCreated)
            {
                if (_countSuccessful < UInt32.MaxValue)
                    _countSuccessful++;
            }
            else if (_tmpSucceededTriaSurfaces == 0)
            {
                if (_countFailure < UInt32.MaxValue)
                    _countFailure++;

                // Surfaces without an id are still counted but produce no log line.
                if (!String.IsNullOrEmpty(_curSurface))
                {
                    WriteLine(Properties.Resources.strBuilding + ": " + _curBuilding + ", " + Properties.Resources.strSurface + ": "
                        + _curSurface + " " + Properties.Resources.strHasNotBeenCreated);
                }
            }
            else if (_tmpFailedTriaSurfaces == 0)
            {
                if (_countTriaSuccessful < UInt32.MaxValue)
                    _countTriaSuccessful++;

                if (!String.IsNullOrEmpty(_curSurface))
                {
                    WriteLine(Properties.Resources.strBuilding + ": " + _curBuilding + ", " + Properties.Resources.strSurface + ": "
                        + _curSurface + " " + Properties.Resources.strSuccessfullyTriangulatedInto + " " 
                        + _tmpSucceededTriaSurfaces + " " + Properties.Resources.strTriangles);
                }
            }
            else
            {
                if (_countPartialSuccessful < UInt32.MaxValue)
                    _countPartialSuccessful++;

                if (!String.IsNullOrEmpty(_curSurface))
                {
                    WriteLine(Properties.Resources.strBuilding + ": " + _curBuilding + ", " + Properties.Resources.strSurface + ": "
                        + _curSurface + " " + Properties.Resources.strPartiallyTriangulatedInto + " " + _tmpSucceededTriaSurfaces + " "
                        + Properties.Resources.strFrom + " " + (_tmpSucceededTriaSurfaces + _tmpFailedTriaSurfaces) + " " + Properties.Resources.strTriangles);
                }
            }

            _curSurface = null;

            // Writes a divider only if this surface produced a message.
            WriteStripline();
        }

        //-------------------

        public void OnSurfaceSuccessfullyCreated()
        {
            _surfaceSuccessfullyCreated = true;
        }

        //-------------------

        public void CreateTriaSurfaceSucceeded()
        {
            // Triangle counts cover only the current surface and restart at zero on the next
            // OnBeginnSurface.
            _tmpSucceededTriaSurfaces++;
        }

        //-------------------

        public void CreateTriaSurfaceFailed()
        {
            _tmpFailedTriaSurfaces++;
        }

        //####################
        // Datei erstellen:

        public void Create(String skpFileName)
        {
            _skpFileName = skpFileName;

            // Exceptions from path handling or opening the file reach the caller unchanged.
            try
            {
                String dir = Path.GetDirectoryName(_skpFileName);
                // A path with no directory part ends Create without a log, so _stream stays null
                // and all writes are ignored.
                if (String.IsNullOrEmpty(dir))
                    return;

                String filename = Path.GetFileNameWithoutExtension(_skpFileName);

                // The name is the base file name plus the current date and time, with '/' and ':'
                // replaced by '-'. For "house.skp" this gives "house_log_<date>_<time>.txt"; the
                // date and time format follows the current culture.
                filename += "_log_" + DateTime.Now.ToShortDateString().Replace('/', '-') + "_" + DateTime.Now.ToShortTimeString().Replace(':', '-');
                _logFilename = Path.Combine(dir, filename + ".txt");

                if (String.IsNullOrEmpty(_logFilename))
                    return;

                // If that name is taken, suffixes _0, _1, … are tried until a free name is found.
                if (File.Exists(_logFilename))
                {
                    int i = 0;
                    do
                    {
                        _logFilename = Path.Combine(dir, filename + "_" + (i++) + ".txt");
                    } while (File.Exists(_logFilename));
                }

                _stream = new System.IO.StreamWriter(_logFilename);
            }
            catch (Exception)
            {
                throw;
            }
        }

        //-------------------

        public void WriteStripline()
        {
            if ((_stream != null) && _newTextWritten)
            {
                _stream.WriteLine("----------------------------------------");
                _newTextWritten = false;
            }
        }

        //-------------------

        public void WriteLine(String text)
        {
            // Null or empty text is ignored and does not count as new text for the next divider.
            if ((_stream != null) && !String.IsNullOrEmpty(text))
            {
                _newTextWritten = true;
                _stream.WriteLine(text);
            }
        }

        //-------------------

        public void WriteStatistic()
        {
            // Separates the totals from the last surface message, if one was written.
            WriteStripline();

            WriteLine(Properties.Resources.strTotalBuildings + ": " + _countBuildingsTotal);
            WriteLine(Properties.Resources.strTotalSurfaces + ": " + _countSurfacesTotal);
            WriteLine(Properties.Resources.strSuccessfullyCreated + ": " + _countSuccessful);
            WriteLine(Properties.Resources.strSuccessfullyTriangulated + ": " + _countTriaSuccessful);
            WriteLine(Properties.Resources.strPartiallyTriangulated + ": " + _countPartialSuccessful);
            WriteLine(Properties.Resources.strFailedToCreate + ": " + _countFailure);
        }

        //-------------------

        public void Close()
        {
            if (_stream != null)
            {
                _stream.Close();
                // Clearing the reference makes later Close calls and writes no-ops.
                _stream = null;
            }
        }

        
    }

}
