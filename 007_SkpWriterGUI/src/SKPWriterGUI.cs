/*
 * Converts a chosen .xml/.gml source file into a .skp output file from a Windows Forms window.
 * Paths and checkbox options are restored from application settings and saved again on close and
 * at the start of each run. Convert starts a background worker thread. The worker copies the
 * inputs through Invoke, builds an SKPWriter that holds this form for progress calls, and hands it
 * to a GMLReaderSKP import. Abort uses a second thread, which aborts the worker and waits for it;
 * the worker catches the ThreadAbortException, finishes the log and reports the outcome.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using SkpWriterGUI;
using MELLAZO.LorvaTo.Domain.Administration;
using MELLAZO.LorvaTo.Domain.Data;
using MELLAZO.LorvaTo.Domain.Import;
using MELLAZO.LorvaTo.Interfaces.Import;
using System.Diagnostics;

namespace SkpWriterGUI
{
    public class SKPWriterGUI : Form
    {
        /// <summary>
        /// Held for the whole of KonvertierungStart, so two runs can never overlap even if a new
        /// worker is started while the previous one is still in its final dialogs.
        /// </summary>
        private object convert_lock = new object();
        
        public SKPWriterGUI()
        {
            // Controls must exist before loadState writes to them; the saved settings then replace
            // the checkbox defaults set in InitializeComponent.
            InitializeComponent();
            loadState();

            // Defaults used only when the feedback form is shown; the two-argument constructor
            // runs this one first and then overrides them.
            this._version = "1.0";
            this._build = 4711;
        }

        public SKPWriterGUI(string version, int build)
            : this()
        {
            this._version = version;
            this._build = build;
        }

        private void loadState()
        {
            // Setting xmlFile.Text can fire xmlFile_TextChanged and derive an output name, but the
            // saved output name assigned on the next line replaces it.
            xmlFile.Text = Properties.Settings.Default.xmlFile;
            skpFileName.Text = Properties.Settings.Default.skpFile;
            button_texture.Checked = Properties.Settings.Default.load_texture;
            button_df_color.Checked = Properties.Settings.Default.load_diffusecolor;
            button_reliefFeature.Checked = Properties.Settings.Default.load_reliefFeature;
            button_default_SkpFileName.Checked = Properties.Settings.Default.default_filename;
            button_create_log.Checked = Properties.Settings.Default.create_logfile;
        }

        private void saveState()
        {
            // Runs on the UI thread both on close and, through Invoke, at the start of every
            // conversion, so the last used paths survive even if the program is killed during a
            // run.
            Properties.Settings.Default.xmlFile = xmlFile.Text;
            Properties.Settings.Default.skpFile = skpFileName.Text;
            Properties.Settings.Default.load_texture = this.button_texture.Checked;
            Properties.Settings.Default.load_diffusecolor = this.button_df_color.Checked;
            Properties.Settings.Default.load_reliefFeature = this.button_reliefFeature.Checked;
            Properties.Settings.Default.default_filename = this.button_default_SkpFileName.Checked;
            Properties.Settings.Default.create_logfile = this.button_create_log.Checked;
            Properties.Settings.Default.Save();
        }

        private void additional_Elements_GUI(bool visible)
        {
            // Invoke is synchronous, so when the worker calls this, the layout change is finished
            // before the worker goes on. The form height switches between 355 with the progress
            // area shown and 234 with it hidden.
            MethodInvoker methodInvokerDelegate = delegate
            {
                Abort_Button.Visible = visible;
                upper_pbar.Visible = visible;
                lower_pbar.Visible = visible;
                InfoLabel.Visible = visible;

                label_lowerBar_current.Visible = visible;
                label_lowerBar_max.Visible = visible;
                label_upperBar_current.Visible = visible;
                label_upperBar_max.Visible = visible;
  
                if (visible) {
                    this.Height = 355;
                } else {
                    this.Height = 234;
                }
            };
            this.Invoke(methodInvokerDelegate);
        }

        /// <summary>
        /// One int carries three commands: 0 resets the value to 0 and shows "X" as an unknown
        /// maximum, a negative value advances one Step (1 in the designer), and a positive value
        /// becomes the new Maximum. Example: 50, then -1 three times, gives value 3 and the labels
        /// "3" and "50".
        /// </summary>
        public void mod_lower_pbar(int value)
        {
            MethodInvoker methodInvokerDelegate;
            // A reset leaves Maximum unchanged; only a later positive call replaces it.
            if (value == 0)
            {
                methodInvokerDelegate = delegate
                {
                    lower_pbar.Value = 0;
                    label_lowerBar_current.Text = "0";
                    label_lowerBar_max.Text = "X";
                };
            }
            else if (value < 0)
            {
                methodInvokerDelegate = delegate
                {
                    lower_pbar.PerformStep();
                    label_lowerBar_current.Text = lower_pbar.Value.ToString();
                };
            }
            else
            {
                methodInvokerDelegate = delegate
                {
                    lower_pbar.Maximum = value; 
                    label_lowerBar_max.Text = value.ToString();
                };
            }
            this.Invoke(methodInvokerDelegate);
        }

        /// <summary>
        /// Same protocol as mod_lower_pbar, applied to the upper bar and its two labels.
        /// </summary>
        public void mod_upper_pbar(int value)
        {
            MethodInvoker methodInvokerDelegate;
            if (value == 0)
            {
                methodInvokerDelegate = delegate
                {
                    upper_pbar.Value = 0;
                    label_upperBar_current.Text = "0";
                    label_upperBar_max.Text = "X";
                };
            }
            else if (value < 0)
            {
                methodInvokerDelegate = delegate
                {
                    upper_pbar.PerformStep();
                    label_upperBar_current.Text = upper_pbar.Value.ToString();
                };
            }
            else
            {
                methodInvokerDelegate = delegate
                {
                    upper_pbar.Maximum = value;
                    label_upperBar_max.Text = value.ToString();
                };
            }
            
            this.Invoke(methodInvokerDelegate);
        }

        public void set_infolabel(string value, int modus)
        {
            // modus 0 replaces the text, 1 appends to it, and any other value leaves the label
            // unchanged.
            MethodInvoker methodInvokerDelegate = delegate
            {
                if (modus == 0) { InfoLabel.Text = value; }
                if (modus == 1) { InfoLabel.Text += value; }
            };
            this.Invoke(methodInvokerDelegate);
        }

        private void KonvertierenButtonClick(object sender, EventArgs e)
        {

            // Rejects a second start while the worker is still running; the lock in
            // KonvertierungStart backs this up.
            if (KonvertThread.IsAlive)
            {
                MessageBox.Show("Process already started!", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A Thread object cannot be restarted, so a finished worker is replaced. The first
            // click uses the unstarted thread from SKPWriterGUI_Load, which has no Stopped bit
            // set.
            if ((KonvertThread.ThreadState & System.Threading.ThreadState.Stopped) != 0)
            {
                KonvertThread = new Thread(KonvertierungStart);
            }
            // As a background thread, the worker does not keep the process alive after the form is
            // closed.
            KonvertThread.IsBackground = true;
            KonvertThread.Name = "Convert_Process";
            KonvertThread.Start();
        }

        /// <summary>
        /// Created fresh at the start of every run and set to null at its end.
        /// </summary>
        private LogFile _logFile;
        private Thread KonvertThread;
        private Thread AbbruchThread;
        private readonly string _version;
        private readonly int _build;
        
        private void KonvertierungStart()
        {
            lock (convert_lock)
            {
                _logFile = new LogFile();
                bool checked_texture = false;
                bool checked_diffusecolor = false;
                bool checked_reliefFeature = false;
                int status = 0;
                String XmlFileName = "";
                String SkpFileName = "";

                // The worker may not touch controls directly, so all inputs are copied into locals
                // on the UI thread in one synchronous Invoke.
                MethodInvoker methodInvokerDelegate = delegate
                {
                    this.saveState();
                    XmlFileName = xmlFile.Text;
                    SkpFileName = skpFileName.Text;
                    checked_texture = button_texture.Checked;
                    checked_diffusecolor = button_df_color.Checked;
                    checked_reliefFeature = button_reliefFeature.Checked;
                };
                this.Invoke(methodInvokerDelegate);

                // Returning here releases the lock and skips the log and the progress area
                // completely.
                if (!File.Exists(XmlFileName))
                {
                    MessageBox.Show("Source File not found!", "File not found!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (File.Exists(SkpFileName))
                {
                    // Button2 (No) is the default, so pressing Enter does not overwrite an
                    // existing output file.
                    DialogResult dr = MessageBox.Show("Output File already exists.\nOverwrite?", "File exists", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    if (dr != DialogResult.Yes)
                        return;
                }

                DateTime startTime = DateTime.Now;

                // The log file is written only when this box is checked; the header records the
                // three import options.
                if (button_create_log.Checked)
                {
                    _logFile.Create(SkpFileName);
                    _logFile.WriteLine("Logfile for: " + SkpFileName);
                    _logFile.WriteLine("Process started: " + startTime.ToShortDateString() + " " + startTime.ToShortTimeString());
                    _logFile.WriteStripline();
                    _logFile.WriteLine("Import textures: " + checked_texture);
                    _logFile.WriteLine("Import diffuse color: " + checked_diffusecolor);
                    _logFile.WriteLine("Import reliefFeature: " + checked_reliefFeature);
                }

                // Bars and labels are reset before the progress area is shown, so values left over
                // from a previous run never appear.
                set_infolabel("Process started", 0);
                mod_upper_pbar(0);
                mod_lower_pbar(0);

                additional_Elements_GUI(true);

                // errorCode is passed by ref and starts at 1; a negative value after the
                // constructor means SKPWriter could not be set up.
                int errorCode = 1;

                try
                {
                    var skpWriter = new SKPWriter(SkpFileName, 7, this, _logFile, checked_texture, checked_diffusecolor, checked_reliefFeature, ref errorCode);
                    if (errorCode < 0)
                    {
                        string msg;
                        // Codes -1 to -5 get their own message, and any other negative code gets
                        // "Unknown Error!".
                        switch (errorCode)
                        {
                            case -1:
                                msg = "SkpWriter.dll not found!";
                                break;
                            case -2:
                                msg = "SkpWriter.dll could not be loaded!";
                                break;
                            case -3:
                                msg = "Process address not found!";
                                break;
                            case -4:
                                msg = "Couldn't get the Application pointer!";
                                break;
                            case -5:
                                msg = "New document couldn't be created!";
                                break;
                            default:
                                msg = "Unknown Error!";
                                break;
                        }
                        // status 2 makes the finally block show no second message. The return
                        // still runs that block, which writes the end lines and hides the progress
                        // area again.
                        status = 2;
                        additional_Elements_GUI(false);
                        _logFile.WriteStripline();
                        _logFile.WriteLine("An Error occurred while loading the SkpAdapter!");
                        _logFile.WriteLine(msg);
                        _logFile.Close();
                        MessageBox.Show(msg, "Error occurred!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    MelnoNoImportParams parameters = new MelnoNoImportParams();
                    // Semantic data is always imported. Terrain textures need both boxes: with
                    // texture on and relief off, ImportTerrainTextures is false.
                    parameters.ImportSemantic = true;
                    parameters.ImportTerrain = checked_reliefFeature;
                    parameters.ImportTerrainTextures = checked_reliefFeature && checked_texture;

                    GMLReaderSKP melnoNoGMLReader = new GMLReaderSKP(parameters);
                    ModelOwner Owner = new ModelOwner();

                    MetadataSet ms = new MetadataSet(Owner, "dummy");
                    BuildingSet bs = new BuildingSet(Owner, "dummy");
                    // The data source gets only the metadata and building sets, which share one
                    // owner. Terrain, terrain texture and inventory are passed as typed nulls so
                    // that the constructor overload can be resolved.
                    DBDataSourceParams dbparam = new DBDataSourceParams(new MELLAZO.LorvaTo.NullSession(), Owner, (TerrainSetCommon)null, bs, (TerrainTextureSetCommon)null, ms, (InventorySetCommon)null);
                    set_infolabel("parsing", 0);

                    // The code treats the return of StartImport as the end of the conversion.
                    // Progress reaches the form through the SKPWriter, which was given this form.
                    melnoNoGMLReader.StartImport(new List<string> { XmlFileName }, dbparam, skpWriter);
                }
                catch (ThreadAbortException)
                {
                    status = 1;
                    _logFile.WriteStripline();
                    _logFile.WriteLine("Converting aborted by User: " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                    _logFile.WriteStatistic();
                }
                catch (Exception exc)
                {
                    status = 2;
                    _logFile.WriteStripline();
                    _logFile.WriteLine("Exception occurred:");
                    _logFile.WriteLine(exc.Message);
                    _logFile.WriteLine("Stacktrace:");
                    _logFile.WriteLine(exc.StackTrace);

                    // Button1 (Yes) is the default. The feedback form is shown through
                    // ShowDialogForm so that it opens on the UI thread, modal to this window.
                    var dr = MessageBox.Show(exc.Message + "\n\nGive feedback?", "Exception occurred!", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        ShowDialogForm(new MelnoNo.FeedbackClient.FeedbackForm("SkpWriter", this._version, this._build, false, exc));

                    }
                }
                finally
                {
                    set_infolabel("idle", 0);
                    additional_Elements_GUI(false);
                    DateTime endTime = DateTime.Now;

                    _logFile.WriteStripline();
                    _logFile.WriteLine("Process finished: " + endTime.ToShortDateString() + " " + endTime.ToShortTimeString());
                    if (status == 0)
                    {
                        // Elapsed time is rounded up to whole seconds: 12.3 s becomes 13, which
                        // shows as 00:00:13.
                        _logFile.WriteLine("Converting succeeded! Elapsed Time: " + TimeSpan.FromSeconds(Math.Ceiling((endTime - startTime).TotalSeconds)));
                        _logFile.WriteStatistic();
                    }
                    _logFile.Close();

                    string msg;
                    // status 0 means success, 1 means aborted, and 2 means the error was already
                    // reported; 2 yields null and no message.
                    switch (status)
                    {
                        case 0:
                            msg = "Converting succeeded\nElapsed Time: " + TimeSpan.FromSeconds(Math.Ceiling((endTime - startTime).TotalSeconds)) + "\n";
                            msg += "\nTotal buildings: " + _logFile.CountBuildingsTotal;
                            msg += "\nTotal surfaces: " + _logFile.CountSurfacesTotal;
                            msg += "\nSuccessfully created: " + _logFile.CountSuccessful;
                            msg += "\nSuccessfully triangulated: " + _logFile.CountTriaSuccessful;
                            msg += "\nPartially triangulated: " + _logFile.CountPartialSuccessful;
                            msg += "\nFailed to create: " + _logFile.CountFailure;
                            break;
                        case 1:
                            msg = "Converting aborted";
                            break;
                        case 2:
                            msg = null; // wird anderweitig behandelt
                            break;
                        default:
                            msg = "Converting failed";
                            break;
                    }
                    if (!String.IsNullOrEmpty(msg))
                    {
                        // The "Show log?" prompt appears only if a log was created, and defaults
                        // to No. Yes opens the log with the program associated with its file type.
                        if (_logFile.LogCreated())
                        {
                            DialogResult dr = MessageBox.Show(msg + "\n\nShow log?", "Process finished", MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);

                            if (dr == DialogResult.Yes)
                            {
                                Process.Start(_logFile.LogFilename);
                            }
                        }
                        else
                            MessageBox.Show(msg, "Process finished", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    _logFile = null;
                }
                // Reached only after success or a caught exception, and the prompt appears only
                // when status is 0 and the output file exists.
                if (File.Exists(SkpFileName) && (status == 0))
                {
                    DialogResult dr = MessageBox.Show("Open created SketchUp file?", "Open Skp File?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dr == DialogResult.Yes)
                    {
                        Process.Start(SkpFileName);
                    }
                }
            }
        }

        private void OpenButtonClick(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog { Filter = @"MelnoNo (*.xml;*.gml)|*.xml;*.gml|Alle Dateien (*.*)|*.*" };
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Setting the text fires xmlFile_TextChanged, which may fill in the output path.
                xmlFile.Text = openFileDialog.FileName;
            }
        }

        private void SKPWriterGUI_Closed(object sender, FormClosedEventArgs e)
        {
            // Persists the current paths and options once the window has closed.
            saveState();
        }

        private void OutputButtonClick(object sender, EventArgs e)
        {
            var SaveFileDialog = new SaveFileDialog { Filter = @"SketchUp Models(*.skp)|*.skp" };
            if (SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                skpFileName.Text = SaveFileDialog.FileName;
            }
        }

        private void SKPWriterGUI_Load(object sender, EventArgs e)
        {
            // Both threads are created unstarted here. The start and abort handlers test their
            // ThreadState and replace them once they have stopped.
            KonvertThread = new Thread(KonvertierungStart);
            AbbruchThread = new Thread(KonvertierungAbbruch);
            // Starts with the progress area hidden and the form at its short height.
            additional_Elements_GUI(false);
        }

        private void KonvertierungAbbruch()
        {
            // This runs on its own thread because Join blocks until the worker's finally block
            // ends. That block calls Invoke and shows message boxes, which need a free UI thread;
            // joining on the UI thread would deadlock.
            KonvertThread.Abort();
            KonvertThread.Join();
        }

        private void Abbrechen_Button_Click(object sender, EventArgs e)
        {
            // Defaults to No. A confirmed abort is ignored if no conversion is running or an abort
            // is already under way.
            var dr = MessageBox.Show("Abort converting?", "Abort Process?", MessageBoxButtons.YesNo, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
            {
                if (!KonvertThread.IsAlive)
                    return;
                if (AbbruchThread.IsAlive)
                    return;
                // A used abort thread cannot be restarted, so it is replaced the same way as the
                // worker.
                if ((AbbruchThread.ThreadState & System.Threading.ThreadState.Stopped) != 0)
                {
                    AbbruchThread = new Thread(KonvertierungAbbruch);
                }
                AbbruchThread.IsBackground = true;
                AbbruchThread.Name = "Convert_abort";
                AbbruchThread.Start();
            }
        }

        private void xmlFile_TextChanged(object sender, EventArgs e)
        {
            // Derives the output path only when the box is checked. For example, C:\data\city.gml
            // becomes C:\data\city.skp.
            if (String.IsNullOrEmpty(xmlFile.Text))
                return;
            if (!this.button_default_SkpFileName.Checked)
                return;
            try
            {
                string directory = Path.GetDirectoryName(xmlFile.Text);
                // A bare file name such as city.gml has no directory part, so no output name is
                // derived from it.
                if (String.IsNullOrEmpty(directory))
                    return;
                string filename = Path.GetFileNameWithoutExtension(xmlFile.Text);
                skpFileName.Text = Path.Combine(directory, filename + ".skp");
            }
            catch (Exception)
            {
                throw;
            }
        }

        private void ShowDialogForm(Form form)
        {//shows a window (form) as dialog synchronized. If called (or parent window displayed) from non-UI thread
         //modal operation is implementet by another way and UI-Thread is not blocked so that it results whether
         //a runtime exception (accessing UI from non-UI thread) or a dialog window is displayed
            //Source: http://stackoverflow.com/questions/3634293/show-a-messagebox-in-a-non-gui-thread-when-the-window-that-spawns-it-is-modal
            if (this.InvokeRequired)
            {
                // When called from the worker, this re-enters on the UI thread, where
                // InvokeRequired is false. The worker stays blocked in Invoke until the dialog
                // closes.
                this.Invoke(new MethodInvoker(() => ShowDialogForm(form)));
            }
            else
            {
                form.ShowDialog(this);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// InitializeComponent never assigns this container, so Dispose finds it null and skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button Convert_Button;
        private System.Windows.Forms.TextBox skpFileName;
        private System.Windows.Forms.Button Source_Button;
        private System.Windows.Forms.TextBox xmlFile;
        private System.Windows.Forms.Button Output_Button;
        /// <summary>
        /// The two progress bars are public, unlike the other controls. Their Step of 1 makes each
        /// negative mod_*_pbar call advance by exactly one.
        /// </summary>
        public System.Windows.Forms.ProgressBar lower_pbar;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Button Abort_Button;
        public System.Windows.Forms.ProgressBar upper_pbar;
        private System.Windows.Forms.Label label_load;
        private System.Windows.Forms.CheckBox button_texture;
        private System.Windows.Forms.CheckBox button_df_color;
        private System.Windows.Forms.CheckBox button_reliefFeature;
        private System.Windows.Forms.Label label_MelnoNo_input;
        private System.Windows.Forms.Label label_Skp_Output;
        private System.Windows.Forms.CheckBox button_create_log;
        private System.Windows.Forms.CheckBox button_default_SkpFileName;
        private System.Windows.Forms.Label label_upperBar_current;
        private System.Windows.Forms.Label label_upperBar_max;
        private System.Windows.Forms.Label label_lowerBar_current;
        private System.Windows.Forms.Label label_lowerBar_max;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SKPWriterGUI));
            this.Convert_Button = new System.Windows.Forms.Button();
            this.skpFileName = new System.Windows.Forms.TextBox();
            this.Source_Button = new System.Windows.Forms.Button();
            this.xmlFile = new System.Windows.Forms.TextBox();
            this.Output_Button = new System.Windows.Forms.Button();
            this.lower_pbar = new System.Windows.Forms.ProgressBar();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.Abort_Button = new System.Windows.Forms.Button();
            this.upper_pbar = new System.Windows.Forms.ProgressBar();
            this.label_load = new System.Windows.Forms.Label();
            this.button_texture = new System.Windows.Forms.CheckBox();
            this.button_df_color = new System.Windows.Forms.CheckBox();
            this.button_reliefFeature = new System.Windows.Forms.CheckBox();
            this.label_MelnoNo_input = new System.Windows.Forms.Label();
            this.label_Skp_Output = new System.Windows.Forms.Label();
            this.button_create_log = new System.Windows.Forms.CheckBox();
            this.button_default_SkpFileName = new System.Windows.Forms.CheckBox();
            this.label_upperBar_current = new System.Windows.Forms.Label();
            this.label_upperBar_max = new System.Windows.Forms.Label();
            this.label_lowerBar_current = new System.Windows.Forms.Label();
            this.label_lowerBar_max = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Convert_Button
            // 
            this.Convert_Button.Location = new System.Drawing.Point(228, 160);
            this.Convert_Button.Name = "Convert_Button";
            this.Convert_Button.Size = new System.Drawing.Size(75, 23);
            this.Convert_Button.TabIndex = 0;
            this.Convert_Button.Text = "Convert";
            this.Convert_Button.UseVisualStyleBackColor = true;
            this.Convert_Button.Click += new System.EventHandler(this.KonvertierenButtonClick);
            // 
            // skpFileName
            // 
            this.skpFileName.Location = new System.Drawing.Point(121, 63);
            this.skpFileName.Name = "skpFileName";
            this.skpFileName.Size = new System.Drawing.Size(294, 20);
            this.skpFileName.TabIndex = 1;
            // 
            // Source_Button
            // 
            this.Source_Button.Location = new System.Drawing.Point(430, 24);
            this.Source_Button.Name = "Source_Button";
            this.Source_Button.Size = new System.Drawing.Size(75, 23);
            this.Source_Button.TabIndex = 4;
            this.Source_Button.Text = "Open";
            this.Source_Button.UseVisualStyleBackColor = true;
            this.Source_Button.Click += new System.EventHandler(this.OpenButtonClick);
            // 
            // xmlFile
            // 
            this.xmlFile.Location = new System.Drawing.Point(121, 27);
            this.xmlFile.Name = "xmlFile";
            this.xmlFile.Size = new System.Drawing.Size(294, 20);
            this.xmlFile.TabIndex = 5;
            this.xmlFile.TextChanged += new System.EventHandler(this.xmlFile_TextChanged);
            // 
            // Output_Button
            // 
            this.Output_Button.Location = new System.Drawing.Point(430, 60);
            this.Output_Button.Name = "Output_Button";
            this.Output_Button.Size = new System.Drawing.Size(75, 23);
            this.Output_Button.TabIndex = 8;
            this.Output_Button.Text = "Open";
            this.Output_Button.UseVisualStyleBackColor = true;
            this.Output_Button.Click += new System.EventHandler(this.OutputButtonClick);
            // 
            // lower_pbar
            // 
            this.lower_pbar.Location = new System.Drawing.Point(69, 261);
            this.lower_pbar.Name = "lower_pbar";
            this.lower_pbar.Size = new System.Drawing.Size(399, 17);
            this.lower_pbar.Step = 1;
            this.lower_pbar.TabIndex = 9;
            this.lower_pbar.Visible = false;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Location = new System.Drawing.Point(66, 209);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(402, 13);
            this.InfoLabel.TabIndex = 10;
            this.InfoLabel.Text = "Idle";
            this.InfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.InfoLabel.Visible = false;
            // 
            // Abort_Button
            // 
            this.Abort_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Abort_Button.Location = new System.Drawing.Point(228, 284);
            this.Abort_Button.Name = "Abort_Button";
            this.Abort_Button.Size = new System.Drawing.Size(80, 22);
            this.Abort_Button.TabIndex = 11;
            this.Abort_Button.Text = "Abort";
            this.Abort_Button.UseVisualStyleBackColor = true;
            this.Abort_Button.Visible = false;
            this.Abort_Button.Click += new System.EventHandler(this.Abbrechen_Button_Click);
            // 
            // upper_pbar
            // 
            this.upper_pbar.Location = new System.Drawing.Point(69, 238);
            this.upper_pbar.Name = "upper_pbar";
            this.upper_pbar.Size = new System.Drawing.Size(399, 17);
            this.upper_pbar.Step = 1;
            this.upper_pbar.TabIndex = 13;
            this.upper_pbar.Visible = false;
            // 
            // label_load
            // 
            this.label_load.AutoSize = true;
            this.label_load.Location = new System.Drawing.Point(27, 125);
            this.label_load.Name = "label_load";
            this.label_load.Size = new System.Drawing.Size(87, 13);
            this.label_load.TabIndex = 15;
            this.label_load.Text = "Load if available:";
            // 
            // button_texture
            // 
            this.button_texture.AutoSize = true;
            this.button_texture.Checked = true;
            this.button_texture.CheckState = System.Windows.Forms.CheckState.Checked;
            this.button_texture.Location = new System.Drawing.Point(139, 125);
            this.button_texture.Name = "button_texture";
            this.button_texture.Size = new System.Drawing.Size(62, 17);
            this.button_texture.TabIndex = 16;
            this.button_texture.Text = "Texture";
            this.button_texture.UseVisualStyleBackColor = true;
            // 
            // button_df_color
            // 
            this.button_df_color.AutoSize = true;
            this.button_df_color.Checked = true;
            this.button_df_color.CheckState = System.Windows.Forms.CheckState.Checked;
            this.button_df_color.Location = new System.Drawing.Point(222, 125);
            this.button_df_color.Name = "button_df_color";
            this.button_df_color.Size = new System.Drawing.Size(85, 17);
            this.button_df_color.TabIndex = 17;
            this.button_df_color.Text = "Diffuse color";
            this.button_df_color.UseVisualStyleBackColor = true;
            // 
            // button_reliefFeature
            // 
            this.button_reliefFeature.AutoSize = true;
            this.button_reliefFeature.Checked = true;
            this.button_reliefFeature.CheckState = System.Windows.Forms.CheckState.Checked;
            this.button_reliefFeature.Location = new System.Drawing.Point(323, 125);
            this.button_reliefFeature.Name = "button_reliefFeature";
            this.button_reliefFeature.Size = new System.Drawing.Size(89, 17);
            this.button_reliefFeature.TabIndex = 18;
            this.button_reliefFeature.Text = "Relief feature";
            this.button_reliefFeature.UseVisualStyleBackColor = true;
            // 
            // label_MelnoNo_input
            // 
            this.label_MelnoNo_input.AutoSize = true;
            this.label_MelnoNo_input.Location = new System.Drawing.Point(41, 30);
            this.label_MelnoNo_input.Name = "label_MelnoNo_input";
            this.label_MelnoNo_input.Size = new System.Drawing.Size(73, 13);
            this.label_MelnoNo_input.TabIndex = 19;
            this.label_MelnoNo_input.Text = "MelnoNo input";
            // 
            // label_Skp_Output
            // 
            this.label_Skp_Output.AutoSize = true;
            this.label_Skp_Output.Location = new System.Drawing.Point(27, 66);
            this.label_Skp_Output.Name = "label_Skp_Output";
            this.label_Skp_Output.Size = new System.Drawing.Size(88, 13);
            this.label_Skp_Output.TabIndex = 19;
            this.label_Skp_Output.Text = "SketchUp output";
            // 
            // button_create_log
            // 
            this.button_create_log.AutoSize = true;
            this.button_create_log.Checked = true;
            this.button_create_log.CheckState = System.Windows.Forms.CheckState.Checked;
            this.button_create_log.Location = new System.Drawing.Point(139, 89);
            this.button_create_log.Name = "button_create_log";
            this.button_create_log.Size = new System.Drawing.Size(90, 17);
            this.button_create_log.TabIndex = 20;
            this.button_create_log.Text = "Create log file";
            this.button_create_log.UseVisualStyleBackColor = true;
            // 
            // button_default_SkpFileName
            // 
            this.button_default_SkpFileName.AutoSize = true;
            this.button_default_SkpFileName.Checked = true;
            this.button_default_SkpFileName.CheckState = System.Windows.Forms.CheckState.Checked;
            this.button_default_SkpFileName.Location = new System.Drawing.Point(254, 89);
            this.button_default_SkpFileName.Name = "button_default_SkpFileName";
            this.button_default_SkpFileName.Size = new System.Drawing.Size(154, 17);
            this.button_default_SkpFileName.TabIndex = 21;
            this.button_default_SkpFileName.Text = "Create default skp filename";
            this.button_default_SkpFileName.UseVisualStyleBackColor = true;
            // 
            // label_upperBar_current
            // 
            this.label_upperBar_current.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_upperBar_current.Location = new System.Drawing.Point(6, 242);
            this.label_upperBar_current.Name = "label_upperBar_current";
            this.label_upperBar_current.Size = new System.Drawing.Size(57, 13);
            this.label_upperBar_current.TabIndex = 22;
            this.label_upperBar_current.Text = "0";
            this.label_upperBar_current.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_upperBar_max
            // 
            this.label_upperBar_max.AutoSize = true;
            this.label_upperBar_max.Location = new System.Drawing.Point(474, 242);
            this.label_upperBar_max.Name = "label_upperBar_max";
            this.label_upperBar_max.Size = new System.Drawing.Size(14, 13);
            this.label_upperBar_max.TabIndex = 23;
            this.label_upperBar_max.Text = "X";
            this.label_upperBar_max.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_lowerBar_current
            // 
            this.label_lowerBar_current.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_lowerBar_current.Location = new System.Drawing.Point(6, 265);
            this.label_lowerBar_current.Name = "label_lowerBar_current";
            this.label_lowerBar_current.Size = new System.Drawing.Size(57, 13);
            this.label_lowerBar_current.TabIndex = 24;
            this.label_lowerBar_current.Text = "0";
            this.label_lowerBar_current.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_lowerBar_max
            // 
            this.label_lowerBar_max.AutoSize = true;
            this.label_lowerBar_max.Location = new System.Drawing.Point(474, 265);
            this.label_lowerBar_max.Name = "label_lowerBar_max";
            this.label_lowerBar_max.Size = new System.Drawing.Size(14, 13);
            this.label_lowerBar_max.TabIndex = 25;
            this.label_lowerBar_max.Text = "X";
            this.label_lowerBar_max.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SKPWriterGUI
            // 
            this.AcceptButton = this.Convert_Button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.Abort_Button;
            this.ClientSize = new System.Drawing.Size(540, 333);
            this.Controls.Add(this.label_lowerBar_max);
            this.Controls.Add(this.label_lowerBar_current);
            this.Controls.Add(this.label_upperBar_max);
            this.Controls.Add(this.label_upperBar_current);
            this.Controls.Add(this.button_default_SkpFileName);
            this.Controls.Add(this.button_create_log);
            this.Controls.Add(this.label_Skp_Output);
            this.Controls.Add(this.label_MelnoNo_input);
            this.Controls.Add(this.button_reliefFeature);
            this.Controls.Add(this.button_df_color);
            this.Controls.Add(this.button_texture);
            this.Controls.Add(this.label_load);
            this.Controls.Add(this.upper_pbar);
            this.Controls.Add(this.Abort_Button);
            this.Controls.Add(this.InfoLabel);
            this.Controls.Add(this.lower_pbar);
            this.Controls.Add(this.Output_Button);
            this.Controls.Add(this.xmlFile);
            this.Controls.Add(this.Source_Button);
            this.Controls.Add(this.skpFileName);
            this.Controls.Add(this.Convert_Button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SKPWriterGUI";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SKPWriter";
            this.Load += new System.EventHandler(this.SKPWriterGUI_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SKPWriterGUI_Closed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion

    }
}
