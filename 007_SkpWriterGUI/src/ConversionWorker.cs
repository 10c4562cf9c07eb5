/*
 * Runs a GML-to-SketchUp conversion on a background thread, either for one input and output pair
 * or for a list of inputs written into an output directory. Start and StartBatch copy the options
 * into shared fields under a lock and then launch a thread. The batch thread starts one conversion
 * thread per input and joins it before moving on, overwriting _strInputFile and _strOutputFile for
 * each file. Each conversion builds an SKPWriter, feeds it through a GMLReaderSKP, can write a
 * log, and ends by raising ConversionSucceeded or ConversionFailed. Stop aborts the batch thread
 * and then the conversion thread from a third thread, so the caller is not blocked.
 */
using MelnoNo.Shared.Common_Classes;
using SkpWriterGUI.Converter;
using SkpWriterGUI.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Text;
using System.Threading;
using MELLAZO.GMLParser;
using MELLAZO.GMLReading;
using MELLAZO.LorvaTo;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Interfaces.Import;
using NHibernate;

namespace SkpWriterGUI
{
    // Threading concept: Wait for process ends or signal aborted.
    internal class ConversionWorker
    {
        #region Events
        /// <summary>
        /// These events are raised from the conversion thread, and the forwarded ones are raised
        /// from inside the writer's callbacks, so handlers run on a background thread and not on
        /// the thread that called Start.
        /// </summary>
        internal EventHandler<EventArgs<string>> StatusUpdate;
        internal EventHandler<EventArgs<string>> StatusDetailsUpdate;
        internal EventHandler<EventArgs<int>> OverallProgressUpdate;
        internal EventHandler<EventArgs<int>> ProcessProgressUpdate;
        internal EventHandler ConversionStarted;
        internal EventHandler<EventArgs<Exception>> ConversionFailed;
        internal EventHandler<EventArgs<string>> ConversionSucceeded;
        #endregion

        #region Private 
        /// <summary>
        /// The thread fields also serve as running flags: each thread method sets its own field
        /// back to null in its finally block, and IsRunning reads them.
        /// </summary>
        private Thread _threadConversion;
        private Thread _threadBatch;
        private Thread _threadAbort;

        /// <summary>
        /// A new instance is made for each conversion; it is passed to SKPWriter, and its counters
        /// are read for the success summary even when logging is off.
        /// </summary>
        private LogFile _logFile;

        private string _strInputFile;
        /// <summary>
        /// In batch mode the batch thread recomputes this for each input before that file's
        /// conversion thread starts.
        /// </summary>
        private string _strOutputFile;
        private string[] _strInputFiles;
        private string _strOutputDirectory;

        private readonly string _version;
        private readonly int _build;

        private bool _bProcessTextures;
        private bool _bProcessDiffuseColor;
        private bool _bProcessRelief;
        private bool _bCreateLog;
        private bool _bConvertToInch;
        private bool _bBatchMode;
        /// <summary>
        /// Set when a conversion fails or is aborted; the batch loop tests it before each remaining
        /// file, so after one failure the later files are skipped.
        /// </summary>
        private bool _bCancelBatch;
        #endregion

        #region Internal Properties
        internal bool IsRunning
        {
            // During a batch this stays true between files, because _threadBatch is cleared only
            // when the loop is left.
            get { return _threadConversion != null || _threadBatch != null; }
        }

        internal bool IsBatchMode
        {
            get { return _bBatchMode; }
        }

        /// <summary>
        /// Set only when a log is actually created, so it stays null after a run with logging off;
        /// in a batch it ends up holding the last file's log.
        /// </summary>
        internal string LogFilename { get; private set; }
        #endregion

        public ConversionWorker(string version, int build)
        {
            _version = version;
            _build = build;
        }
        internal void Start(string strInput, string strOutput, bool bProcessTextures, bool bProcessDiffuseColor, bool bProcessRelief, bool bCreateLog, bool bConvertToInch)
        {
            // The lock makes checking and creating the thread one step with respect to other
            // Start, StartBatch and Stop calls.
            lock (this)
            {
                // A call made while a conversion thread exists is ignored, not queued.
                if (_threadConversion == null)
                {
                    LogFilename = null;

                    _strInputFile = strInput;
                    _strOutputFile = strOutput;

                    _bProcessTextures = bProcessTextures;
                    _bProcessDiffuseColor = bProcessDiffuseColor;
                    _bProcessRelief = bProcessRelief;
                    _bCreateLog = bCreateLog;
                    _bConvertToInch = bConvertToInch;
                    _bBatchMode = false;
                    _bCancelBatch = false;

                    _threadConversion = new Thread(ConversionMethod);
                    _threadConversion.IsBackground = true;
                    _threadConversion.Name = "Convert_Process";
                    _threadConversion.Start();
                }
            }
        }

