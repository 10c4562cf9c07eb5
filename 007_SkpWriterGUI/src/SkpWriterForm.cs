/*
 * Main window of a converter that takes XML or GML input, either one file or every .xml and .gml
 * file in a folder, and writes SKP output through a ConversionWorker. Button clicks check the
 * paths, then pass them with the texture, diffuse colour, relief, log and length-unit options to
 * the worker's Start or StartBatch. The worker reports back through events, and each handler moves
 * itself onto the UI thread before it touches controls. The start event locks the input and output
 * groups, the success and failure events unlock them, and the form refuses to close while the
 * worker runs. Control values are restored from application settings in the constructor and saved
 * when the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using MelnoNo.FeedbackClient;
using MelnoNo.Shared;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_Forms;
using MelnoNo.UpdateClient;
using SkpWriterGUI.Properties;

namespace SkpWriterGUI
{
    /// <summary>
    /// The designer layout comes from InitializeComponent; everything the form does at runtime
    /// comes from the worker events and the control handlers below.
    /// </summary>
    public class SkpWriterForm : TemplateDialogForm
    {
        private IContainer components;

        private Button _btnConvert;
        private TextBox _textOutput;
        private Button _btnBrowseInput;
        private TextBox _textInput;
        private Button _btnBrowseOutput;
        public ProgressBar _pgOverall;
        private Label _lblStatus;
        private Button _btnCancel;
        public ProgressBar _pgProcess;
        private Label _lblInputFilter;
        private CheckBox _checkProcessTextures;
        private CheckBox _checkProcessDiffuseColor;
        private CheckBox _checkProcessRelief;
        private CheckBox _checkCreateLog;
        private CheckBox _checkUseDefaultFilename;
        private Label _lblProcessProgressCurrent;
        /// <summary>
        /// The two max labels show the bar maximums, or "X" after a reset until the worker
        /// announces a new maximum.
        /// </summary>
        private Label _lblProcessProgressMax;
        private Label _lblOverallProgressCurrent;
        private Label _lblOverallProgressMax;
        private MenuStrip _stripMainMenu;
        private ToolStripMenuItem _menuFile;
        private ToolStripMenuItem _itemExit;
        private ToolStripMenuItem _menuHelp;
        private ToolStripMenuItem _itemUpdates;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem _itemFeedback;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem _itemInfo;
        private GroupBox _grpInput;
        private GroupBox _grpOutput;
        private Label _lblOutputOptions;
        private GroupBox _grpStatus;
        private Label _lblStatusDetails;
        private ComboBox _cmbLengthUnit;
        private Label _lblLengthUnit;

        /// <summary>
        /// Static, so each constructor call overwrites the values shared by all instances; they
        /// feed the worker, the feedback form and the about form.
        /// </summary>
        private static string Version;
        private static int Build;
        /// <summary>
        /// Created once in the constructor. Its events are the only way progress and results reach
        /// this form, and its IsRunning flag gates Convert, Cancel and closing.
        /// </summary>
        private readonly ConversionWorker _worker;
        /// <summary>
        /// Product name passed to the feedback and about forms.
        /// </summary>
        private static readonly string Product = "Import";

        /// <summary>
        /// Release the used ressources.
        /// </summary>
        /// <param name="disposing">true, if items should be released.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only during explicit disposal, then lets the base
            // form release its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize the GUI.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SkpWriterForm));
            this._btnConvert = new System.Windows.Forms.Button();
            this._textOutput = new System.Windows.Forms.TextBox();
            this._btnBrowseInput = new System.Windows.Forms.Button();
            this._textInput = new System.Windows.Forms.TextBox();
            this._btnBrowseOutput = new System.Windows.Forms.Button();
            this._pgOverall = new System.Windows.Forms.ProgressBar();
            this._lblStatus = new System.Windows.Forms.Label();
            this._btnCancel = new System.Windows.Forms.Button();
            this._pgProcess = new System.Windows.Forms.ProgressBar();
            this._lblInputFilter = new System.Windows.Forms.Label();
            this._checkProcessTextures = new System.Windows.Forms.CheckBox();
            this._checkProcessDiffuseColor = new System.Windows.Forms.CheckBox();
            this._checkProcessRelief = new System.Windows.Forms.CheckBox();
            this._checkCreateLog = new System.Windows.Forms.CheckBox();
            this._checkUseDefaultFilename = new System.Windows.Forms.CheckBox();
            this._lblProcessProgressCurrent = new System.Windows.Forms.Label();
            this._lblProcessProgressMax = new System.Windows.Forms.Label();
            this._lblOverallProgressCurrent = new System.Windows.Forms.Label();
            this._lblOverallProgressMax = new System.Windows.Forms.Label();
            this._stripMainMenu = new System.Windows.Forms.MenuStrip();
            this._menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this._itemExit = new System.Windows.Forms.ToolStripMenuItem();
            this._menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this._itemUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this._itemFeedback = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this._itemInfo = new System.Windows.Forms.ToolStripMenuItem();
            this._grpInput = new System.Windows.Forms.GroupBox();
            this._grpOutput = new System.Windows.Forms.GroupBox();
            this._lblLengthUnit = new System.Windows.Forms.Label();
            this._cmbLengthUnit = new System.Windows.Forms.ComboBox();
            this._lblOutputOptions = new System.Windows.Forms.Label();
            this._grpStatus = new System.Windows.Forms.GroupBox();
            this._lblStatusDetails = new System.Windows.Forms.Label();
            this._stripMainMenu.SuspendLayout();
            this._grpInput.SuspendLayout();
            this._grpOutput.SuspendLayout();
            this._grpStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnConvert
            // 
            this._btnConvert.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._btnConvert, "_btnConvert");
            this._btnConvert.Name = "_btnConvert";
            this._btnConvert.UseVisualStyleBackColor = true;
            this._btnConvert.Click += new System.EventHandler(this.OnConvertBtnClick);
            // 
            // _textOutput
            // 
            resources.ApplyResources(this._textOutput, "_textOutput");
            this._textOutput.Name = "_textOutput";
            // 
            // _btnBrowseInput
            // 
            resources.ApplyResources(this._btnBrowseInput, "_btnBrowseInput");
            this._btnBrowseInput.Name = "_btnBrowseInput";
            this._btnBrowseInput.UseVisualStyleBackColor = true;
            this._btnBrowseInput.Click += new System.EventHandler(this.OnBrowseInputBtnClick);
            // 
            // _textInput
            // 
            resources.ApplyResources(this._textInput, "_textInput");
            this._textInput.Name = "_textInput";
            this._textInput.TextChanged += new System.EventHandler(this.OnInputTextChanged);
            // 
            // _btnBrowseOutput
            // 
            resources.ApplyResources(this._btnBrowseOutput, "_btnBrowseOutput");
            this._btnBrowseOutput.Name = "_btnBrowseOutput";
            this._btnBrowseOutput.UseVisualStyleBackColor = true;
            this._btnBrowseOutput.Click += new System.EventHandler(this.OnBrowseOutputBtnClick);
            // 
            // _pgOverall
            // 
            resources.ApplyResources(this._pgOverall, "_pgOverall");
            this._pgOverall.Name = "_pgOverall";
            this._pgOverall.Step = 1;
            // 
            // _lblStatus
            // 
            resources.ApplyResources(this._lblStatus, "_lblStatus");
            this._lblStatus.Name = "_lblStatus";
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this.OnCancelBtnClick);
            // 
            // _pgProcess
            // 
            resources.ApplyResources(this._pgProcess, "_pgProcess");
            this._pgProcess.Name = "_pgProcess";
            this._pgProcess.Step = 1;
            // 
            // _lblInputFilter
            // 
            resources.ApplyResources(this._lblInputFilter, "_lblInputFilter");
            this._lblInputFilter.Name = "_lblInputFilter";
            // 
            // _checkProcessTextures
            // 
            resources.ApplyResources(this._checkProcessTextures, "_checkProcessTextures");
            this._checkProcessTextures.Checked = true;
            this._checkProcessTextures.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkProcessTextures.Name = "_checkProcessTextures";
            this._checkProcessTextures.UseVisualStyleBackColor = true;
            // 
            // _checkProcessDiffuseColor
            // 
            resources.ApplyResources(this._checkProcessDiffuseColor, "_checkProcessDiffuseColor");
            this._checkProcessDiffuseColor.Checked = true;
            this._checkProcessDiffuseColor.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkProcessDiffuseColor.Name = "_checkProcessDiffuseColor";
            this._checkProcessDiffuseColor.UseVisualStyleBackColor = true;
            // 
            // _checkProcessRelief
            // 
            resources.ApplyResources(this._checkProcessRelief, "_checkProcessRelief");
            this._checkProcessRelief.Checked = true;
            this._checkProcessRelief.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkProcessRelief.Name = "_checkProcessRelief";
            this._checkProcessRelief.UseVisualStyleBackColor = true;
            // 
            // _checkCreateLog
            // 
            this._checkCreateLog.Checked = true;
            this._checkCreateLog.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._checkCreateLog, "_checkCreateLog");
            this._checkCreateLog.Name = "_checkCreateLog";
            this._checkCreateLog.UseVisualStyleBackColor = true;
            // 
            // _checkUseDefaultFilename
            // 
            this._checkUseDefaultFilename.Checked = true;
            this._checkUseDefaultFilename.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._checkUseDefaultFilename, "_checkUseDefaultFilename");
            this._checkUseDefaultFilename.Name = "_checkUseDefaultFilename";
            this._checkUseDefaultFilename.UseVisualStyleBackColor = true;
            // 
            // _lblProcessProgressCurrent
            // 
            resources.ApplyResources(this._lblProcessProgressCurrent, "_lblProcessProgressCurrent");
            this._lblProcessProgressCurrent.Name = "_lblProcessProgressCurrent";
            // 
            // _lblProcessProgressMax
            // 
            resources.ApplyResources(this._lblProcessProgressMax, "_lblProcessProgressMax");
            this._lblProcessProgressMax.Name = "_lblProcessProgressMax";
            // 
            // _lblOverallProgressCurrent
            // 
            resources.ApplyResources(this._lblOverallProgressCurrent, "_lblOverallProgressCurrent");
            this._lblOverallProgressCurrent.Name = "_lblOverallProgressCurrent";
            // 
            // _lblOverallProgressMax
            // 
            resources.ApplyResources(this._lblOverallProgressMax, "_lblOverallProgressMax");
            this._lblOverallProgressMax.Name = "_lblOverallProgressMax";
            // 
            // _stripMainMenu
            // 
            this._stripMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._menuFile,
            this._menuHelp});
            resources.ApplyResources(this._stripMainMenu, "_stripMainMenu");
            this._stripMainMenu.Name = "_stripMainMenu";
            // 
            // _menuFile
            // 
            this._menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._itemExit});
            this._menuFile.Name = "_menuFile";
            resources.ApplyResources(this._menuFile, "_menuFile");
            // 
            // _itemExit
            // 
            this._itemExit.Image = global::SkpWriterGUI.Properties.Resources.imgExit16;
            this._itemExit.Name = "_itemExit";
            resources.ApplyResources(this._itemExit, "_itemExit");
            this._itemExit.Click += new System.EventHandler(this.OnExitItemClick);
            // 
            // _menuHelp
            // 
            this._menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._itemUpdates,
            this.toolStripMenuItem2,
            this._itemFeedback,
            this.toolStripMenuItem1,
            this._itemInfo});
            this._menuHelp.Name = "_menuHelp";
            resources.ApplyResources(this._menuHelp, "_menuHelp");
            // 
            // _itemUpdates
            // 
            this._itemUpdates.Image = global::SkpWriterGUI.Properties.Resources.imgApplicationNew16;
            this._itemUpdates.Name = "_itemUpdates";
            resources.ApplyResources(this._itemUpdates, "_itemUpdates");
            this._itemUpdates.Click += new System.EventHandler(this.OnUpdatesItemClick);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // _itemFeedback
            // 
            this._itemFeedback.Image = global::SkpWriterGUI.Properties.Resources.imgMailForward16;
            this._itemFeedback.Name = "_itemFeedback";
            resources.ApplyResources(this._itemFeedback, "_itemFeedback");
            this._itemFeedback.Click += new System.EventHandler(this.OnFeedbackItemClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // _itemInfo
            // 
            this._itemInfo.Image = global::SkpWriterGUI.Properties.Resources.imgAbout16;
            this._itemInfo.Name = "_itemInfo";
            resources.ApplyResources(this._itemInfo, "_itemInfo");
            this._itemInfo.Click += new System.EventHandler(this.OnInfoItemClick);
            // 
            // _grpInput
            // 
            this._grpInput.Controls.Add(this._checkProcessTextures);
            this._grpInput.Controls.Add(this._textInput);
            this._grpInput.Controls.Add(this._checkProcessRelief);
            this._grpInput.Controls.Add(this._btnBrowseInput);
            this._grpInput.Controls.Add(this._checkProcessDiffuseColor);
            this._grpInput.Controls.Add(this._lblInputFilter);
            resources.ApplyResources(this._grpInput, "_grpInput");
            this._grpInput.Name = "_grpInput";
            this._grpInput.TabStop = false;
            // 
            // _grpOutput
            // 
            this._grpOutput.Controls.Add(this._lblLengthUnit);
            this._grpOutput.Controls.Add(this._cmbLengthUnit);
            this._grpOutput.Controls.Add(this._lblOutputOptions);
            this._grpOutput.Controls.Add(this._textOutput);
            this._grpOutput.Controls.Add(this._btnBrowseOutput);
            this._grpOutput.Controls.Add(this._checkUseDefaultFilename);
            this._grpOutput.Controls.Add(this._checkCreateLog);
            resources.ApplyResources(this._grpOutput, "_grpOutput");
            this._grpOutput.Name = "_grpOutput";
            this._grpOutput.TabStop = false;
            // 
            // _lblLengthUnit
            // 
            resources.ApplyResources(this._lblLengthUnit, "_lblLengthUnit");
            this._lblLengthUnit.Name = "_lblLengthUnit";
            // 
            // _cmbLengthUnit
            // 
            this._cmbLengthUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbLengthUnit.FormattingEnabled = true;
            resources.ApplyResources(this._cmbLengthUnit, "_cmbLengthUnit");
            this._cmbLengthUnit.Name = "_cmbLengthUnit";
            // 
            // _lblOutputOptions
            // 
            resources.ApplyResources(this._lblOutputOptions, "_lblOutputOptions");
            this._lblOutputOptions.Name = "_lblOutputOptions";
            // 
            // _grpStatus
            // 
            this._grpStatus.Controls.Add(this._lblStatusDetails);
            this._grpStatus.Controls.Add(this._pgProcess);
            this._grpStatus.Controls.Add(this._pgOverall);
            this._grpStatus.Controls.Add(this._lblOverallProgressMax);
            this._grpStatus.Controls.Add(this._lblOverallProgressCurrent);
            this._grpStatus.Controls.Add(this._lblProcessProgressMax);
            this._grpStatus.Controls.Add(this._lblProcessProgressCurrent);
            this._grpStatus.Controls.Add(this._lblStatus);
            resources.ApplyResources(this._grpStatus, "_grpStatus");
            this._grpStatus.Name = "_grpStatus";
            this._grpStatus.TabStop = false;
            // 
            // _lblStatusDetails
            // 
            resources.ApplyResources(this._lblStatusDetails, "_lblStatusDetails");
            this._lblStatusDetails.Name = "_lblStatusDetails";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._grpStatus);
            this.Controls.Add(this._grpOutput);
            this.Controls.Add(this._grpInput);
            this.Controls.Add(this._stripMainMenu);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnConvert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimizeBox = true;
            this.Name = "SkpWriterForm";
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClosed);
            this.Controls.SetChildIndex(this._btnConvert, 0);
            this.Controls.SetChildIndex(this._btnCancel, 0);
            this.Controls.SetChildIndex(this._stripMainMenu, 0);
            this.Controls.SetChildIndex(this._grpInput, 0);
            this.Controls.SetChildIndex(this._grpOutput, 0);
            this.Controls.SetChildIndex(this._grpStatus, 0);
            this._stripMainMenu.ResumeLayout(false);
            this._stripMainMenu.PerformLayout();
            this._grpInput.ResumeLayout(false);
            this._grpInput.PerformLayout();
            this._grpOutput.ResumeLayout(false);
            this._grpOutput.PerformLayout();
            this._grpStatus.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Creates a new GUI.
        /// </summary>
        public SkpWriterForm()
            : this("1.8", 5554)
        {
        }

        /// <summary>
        /// Creates a new GUI.
        /// </summary>
        /// <param name="strVersion">Version string</param>
        /// <param name="iBuild">Build number</param>
        public SkpWriterForm(string strVersion, int iBuild)
        {
            // Stored before the worker is created, because the worker receives them.
            Version = strVersion;
            Build = iBuild;
            _worker = new ConversionWorker(Version, Build);
            // Each of the seven worker events maps to one handler below; these handlers update
            // controls, so they rely on InitializeComponent having run by the time the worker
            // raises them.
            _worker.ConversionStarted += OnConversionStarted;
            _worker.ConversionSucceeded += OnConversionSucceeded;
            _worker.ConversionFailed += OnConversionFailed;
            _worker.StatusUpdate += OnStatusUpdated;
            _worker.StatusDetailsUpdate += OnStatusDetailsUpdated;
            _worker.OverallProgressUpdate += OnOverallProgressUpdated;
            _worker.ProcessProgressUpdate += OnProcessProgressUpdated;

            InitializeComponent();
            // Items are added after InitializeComponent, which creates the combo box. Index 0 is
            // inches and 1 is meters, the order that LoadState and SaveState assume when they
            // store SelectedIndex.
            _cmbLengthUnit.Items.Add(Resources.strLengthUnitInches);
            _cmbLengthUnit.Items.Add(Resources.strLengthUnitMeters);
            // Defaults to inches; LoadState then replaces this with the saved index, which must be
            // 0 or 1 because only two items exist.
            _cmbLengthUnit.SelectedIndex = 0;

            LoadState();
        }

        /// <summary>
        /// Loads the last GUI state.
        /// </summary>
        private void LoadState()
        {
            // Assigning the input text raises OnInputTextChanged, which may derive an output path;
            // the saved output is assigned afterwards, so it wins over the derived one.
            _textInput.Text = Settings.Default.xmlFile;
            _checkProcessTextures.Checked = Settings.Default.load_texture;
            _checkProcessDiffuseColor.Checked = Settings.Default.load_diffusecolor;
            _checkProcessRelief.Checked = Settings.Default.load_reliefFeature;
            _textOutput.Text = Settings.Default.skpFile;
            _checkUseDefaultFilename.Checked = Settings.Default.default_filename;
            _checkCreateLog.Checked = Settings.Default.create_logfile;
            _cmbLengthUnit.SelectedIndex = Settings.Default.lengthUnit;
        }

        /// <summary>
        /// Saves last GUI state
        /// </summary>
        private void SaveState()
        {
            Settings.Default.xmlFile = _textInput.Text;
            Settings.Default.skpFile = _textOutput.Text;
            Settings.Default.load_texture = _checkProcessTextures.Checked;
            Settings.Default.load_diffusecolor = _checkProcessDiffuseColor.Checked;
            Settings.Default.load_reliefFeature = _checkProcessRelief.Checked;
            Settings.Default.default_filename = _checkUseDefaultFilename.Checked;
            Settings.Default.create_logfile = _checkCreateLog.Checked;
            Settings.Default.lengthUnit = _cmbLengthUnit.SelectedIndex;
            // Persists the values to the user settings store; without this call the assignments
            // above would be lost at exit.
            Settings.Default.Save();
        }

        /// <summary>
        /// Displays the current process progress.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs for progress information.</param>
        private void OnProcessProgressUpdated(object sender, EventArgs<int> e)
        {
            // When called from the worker's thread, this re-posts the same handler with the same
            // arguments onto the UI thread through Invoke, which blocks the caller until the
            // control update is done.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs<int>>(OnProcessProgressUpdated), sender, e);
            }
            else
            {
                // The int encodes a command: 0 resets the bar and labels, -1 advances one step,
                // and any other value becomes the new maximum. Example: 12, then -1 three times,
                // gives Maximum 12 and Value 3, with labels "3" and "12".
                switch (e.Value)
                {
                    case 0:
                        _pgProcess.Value = 0;
                        _lblProcessProgressCurrent.Text = @"0";
                        // "X" marks an unknown maximum until the worker sends one.
                        _lblProcessProgressMax.Text = @"X";
                        break;

                    case -1:
                        // PerformStep adds Step, which InitializeComponent sets to 1, and does not
                        // go past Maximum.
                        _pgProcess.PerformStep();
                        _lblProcessProgressCurrent.Text = _pgProcess.Value.ToString();
                        break;

                    default:
                        _pgProcess.Maximum = e.Value;
                        _lblProcessProgressMax.Text = _pgProcess.Maximum.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Displays the current overall progress.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs for progress information.</param>
        private void OnOverallProgressUpdated(object sender, EventArgs<int> e)
        {
            // Same thread hop as OnProcessProgressUpdated.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs<int>>(OnOverallProgressUpdated), sender, e);
            }
            else
            {
                // Same 0 / -1 / maximum protocol as the process bar, applied to the overall bar
                // and its labels.
                switch (e.Value)
                {
                    case 0:
                        _pgOverall.Value = 0;
                        _lblOverallProgressCurrent.Text = @"0";
                        _lblOverallProgressMax.Text = @"X";
                        break;

                    case -1:
                        _pgOverall.PerformStep();
                        _lblOverallProgressCurrent.Text = _pgOverall.Value.ToString();
                        break;

                    default:
                        _pgOverall.Maximum = e.Value;
                        _lblOverallProgressMax.Text = _pgOverall.Maximum.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// Display updates details.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs for status details.</param>
        private void OnStatusDetailsUpdated(object sender, EventArgs<string> e)
        {
            // Marshals to the UI thread, then shows the detail text as given.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs<string>>(OnStatusDetailsUpdated), sender, e);
            }
            else
            {
                _lblStatusDetails.Text = e.Value;
            }
        }

        /// <summary>
        /// Display updated status.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs for status.</param>
        private void OnStatusUpdated(object sender, EventArgs<string> e)
        {
            // Marshals to the UI thread, then shows the status text as given.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs<string>>(OnStatusUpdated), sender, e);
            }
            else
            {
                _lblStatus.Text = e.Value;
            }
        }

        /// <summary>
        /// Display an error message in case conversion has failed.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs for exception.</param>
        private void OnConversionFailed(object sender, EventArgs<Exception> e)
        {
            // Uses BeginInvoke, unlike the other handlers, so the worker thread continues without
            // waiting; the message boxes below then run on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<EventArgs<Exception>>(OnConversionFailed), sender, e);
            }
            else
            {
                // Re-enables input, output and Convert and disables Cancel, the reverse of
                // OnConversionStarted.
                _grpInput.Enabled = _grpOutput.Enabled = true;
                _btnConvert.Enabled = true;
                _btnCancel.Enabled = false;
                // The handlers are called directly because this code already runs on the UI
                // thread; the value 0 resets both bars and their labels.
                OnProcessProgressUpdated(this, new EventArgs<int>(0));
                OnOverallProgressUpdated(this, new EventArgs<int>(0));
                OnStatusUpdated(this, new EventArgs<string>("Idle"));
                OnStatusDetailsUpdated(this, new EventArgs<string>("Idle"));

                // Shows only the exception's Message text.
                TemplateMessageBox.ShowDialog(this, Resources.strConversionFailed, e.Value.Message, SystemIcons.Error,
                                              MessageBoxButtons.OK);
                // The log prompt appears only when the worker reports a non-empty log filename.
                if (!string.IsNullOrEmpty(_worker.LogFilename))
                {
                    if (TemplateMessageBox.ShowDialog(this, Resources.strQuestion, Resources.strViewLogQuestion,
                                                      SystemIcons.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        // Process.Start on a file path opens the file with its associated program.
                        System.Diagnostics.Process.Start(_worker.LogFilename);
                    }
                }
            }
        }

        /// <summary>
        /// Display message and offer to open log and SKP file in case conversion was successful.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs for status message.</param>
        private void OnConversionSucceeded(object sender, EventArgs<string> e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler<EventArgs<string>>(OnConversionSucceeded), sender, e);
            }
            else
            {
                // Same unlock and reset sequence as in OnConversionFailed.
                _grpInput.Enabled = _grpOutput.Enabled = true;
                _btnConvert.Enabled = true;
                _btnCancel.Enabled = false;
                OnProcessProgressUpdated(this, new EventArgs<int>(0));
                OnOverallProgressUpdated(this, new EventArgs<int>(0));
                OnStatusUpdated(this, new EventArgs<string>("Idle"));
                OnStatusDetailsUpdated(this, new EventArgs<string>("Idle"));

                // In batch mode only the summary message is shown, through Show. The log and
                // output prompts below are for a single run, where _textOutput names the one
                // written file.
                if (_worker.IsBatchMode)
                {
                    TemplateMessageBox.Show(this, Resources.strConversionSuccessful,
                                            e.Value, SystemIcons.Information, MessageBoxButtons.OK);
                }
                else
                {
                    TemplateMessageBox.ShowDialog(this, Resources.strConversionSuccessful,
                                                  e.Value, SystemIcons.Information, MessageBoxButtons.OK);

                    if (!string.IsNullOrEmpty(_worker.LogFilename))
                    {
                        if (TemplateMessageBox.ShowDialog(this, Resources.strQuestion, Resources.strViewLogQuestion,
                                                          SystemIcons.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            System.Diagnostics.Process.Start(_worker.LogFilename);
                        }
                    }

                    // Offers to open the result only if the output path exists as a file.
                    if (File.Exists(_textOutput.Text))
                    {
                        if (TemplateMessageBox.ShowDialog(this, Resources.strQuestion, Resources.strViewSkpQuestion,
                                                          SystemIcons.Question, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            System.Diagnostics.Process.Start(_textOutput.Text);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes everything to initiate future messaging.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnConversionStarted(object sender, EventArgs e)
        {
            // Locks the path and option controls and enables Cancel while the worker runs, so the
            // settings cannot change in the middle of a conversion.
            if (InvokeRequired)
            {
                Invoke(new EventHandler(OnConversionStarted), sender, e);
            }
            else
            {
                _grpInput.Enabled = _grpOutput.Enabled = false;
                _btnConvert.Enabled = false;
                _btnCancel.Enabled = true;
            }
        }

        /// <summary>
        /// Attempts to launch the conversion session.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnConvertBtnClick(object sender, EventArgs e)
        {
            // Clicks while the worker is running do nothing.
            if (!_worker.IsRunning)
            {
                // Both paths must be non-empty before any mode is chosen.
                if (string.IsNullOrEmpty(_textInput.Text) || string.IsNullOrEmpty(_textOutput.Text))
                {
                    TemplateMessageBox.ShowDialog(this, Resources.strInputError, Resources.strInputOutputMissing,
                                                  SystemIcons.Error, MessageBoxButtons.OK);
                }
                else
                {
                    // A trailing separator selects batch mode: for "C:\data\" the directory is
                    // "C:\data" and the file name is empty.
                    string inputDir = Path.GetDirectoryName(_textInput.Text);
                    string inputFile = Path.GetFileNameWithoutExtension(_textInput.Text);
                    if (string.IsNullOrEmpty(inputFile) && !string.IsNullOrEmpty(inputDir))
                    {
                        // In batch mode the output must also be a folder path with no file name,
                        // such as "C:\out\"; "C:\out\a.skp" is rejected.
                        if (!string.IsNullOrEmpty(Path.GetFileNameWithoutExtension(_textOutput.Text)))
                        {
                            TemplateMessageBox.ShowDialog(this, Resources.strBatchMode, Resources.strOutputIsNotDirectory,
                                                          SystemIcons.Error,
                                                          MessageBoxButtons.OK);
                        }
                        else
                        {
                            // Lists only the folder's top-level files, then removes in place every
                            // entry whose extension is not .xml or .gml in any letter case. Here i
                            // advances only when an entry is kept, because RemoveAt shifts the
                            // next entry into slot i. Example: a.xml, b.txt and C.GML leave a.xml
                            // and C.GML.
                            List<string> files = new List<string>(Directory.GetFiles(inputDir));
                            int i = 0;
                            while (i < files.Count)
                            {
                                string ext = Path.GetExtension(files[i]);
                                if (string.IsNullOrEmpty(ext) || (ext.ToLower() != ".xml" && ext.ToLower() != ".gml"))
                                {
                                    files.RemoveAt(i);
                                }
                                else
                                {
                                    ++i;
                                }
                            }

                            // The file count is put in front of the question text; answering Yes
                            // starts the batch with the filtered list.
                            if (TemplateMessageBox.ShowDialog(this, Resources.strBatchMode,
                                                              files.Count + Resources.strBatchQuestion, SystemIcons.Question,
                                                              MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                // The last argument is true only when the selected unit equals the
                                // meters string; anything else means inches.
                                _worker.StartBatch(files.ToArray(), _textOutput.Text, _checkProcessTextures.Checked,
                                                   _checkProcessDiffuseColor.Checked,
                                                   _checkProcessRelief.Checked, _checkCreateLog.Checked,
                                                   (string)_cmbLengthUnit.SelectedItem == Resources.strLengthUnitMeters);
                            }
                        }
                    }
                    else
                    {
                        // Single-file mode requires the input file to exist.
                        if (!File.Exists(_textInput.Text))
                        {
                            TemplateMessageBox.ShowDialog(this, Resources.strInputError, Resources.strInputNotFound,
                                                          SystemIcons.Error, MessageBoxButtons.OK);
                        }
                        else
                        {
                            // An existing output is overwritten only after the user answers Yes;
                            // any other answer returns without starting.
                            if (File.Exists(_textOutput.Text) && TemplateMessageBox.ShowDialog(this, Resources.strQuestion, Resources.strOutputExists,
                                                              SystemIcons.Question, MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                return;
                            }

                            // The controls are not locked here but when the worker raises
                            // ConversionStarted.
                            _worker.Start(_textInput.Text, _textOutput.Text, _checkProcessTextures.Checked,
                                          _checkProcessDiffuseColor.Checked,
                                          _checkProcessRelief.Checked, _checkCreateLog.Checked,
                                          (string) _cmbLengthUnit.SelectedItem == Resources.strLengthUnitMeters);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks if the current action should be aborted or not.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnCancelBtnClick(object sender, EventArgs e)
        {
            // Cancel has an effect only during a run, and only after the user confirms.
            if (_worker.IsRunning)
            {
                if (TemplateMessageBox.ShowDialog(this, Resources.strQuestion, Resources.strCancelQuestion,
                                                  SystemIcons.Question, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }

                _worker.Stop();
            }
        }

        /// <summary>
        /// Fills in a default output filename.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnInputTextChanged(object sender, EventArgs e)
        {
            // Derives the output path only while the default-filename box is checked; when it is
            // cleared, the output text is left alone.
            if (!string.IsNullOrEmpty(_textInput.Text) && _checkUseDefaultFilename.Checked)
            {
                // Exceptions from the Path calls, such as those for characters not allowed in a
                // path while the user is typing, are swallowed and leave the output unchanged.
                try
                {
                    // Example: "C:\data\city.gml" gives "C:\data\city.skp", and "C:\data\" gives
                    // "C:\data\", the folder form that OnConvertBtnClick treats as batch output. A
                    // bare name with no directory changes nothing.
                    string dir = Path.GetDirectoryName(_textInput.Text);
                    if (!string.IsNullOrEmpty(dir))
                    {
                        string filename = Path.GetFileNameWithoutExtension(_textInput.Text);
                        if (string.IsNullOrEmpty(filename))
                        {
                            _textOutput.Text = dir + "\\";
                        }
                        else
                        {
                            _textOutput.Text = Path.Combine(dir, filename + ".skp");
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Let user choose input source.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnBrowseInputBtnClick(object sender, EventArgs e)
        {
            // Picking a file sets _textInput, which triggers OnInputTextChanged. The dialog
            // returns single files, so a batch folder path has to be typed into the text box.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Resources.strInputFilter;
            
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _textInput.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Let user choose where to save output file.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnBrowseOutputBtnClick(object sender, EventArgs e)
        {
            // Sets the output path directly; OnInputTextChanged can later overwrite it if the
            // input changes while the default-filename box is checked.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = Resources.strOutputFilter;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _textOutput.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Prohibits editor from being closed while conversion process is running.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels every close request, including the one from Exit, while the worker runs; the
            // user must cancel the run or wait for it to end.
            e.Cancel = _worker.IsRunning;
        }

        /// <summary>
        /// Save editor state once closed.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnClosed(object sender, FormClosedEventArgs e)
        {
            // Saving on FormClosed means the state is stored only for a close that OnClosing did
            // not cancel.
            SaveState();
        }

        /// <summary>
        /// Closes the program.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnExitItemClick(object sender, EventArgs e)
        {
            // Mono's Application.Exit raises no FormClosed, so the window is closed first to save the state.
            Close();
            Application.Exit();
        }

        /// <summary>
        /// Opens update form.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnUpdatesItemClick(object sender, EventArgs e)
        {
            // The update form receives the product name read from the assembly attributes, not
            // Product.
            UpdateForm frmUpdate = new UpdateForm(false, Tools.GetAssemblyProduct(Assembly.GetExecutingAssembly()), false);
            frmUpdate.ShowDialog(this);
        }

        /// <summary>
        /// Opens feedback form.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnFeedbackItemClick(object sender, EventArgs e)
        {
            // Build is narrowed to Int16: 5554 fits, but a value above 32767 makes Convert.ToInt16
            // throw OverflowException.
            FeedbackForm frmFeedback = new FeedbackForm(Product, Version, Convert.ToInt16(Build), false);
            frmFeedback.ShowDialog(this);
        }

        /// <summary>
        /// Opens help manual (PDF).
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnManualItemClick(object sender, EventArgs e)
        {
            string strManualFilename = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) +
                                   "\\SkpWriter.pdf";

            if (File.Exists(strManualFilename))
            {
                System.Diagnostics.Process.Start(strManualFilename);
            }
        }

        /// <summary>
        /// Shows changelog.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnChangelogItemClick(object sender, EventArgs e)
        {
            ChangelogForm frm = new ChangelogForm();
            frm.ShowDialog(this);
        }

        /// <summary>
        /// Shows additional information.
        /// </summary>
        /// <param name="sender">Object that triggered the event.</param>
        /// <param name="e">EventArgs.</param>
        private void OnInfoItemClick(object sender, EventArgs e)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string strCopyright = Tools.GetAssemblyCopyright(assembly);
            string strCompany = Tools.GetAssemblyCompany(assembly);
            string strDescription = Tools.GetAssemblyDescription(assembly);
            AboutForm frm = new AboutForm(Product, Version, strCopyright, strCompany, strDescription, Convert.ToInt16(Build), Resources.imgLogo, "http://www.product-site.example");
            frm.ShowDialog(this);
        }
    }
}