        internal void StartBatch(string[] strInputFiles, string strOutputDirectory, bool bProcessTextures, bool bProcessDiffuseColor, bool bProcessRelief, bool bCreateLog, bool bConvertToInch)
        {
            lock (this)
            {
                // Both thread fields must be null; the input array is kept as passed and is only
                // iterated later on the batch thread.
                if (_threadBatch == null && _threadConversion == null)
                {
                    LogFilename = null;

                    _strInputFiles = strInputFiles;
                    _strOutputDirectory = strOutputDirectory;

                    _bProcessTextures = bProcessTextures;
                    _bProcessDiffuseColor = bProcessDiffuseColor;
                    _bProcessRelief = bProcessRelief;
                    _bCreateLog = bCreateLog;
                    _bConvertToInch = bConvertToInch;
                    _bBatchMode = true;
                    _bCancelBatch = false;

                    _threadBatch = new Thread(ConversionMethodBatch);
                    _threadBatch.IsBackground = true;
                    _threadBatch.Name = "Batch_Process";
                    _threadBatch.Start();
                }
            }
        }

        internal void Stop()
        {
            // abort method in a thread of its own so that the main loop is not blocked
            lock (this)
            {
                // Only one abort thread at a time; StopMethod clears _threadAbort in its finally,
                // so Stop calls made during an abort do nothing.
                if (_threadAbort == null)
                {
                    _threadAbort = new Thread(StopMethod);
                    _threadAbort.IsBackground = true;
                    _threadAbort.Name = "Abort_Process";
                    _threadAbort.Start();
                }
            }
        }

        private void StopMethod()
        {
            try
            {
                // abort batch thread first and join it, this will stop all conversion threads as well
                if (_threadBatch != null)
                {
                    _threadBatch.Abort();
                    _threadBatch.Join();
                }

                // abort conversion thread and join it
                if (_threadConversion != null)
                {
                    // After a batch abort, the batch thread's cleanup has normally already joined
                    // the conversion and cleared this field; the branch matters mainly for
                    // single-file runs.
                    _threadConversion.Abort();
                    _threadConversion.Join();
                }
            }
            catch (Exception)
            {
                // abort exceptions etc.
            }
            finally
            {
                // Runs even if Abort or Join throws, so a later Stop can start a new abort thread.
                _threadAbort = null;
            }
        }


        /// <summary>
        /// Processes the inputs strictly one after another: each gets its own conversion thread,
        /// and the loop waits for it before the next file.
        /// </summary>
        private void ConversionMethodBatch()
        {
            try
            {
                foreach (string inFile in _strInputFiles)
                {
                    // Once a conversion has failed, every later file falls through here with no
                    // output and no events.
                    if (!_bCancelBatch)
                    {
                        int i = 0;

                        // Picks the first output name that does not exist yet: for input a.gml
                        // with a.skp and a_1.skp present, i runs 0, 1, 2 and the result is
                        // a_2.skp.
                        do
                        {
                            string name = Path.GetFileNameWithoutExtension(inFile);

                            if (i > 0)
                                name = name + "_" + i;

                            _strOutputFile = Path.Combine(_strOutputDirectory, name + ".skp");

                            i++;

                        } while (File.Exists(_strOutputFile));

                        // The input is set after the output name is chosen; ConversionMethod reads
                        // both fields once its thread runs.
                        _strInputFile = inFile;

                        _threadConversion = new Thread(ConversionMethod);
                        // A local copy is joined because ConversionMethod sets _threadConversion
                        // to null in its finally, which may happen before Join is reached.
                        Thread threadConversion = _threadConversion;
                        _threadConversion.IsBackground = true;
                        _threadConversion.Name = "Convert_Process";
                        _threadConversion.Start();

                        threadConversion.Join();
                    }
                }
            }
            catch (Exception)
            {
                // abort exceptions etc.
            }
            finally
            {
                // Cleared first; IsRunning still reports true until the conversion field is also
                // null.
                _threadBatch = null;

                // ensure that conversion thread ends...
                if (_threadConversion != null)
                {
                    // Reached when the batch thread is aborted mid-file; on the normal path the
                    // joined conversion has already set the field to null.
                    _threadConversion.Abort();
                    _threadConversion.Join();
                }
            }
        }


        /// <summary>
        /// Performs one conversion from the shared fields; every outcome, whether load error, abort
        /// or exception, is reduced to resultEx, which decides which completion event is raised.
        /// </summary>
        private void ConversionMethod()
        {
            try
            {
                DateTime start = DateTime.Now;

                _logFile = new LogFile();

                // Stays null only on success; it is checked in the finally block to choose between
                // the success and failure paths.
                Exception resultEx = null;

                if (_bCreateLog)
                {
                    _logFile.Create(_strOutputFile);

                    LogFilename = _logFile.LogFilename;

                    _logFile.WriteLine(Resources.strLogfile);
                    _logFile.WriteLine("Plugin Version " + _version + " Build " + _build);
                    _logFile.WriteLine(Resources.strStatusProcessStarted + ": " + start.ToShortDateString() + " " + start.ToShortTimeString());
                    _logFile.WriteStripline();

                    _logFile.WriteLine(Resources.strInputFile + ": " + _strInputFile);
                    _logFile.WriteLine(Resources.strOutputFile + ": " + _strOutputFile);
                    _logFile.WriteLine(Resources.strBatchConversion + ": " + IsBatchMode);
                    _logFile.WriteStripline();

                    _logFile.WriteLine(Resources.strImportTextures + ": " + _bProcessTextures);
                    _logFile.WriteLine(Resources.strImportDiffuseColor + ": " + _bProcessDiffuseColor);
                    _logFile.WriteLine(Resources.strImportReliefFeature + ": " + _bProcessRelief);
                    _logFile.WriteLine(Resources.strLengthUnit + ": " + (_bConvertToInch ? Resources.strLengthUnitMeters : Resources.strLengthUnitInches));
                    _logFile.WriteStripline();
                }

                // Progress is reset to 0 before any work so the caller starts from a clean state
                // for each file.
                if (ConversionStarted != null)
                    ConversionStarted(this, EventArgs.Empty);

                if (StatusUpdate != null)
                    StatusUpdate(this, new EventArgs<string>(Resources.strStatusProcessStarted));

                if (OverallProgressUpdate != null)
                    OverallProgressUpdate(this, new EventArgs<int>(0));

                if (ProcessProgressUpdate != null)
                    ProcessProgressUpdate(this, new EventArgs<int>(0));

                SKPWriter skpWriter = null;
                // Filled by the SKPWriter constructor through ref; a negative value means the
                // adapter could not be set up.
                int iret = 1;

                try
                {
                    skpWriter = new SKPWriter(_strOutputFile, 7, _logFile, _bProcessTextures, _bProcessDiffuseColor, _bProcessRelief, _bConvertToInch, ref iret);
                    // Codes -1 to -4 map to specific texts and any other negative code to the
                    // generic message.
                    if (iret < 0)
                    {
                        string iretMessage;

                        switch (iret)
                        {
                            case -1: iretMessage = "SkpWriter.dll not found!"; break;
                            case -2: iretMessage = "SkpWriter.dll could not be loaded!"; break;
                            case -3: iretMessage = "Process address not found!"; break;
                            case -4: iretMessage = "Error while initializing new SketchUp document!"; break;
                            default: iretMessage = "Unknown Error!"; break;
                        }

                        if (_bCreateLog)
                        {
                            _logFile.WriteStripline();
                            _logFile.WriteLine("An Error occurred while loading the SkpAdapter!");
                            _logFile.WriteLine(iretMessage);
                            _logFile.Close();
                        }
                        resultEx = new Exception(iretMessage);

                        // The return still runs the finally block, which disposes the writer,
                        // raises ConversionFailed and sets _bCancelBatch.
                        return;
                    }

                    #region Init

                    // The writer's progress and status events are passed through this worker's
                    // events, with the writer as sender.
                    skpWriter.StatusUpdate += (OnStatusUpdated);
                    skpWriter.StatusDetailsUpdate += (OnStatusDetailsUpdated);
                    skpWriter.OverallProgressUpdate += (OnOverallProgressUpdated);
                    skpWriter.ProcessProgressUpdate += (OnProcessProgressUpdated);

                    MelnoNoImportParams importParams = new MelnoNoImportParams();
                    importParams.ImportSemantic = true;                                 // ...always true
                    importParams.ImportTerrain = _bProcessRelief;                       // ... TIN-Relief
                    // Terrain textures need both options: with textures on and relief off, no
                    // terrain textures are imported.
                    importParams.ImportTerrainTextures = _bProcessRelief && _bProcessTextures;  // ... TIN-Relief with textures 

                    GMLReaderSKP gmlReader = new GMLReaderSKP(importParams);

                    // These empty model containers and the NullSession exist only to fill
                    // DBDataSourceParams; the geometry goes to skpWriter, which is passed to
                    // StartImport.
                    ModelOwner modelOwner = new ModelOwner();
                    MetadataSet metadataSet = new MetadataSet(modelOwner, "dummy");
                    BuildingSet buildingSet = new BuildingSet(modelOwner, "dummy");
                    DBDataSourceParams dsp = new DBDataSourceParams(new NullSession(), modelOwner, null, buildingSet, null, metadataSet, null);
                    #endregion

                    if (StatusUpdate != null)
                        StatusUpdate(this, new EventArgs<string>(Resources.strStatusParsing));

                    // Blocks until the single input file is parsed; the reader hands the converted
                    // chunks to skpWriter through the overridden callback in GMLReaderSKP.
                    gmlReader.StartImport(new List<string>() { _strInputFile }, dsp, skpWriter);
                }
                catch (ThreadAbortException)
                {
                    if (_bCreateLog)
                    {
                        _logFile.WriteStripline();
                        _logFile.WriteLine(Resources.strConversionAborted + ": " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());

                        _logFile.WriteStatistic();
                    }

                    // Turned into an ordinary exception so the finally block reports a failure;
                    // the runtime raises the abort again after this catch, and the outer catch
                    // absorbs it.
                    resultEx = new Exception(Resources.strConversionAborted);
                }
                catch (Exception ex)
                {
                    if (_bCreateLog)
                    {
                        _logFile.WriteStripline();
                        _logFile.WriteLine("Exception occurred:");    
                        _logFile.WriteLine(ex.Message);

                        _logFile.WriteLine("Stacktrace:");
                        _logFile.WriteLine(ex.StackTrace);
                    }

                    resultEx = ex;
                }
                finally
                {
                    // skpWriter is null only if its constructor threw.
                    if (skpWriter != null)
                    {
                        skpWriter.Dispose();
                    }

                    DateTime end = DateTime.Now;

                    _logFile.WriteStripline();
                    _logFile.WriteLine(Resources.strStatusProcessFinished + ": " + end.ToShortDateString() + " " + end.ToShortTimeString());

                    if (_bCreateLog)
                    {
                        if (resultEx == null)
                        {
                            _logFile.WriteLine(Resources.strConversionSucceeded + "!");
                            // Elapsed time is rounded up to whole seconds, so 12.3 s is shown as
                            // 00:00:13.
                            _logFile.WriteLine(Resources.strElapsedTime + ": " + TimeSpan.FromSeconds(Math.Ceiling((end - start).TotalSeconds)));

                            _logFile.WriteStatistic();
                        }
                        _logFile.Close();
                    }

                    if (resultEx == null)
                    {
                        StringBuilder info = new StringBuilder();

                        // File names are added only in batch mode, where the output name was
                        // chosen by the batch loop and not by the caller.
                        if (IsBatchMode)
                        {
                            info.AppendLine(Resources.strInputFile + ": " + _strInputFile);
                            info.AppendLine(Resources.strOutputFile + ": " + _strOutputFile);
                        }

                        // add timing and statistics
                        info.AppendLine(Resources.strElapsedTime + ": " + TimeSpan.FromSeconds(Math.Ceiling((end - start).TotalSeconds)));
                        info.AppendLine(Resources.strTotalBuildings + ": " + _logFile.CountBuildingsTotal);
                        info.AppendLine(Resources.strTotalSurfaces + ": " + _logFile.CountSurfacesTotal);
                        info.AppendLine(Resources.strSuccessfullyCreated + ": " + _logFile.CountSuccessful);
                        info.AppendLine(Resources.strSuccessfullyTriangulated + ": " + _logFile.CountTriaSuccessful);
                        info.AppendLine(Resources.strPartiallyTriangulated + ": " + _logFile.CountPartialSuccessful);
                        info.AppendLine(Resources.strFailedToCreate + ": " + _logFile.CountFailure);

                        if (ConversionSucceeded != null)
                            ConversionSucceeded(this, new EventArgs<string>(info.ToString()));
                    }
                    else
                    {
                        // Makes the batch loop skip every file after this one.
                        _bCancelBatch = true;

                        if (ConversionFailed != null)
                            ConversionFailed(this, new EventArgs<Exception>(resultEx));
                    }

                }

            }
            catch (Exception)
            {
                // abort exceptions
            }
            finally
            {
                // Clearing the field here lets IsRunning, Start and the batch cleanup see the
                // conversion as finished.
                _threadConversion = null;
            }
        }

        /// <summary>
        /// The four handlers below only re-raise the writer's events, so the original sender and
        /// arguments reach the subscribers unchanged.
        /// </summary>
        private void OnProcessProgressUpdated(object sender, EventArgs<int> e)
        {
            if (ProcessProgressUpdate != null)
                ProcessProgressUpdate(sender, e);
        }

        private void OnOverallProgressUpdated(object sender, EventArgs<int> e)
        {
            if (OverallProgressUpdate != null)
                OverallProgressUpdate(sender, e);
        }

        private void OnStatusDetailsUpdated(object sender, EventArgs<string> e)
        {
            if (StatusDetailsUpdate != null)
                StatusDetailsUpdate(sender, e);
        }

        private void OnStatusUpdated(object sender, EventArgs<string> e)
        {
            if (StatusUpdate != null)
                StatusUpdate(sender, e);
        }
    }
}
