/*
 * Shows a Windows Forms feedback dialog, validates what the user enters and posts it as XML over
 * HTTP together with details about the machine. The constructor pre-fills the product fields and
 * the saved sender settings. Loading the form starts a worker thread that queries system
 * information and hands it back to the UI thread. Both that handler and the Send handler write
 * into the same message object. Closing the form saves the sender's name, mail and report type for
 * the next session.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using MelnoNo.FeedbackClient.XML;
using MelnoNo.Shared.XML;
using MelnoNo.FeedbackClient.Properties;
using MelnoNo.Shared.Common_Classes;
using MelnoNo.Shared.Common_XML;
using MelnoNo.Shared.Common_Forms;
using MelnoNo.Shared;
using SystemInformation = MelnoNo.Shared.XML.SystemInformation;

namespace MelnoNo.FeedbackClient
{
    public class FeedbackForm : TemplateDialogForm
    {
        #region Local Forms Design

        //---> Containers
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox m_boxDetails;
        private System.Windows.Forms.GroupBox m_boxInformation;

        //---> Buttons
        private System.Windows.Forms.Button m_btnSend;

        //---> Labels
        private System.Windows.Forms.Label m_lblProduct;
        private System.Windows.Forms.TextBox m_txtOS;
        private System.Windows.Forms.TextBox m_txtProcessor;
        private System.Windows.Forms.TextBox m_txtMemory;
        private System.Windows.Forms.TextBox m_txtDisplay;
        private System.Windows.Forms.Label m_lblOS;
        private System.Windows.Forms.Label m_lblProcessor;
        private System.Windows.Forms.Label m_lblMemory;
        private System.Windows.Forms.TextBox m_txtProduct;
        private System.Windows.Forms.TextBox m_txtBuild;
        private System.Windows.Forms.Label m_lblBuild;
        private System.Windows.Forms.TextBox m_txtVersion;
        private System.Windows.Forms.Label m_lblVersion;
        private System.Windows.Forms.Label m_lblRuntime;
        private System.Windows.Forms.Label m_lblDisplay;
        private System.Windows.Forms.TextBox m_txtRuntime;
        private System.Windows.Forms.TextBox m_txtDescription;
        private System.Windows.Forms.Label m_lblDescription;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label m_lblInformation;
        private System.Windows.Forms.Label m_lblName;
        private System.Windows.Forms.Label m_lblTagline;
        private System.Windows.Forms.Label m_lblHint;
        private System.Windows.Forms.TextBox m_txtName;
        private System.Windows.Forms.ComboBox m_cmbType;
        private System.Windows.Forms.Label m_lblType;
        private System.Windows.Forms.TextBox m_txtMail;
        private System.Windows.Forms.Label m_lblMail;
        private System.Windows.Forms.TextBox m_txtTagline;
        private System.Windows.Forms.Button m_btnProxy;

        #endregion Local Forms Design

        /// <summary>
        /// Created once per form and filled in two stages: UpdateSystemInfo sets its
        /// SystemInformation, and OnSendBtnClick sets every other field just before it is
        /// serialized.
        /// </summary>
        private readonly CompactFeedbackMessage m_msgFeedback;
        private readonly NetworkCredential m_crdRequest;
        /// <summary>
        /// Stays null unless the exception-taking constructor is used; OnFormLoad checks it to
        /// switch the dialog into error-report mode.
        /// </summary>
        private readonly Exception m_exError;

        private const string MailRegExPattern = "^[\\w\\.-]{1,}@[\\w\\.-]{2,}\\.\\w{2,}$";

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Local Forms Design, Painting and Initializing

        /// <summary>
        /// Layout, texts and positions come from the form's resource file via ApplyResources;
        /// besides building controls this wires the Send, Proxy, Load and FormClosing handlers that
        /// drive the rest of the class.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FeedbackForm));
            m_boxDetails = new System.Windows.Forms.GroupBox();
            m_txtBuild = new System.Windows.Forms.TextBox();
            m_lblBuild = new System.Windows.Forms.Label();
            m_txtVersion = new System.Windows.Forms.TextBox();
            m_txtProduct = new System.Windows.Forms.TextBox();
            m_lblVersion = new System.Windows.Forms.Label();
            m_lblProduct = new System.Windows.Forms.Label();
            m_boxInformation = new System.Windows.Forms.GroupBox();
            m_lblHint = new System.Windows.Forms.Label();
            m_lblInformation = new System.Windows.Forms.Label();
            m_lblRuntime = new System.Windows.Forms.Label();
            m_lblDisplay = new System.Windows.Forms.Label();
            m_txtRuntime = new System.Windows.Forms.TextBox();
            m_txtDisplay = new System.Windows.Forms.TextBox();
            m_lblMemory = new System.Windows.Forms.Label();
            m_txtMemory = new System.Windows.Forms.TextBox();
            m_lblOS = new System.Windows.Forms.Label();
            m_lblProcessor = new System.Windows.Forms.Label();
            m_txtOS = new System.Windows.Forms.TextBox();
            m_txtProcessor = new System.Windows.Forms.TextBox();
            panel1 = new System.Windows.Forms.Panel();
            m_btnSend = new System.Windows.Forms.Button();
            m_txtDescription = new System.Windows.Forms.TextBox();
            m_lblDescription = new System.Windows.Forms.Label();
            m_lblName = new System.Windows.Forms.Label();
            m_lblTagline = new System.Windows.Forms.Label();
            m_txtName = new System.Windows.Forms.TextBox();
            m_cmbType = new System.Windows.Forms.ComboBox();
            m_lblType = new System.Windows.Forms.Label();
            m_txtMail = new System.Windows.Forms.TextBox();
            m_lblMail = new System.Windows.Forms.Label();
            m_txtTagline = new System.Windows.Forms.TextBox();
            m_btnProxy = new System.Windows.Forms.Button();
            m_boxDetails.SuspendLayout();
            m_boxInformation.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_boxDetails
            // 
            m_boxDetails.AccessibleDescription = null;
            m_boxDetails.AccessibleName = null;
            resources.ApplyResources(m_boxDetails, "m_boxDetails");
            m_boxDetails.BackgroundImage = null;
            m_boxDetails.Controls.Add(m_txtBuild);
            m_boxDetails.Controls.Add(m_lblBuild);
            m_boxDetails.Controls.Add(m_txtVersion);
            m_boxDetails.Controls.Add(m_txtProduct);
            m_boxDetails.Controls.Add(m_lblVersion);
            m_boxDetails.Controls.Add(m_lblProduct);
            m_boxDetails.Font = null;
            m_boxDetails.Name = "m_boxDetails";
            m_boxDetails.TabStop = false;
            // 
            // m_txtBuild
            // 
            m_txtBuild.AccessibleDescription = null;
            m_txtBuild.AccessibleName = null;
            resources.ApplyResources(m_txtBuild, "m_txtBuild");
            m_txtBuild.BackgroundImage = null;
            m_txtBuild.Font = null;
            m_txtBuild.Name = "m_txtBuild";
            m_txtBuild.ReadOnly = true;
            m_txtBuild.TabStop = false;
            // 
            // m_lblBuild
            // 
            m_lblBuild.AccessibleDescription = null;
            m_lblBuild.AccessibleName = null;
            resources.ApplyResources(m_lblBuild, "m_lblBuild");
            m_lblBuild.Font = null;
            m_lblBuild.Name = "m_lblBuild";
            // 
            // m_txtVersion
            // 
            m_txtVersion.AccessibleDescription = null;
            m_txtVersion.AccessibleName = null;
            resources.ApplyResources(m_txtVersion, "m_txtVersion");
            m_txtVersion.BackgroundImage = null;
            m_txtVersion.Font = null;
            m_txtVersion.Name = "m_txtVersion";
            m_txtVersion.ReadOnly = true;
            m_txtVersion.TabStop = false;
            // 
            // m_txtProduct
            // 
            m_txtProduct.AccessibleDescription = null;
            m_txtProduct.AccessibleName = null;
            resources.ApplyResources(m_txtProduct, "m_txtProduct");
            m_txtProduct.BackgroundImage = null;
            m_txtProduct.Font = null;
            m_txtProduct.Name = "m_txtProduct";
            m_txtProduct.ReadOnly = true;
            m_txtProduct.TabStop = false;
            // 
            // m_lblVersion
            // 
            m_lblVersion.AccessibleDescription = null;
            m_lblVersion.AccessibleName = null;
            resources.ApplyResources(m_lblVersion, "m_lblVersion");
            m_lblVersion.Font = null;
            m_lblVersion.Name = "m_lblVersion";
            // 
            // m_lblProduct
            // 
            m_lblProduct.AccessibleDescription = null;
            m_lblProduct.AccessibleName = null;
            resources.ApplyResources(m_lblProduct, "m_lblProduct");
            m_lblProduct.Font = null;
            m_lblProduct.Name = "m_lblProduct";
            // 
            // m_boxInformation
            // 
            m_boxInformation.AccessibleDescription = null;
            m_boxInformation.AccessibleName = null;
            resources.ApplyResources(m_boxInformation, "m_boxInformation");
            m_boxInformation.BackgroundImage = null;
            m_boxInformation.Controls.Add(m_lblHint);
            m_boxInformation.Controls.Add(m_lblInformation);
            m_boxInformation.Controls.Add(m_lblRuntime);
            m_boxInformation.Controls.Add(m_lblDisplay);
            m_boxInformation.Controls.Add(m_txtRuntime);
            m_boxInformation.Controls.Add(m_txtDisplay);
            m_boxInformation.Controls.Add(m_lblMemory);
            m_boxInformation.Controls.Add(m_txtMemory);
            m_boxInformation.Controls.Add(m_lblOS);
            m_boxInformation.Controls.Add(m_lblProcessor);
            m_boxInformation.Controls.Add(m_txtOS);
            m_boxInformation.Controls.Add(m_txtProcessor);
            m_boxInformation.Font = null;
            m_boxInformation.Name = "m_boxInformation";
            m_boxInformation.TabStop = false;
            // 
            // m_lblHint
            // 
            m_lblHint.AccessibleDescription = null;
            m_lblHint.AccessibleName = null;
            resources.ApplyResources(m_lblHint, "m_lblHint");
            m_lblHint.Font = null;
            m_lblHint.Name = "m_lblHint";
            // 
            // m_lblInformation
            // 
            m_lblInformation.AccessibleDescription = null;
            m_lblInformation.AccessibleName = null;
            resources.ApplyResources(m_lblInformation, "m_lblInformation");
            m_lblInformation.Font = null;
            m_lblInformation.Name = "m_lblInformation";
            // 
            // m_lblRuntime
            // 
            m_lblRuntime.AccessibleDescription = null;
            m_lblRuntime.AccessibleName = null;
            resources.ApplyResources(m_lblRuntime, "m_lblRuntime");
            m_lblRuntime.Font = null;
            m_lblRuntime.Name = "m_lblRuntime";
            // 
            // m_lblDisplay
            // 
            m_lblDisplay.AccessibleDescription = null;
            m_lblDisplay.AccessibleName = null;
            resources.ApplyResources(m_lblDisplay, "m_lblDisplay");
            m_lblDisplay.Font = null;
            m_lblDisplay.Name = "m_lblDisplay";
            // 
            // m_txtRuntime
            // 
            m_txtRuntime.AccessibleDescription = null;
            m_txtRuntime.AccessibleName = null;
            resources.ApplyResources(m_txtRuntime, "m_txtRuntime");
            m_txtRuntime.BackgroundImage = null;
            m_txtRuntime.Font = null;
            m_txtRuntime.Name = "m_txtRuntime";
            m_txtRuntime.ReadOnly = true;
            m_txtRuntime.TabStop = false;
            // 
            // m_txtDisplay
            // 
            m_txtDisplay.AccessibleDescription = null;
            m_txtDisplay.AccessibleName = null;
            resources.ApplyResources(m_txtDisplay, "m_txtDisplay");
            m_txtDisplay.BackgroundImage = null;
            m_txtDisplay.Font = null;
            m_txtDisplay.Name = "m_txtDisplay";
            m_txtDisplay.ReadOnly = true;
            m_txtDisplay.TabStop = false;
            // 
            // m_lblMemory
            // 
            m_lblMemory.AccessibleDescription = null;
            m_lblMemory.AccessibleName = null;
            resources.ApplyResources(m_lblMemory, "m_lblMemory");
            m_lblMemory.Font = null;
            m_lblMemory.Name = "m_lblMemory";
            // 
            // m_txtMemory
            // 
            m_txtMemory.AccessibleDescription = null;
            m_txtMemory.AccessibleName = null;
            resources.ApplyResources(m_txtMemory, "m_txtMemory");
            m_txtMemory.BackgroundImage = null;
            m_txtMemory.Font = null;
            m_txtMemory.Name = "m_txtMemory";
            m_txtMemory.ReadOnly = true;
            m_txtMemory.TabStop = false;
            // 
            // m_lblOS
            // 
            m_lblOS.AccessibleDescription = null;
            m_lblOS.AccessibleName = null;
            resources.ApplyResources(m_lblOS, "m_lblOS");
            m_lblOS.Font = null;
            m_lblOS.Name = "m_lblOS";
            // 
            // m_lblProcessor
            // 
            m_lblProcessor.AccessibleDescription = null;
            m_lblProcessor.AccessibleName = null;
            resources.ApplyResources(m_lblProcessor, "m_lblProcessor");
            m_lblProcessor.Font = null;
            m_lblProcessor.Name = "m_lblProcessor";
            // 
            // m_txtOS
            // 
            m_txtOS.AccessibleDescription = null;
            m_txtOS.AccessibleName = null;
            resources.ApplyResources(m_txtOS, "m_txtOS");
            m_txtOS.BackgroundImage = null;
            m_txtOS.Font = null;
            m_txtOS.Name = "m_txtOS";
            m_txtOS.ReadOnly = true;
            m_txtOS.TabStop = false;
            // 
            // m_txtProcessor
            // 
            m_txtProcessor.AccessibleDescription = null;
            m_txtProcessor.AccessibleName = null;
            resources.ApplyResources(m_txtProcessor, "m_txtProcessor");
            m_txtProcessor.BackgroundImage = null;
            m_txtProcessor.Font = null;
            m_txtProcessor.Name = "m_txtProcessor";
            m_txtProcessor.ReadOnly = true;
            m_txtProcessor.TabStop = false;
            // 
            // panel1
            // 
            panel1.AccessibleDescription = null;
            panel1.AccessibleName = null;
            resources.ApplyResources(panel1, "panel1");
            panel1.BackgroundImage = null;
            panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panel1.Font = null;
            panel1.Name = "panel1";
            // 
            // m_btnSend
            // 
            m_btnSend.AccessibleDescription = null;
            m_btnSend.AccessibleName = null;
            resources.ApplyResources(m_btnSend, "m_btnSend");
            m_btnSend.BackgroundImage = null;
            m_btnSend.Font = null;
            m_btnSend.Name = "m_btnSend";
            m_btnSend.UseVisualStyleBackColor = true;
            m_btnSend.Click += new System.EventHandler(OnSendBtnClick);
            // 
            // m_txtDescription
            // 
            m_txtDescription.AccessibleDescription = null;
            m_txtDescription.AccessibleName = null;
            resources.ApplyResources(m_txtDescription, "m_txtDescription");
            m_txtDescription.BackgroundImage = null;
            m_txtDescription.Font = null;
            m_txtDescription.Name = "m_txtDescription";
            // 
            // m_lblDescription
            // 
            m_lblDescription.AccessibleDescription = null;
            m_lblDescription.AccessibleName = null;
            resources.ApplyResources(m_lblDescription, "m_lblDescription");
            m_lblDescription.Font = null;
            m_lblDescription.Name = "m_lblDescription";
            // 
            // m_lblName
            // 
            m_lblName.AccessibleDescription = null;
            m_lblName.AccessibleName = null;
            resources.ApplyResources(m_lblName, "m_lblName");
            m_lblName.Font = null;
            m_lblName.Name = "m_lblName";
            // 
            // m_lblTagline
            // 
            m_lblTagline.AccessibleDescription = null;
            m_lblTagline.AccessibleName = null;
            resources.ApplyResources(m_lblTagline, "m_lblTagline");
            m_lblTagline.Font = null;
            m_lblTagline.Name = "m_lblTagline";
            // 
            // m_txtName
            // 
            m_txtName.AccessibleDescription = null;
            m_txtName.AccessibleName = null;
            resources.ApplyResources(m_txtName, "m_txtName");
            m_txtName.BackgroundImage = null;
            m_txtName.Font = null;
            m_txtName.Name = "m_txtName";
            // 
            // m_cmbType
            // 
            m_cmbType.AccessibleDescription = null;
            m_cmbType.AccessibleName = null;
            resources.ApplyResources(m_cmbType, "m_cmbType");
            m_cmbType.BackgroundImage = null;
            m_cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_cmbType.Font = null;
            m_cmbType.FormattingEnabled = true;
            m_cmbType.Items.AddRange(new object[] {
            resources.GetString("m_cmbType.Items"),
            resources.GetString("m_cmbType.Items1"),
            resources.GetString("m_cmbType.Items2")});
            m_cmbType.Name = "m_cmbType";
            // 
            // m_lblType
            // 
            m_lblType.AccessibleDescription = null;
            m_lblType.AccessibleName = null;
            resources.ApplyResources(m_lblType, "m_lblType");
            m_lblType.Font = null;
            m_lblType.Name = "m_lblType";
            // 
            // m_txtMail
            // 
            m_txtMail.AccessibleDescription = null;
            m_txtMail.AccessibleName = null;
            resources.ApplyResources(m_txtMail, "m_txtMail");
            m_txtMail.BackgroundImage = null;
            m_txtMail.Font = null;
            m_txtMail.Name = "m_txtMail";
            // 
            // m_lblMail
            // 
            m_lblMail.AccessibleDescription = null;
            m_lblMail.AccessibleName = null;
            resources.ApplyResources(m_lblMail, "m_lblMail");
            m_lblMail.Font = null;
            m_lblMail.Name = "m_lblMail";
            // 
            // m_txtTagline
            // 
            m_txtTagline.AccessibleDescription = null;
            m_txtTagline.AccessibleName = null;
            resources.ApplyResources(m_txtTagline, "m_txtTagline");
            m_txtTagline.BackgroundImage = null;
            m_txtTagline.Font = null;
            m_txtTagline.Name = "m_txtTagline";
            // 
            // m_btnProxy
            // 
            m_btnProxy.AccessibleDescription = null;
            m_btnProxy.AccessibleName = null;
            resources.ApplyResources(m_btnProxy, "m_btnProxy");
            m_btnProxy.BackgroundImage = null;
            m_btnProxy.Font = null;
            m_btnProxy.Name = "m_btnProxy";
            m_btnProxy.UseVisualStyleBackColor = true;
            m_btnProxy.Click += new System.EventHandler(OnProxyBtnClick);
            // 
            // FeedbackForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(m_btnProxy);
            this.Controls.Add(m_txtTagline);
            this.Controls.Add(m_txtMail);
            this.Controls.Add(m_lblMail);
            this.Controls.Add(m_lblType);
            this.Controls.Add(m_cmbType);
            this.Controls.Add(m_txtName);
            this.Controls.Add(m_lblTagline);
            this.Controls.Add(m_lblName);
            this.Controls.Add(m_lblDescription);
            this.Controls.Add(m_txtDescription);
            this.Controls.Add(m_btnSend);
            this.Controls.Add(m_boxInformation);
            this.Controls.Add(m_boxDetails);
            this.Font = null;
            this.Name = "FeedbackForm";
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Controls.SetChildIndex(m_boxDetails, 0);
            this.Controls.SetChildIndex(m_boxInformation, 0);
            this.Controls.SetChildIndex(m_btnSend, 0);
            this.Controls.SetChildIndex(m_txtDescription, 0);
            this.Controls.SetChildIndex(m_lblDescription, 0);
            this.Controls.SetChildIndex(m_lblName, 0);
            this.Controls.SetChildIndex(m_lblTagline, 0);
            this.Controls.SetChildIndex(m_txtName, 0);
            this.Controls.SetChildIndex(m_cmbType, 0);
            this.Controls.SetChildIndex(m_lblType, 0);
            this.Controls.SetChildIndex(m_lblMail, 0);
            this.Controls.SetChildIndex(m_txtMail, 0);
            this.Controls.SetChildIndex(m_txtTagline, 0);
            this.Controls.SetChildIndex(m_btnProxy, 0);
            m_boxDetails.ResumeLayout(false);
            m_boxDetails.PerformLayout();
            m_boxInformation.ResumeLayout(false);
            m_boxInformation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion Local Forms Design, Painting and Initializing

        /// <summary>
        /// Replaces the description text; if set before the form loads, any exception details from
        /// OnFormLoad are appended after it.
        /// </summary>
        public string MessageText
        {
            set { m_txtDescription.Text = value; }
        }

        #region Constructors

        /// <summary>
        /// The build number is stored as text here and converted back to a 16-bit integer on send;
        /// bStandalone decides whether the proxy button and a taskbar entry are shown.
        /// </summary>
        public FeedbackForm(string strProductId, string strVersion, int iBuild, bool bStandalone)
        {
            InitializeComponent();

            m_txtProduct.Text = strProductId;
            m_txtVersion.Text = strVersion;
            m_txtBuild.Text = Convert.ToString(iBuild);
            m_btnProxy.Visible = bStandalone;
            ShowInTaskbar = bStandalone;

            // Proxy settings are applied before any request can be made from this form.
            ProxySettings.GetInstance().Apply();
            FeedbackSettings cSettings = FeedbackSettings.GetInstance();
            m_txtName.Text = cSettings.Name;
            m_txtMail.Text = cSettings.Mail;
            // The type list is a DropDownList with three items, so a saved Type outside 0..2 makes
            // this assignment throw ArgumentOutOfRangeException.
            m_cmbType.SelectedIndex = cSettings.Type;

            m_msgFeedback = new CompactFeedbackMessage();

            // The same credential object is attached to every submit request made by this form.
            m_crdRequest = new NetworkCredential("feedback_user", "<password>", "MelnoNoAuthRealm");
        }
        /// <summary>
        /// Runs the main constructor first, so all fields are set up before the exception is
        /// stored.
        /// </summary>
        public FeedbackForm(string strProductId, string strVersion, int iBuild, bool bStandalone, Exception ex)
            : this(strProductId, strVersion, iBuild, bStandalone)
        {
            m_exError = ex;
        }

        #endregion Constructors

        /// <summary>
        /// Runs two checks in order and stops at the first failure with a warning box: name and a
        /// pattern-matching mail first, then tagline and description.
        /// </summary>
        private bool CheckInputFields()
        {
            if ((String.IsNullOrEmpty(m_txtName.Text)) || (String.IsNullOrEmpty(m_txtMail.Text)) ||
                (!Regex.IsMatch(m_txtMail.Text, MailRegExPattern)))
            {
                MessageBox.Show(Resources.strValidNameAndMail, Resources.strInvalidInput,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            if ((String.IsNullOrEmpty(m_txtTagline.Text)) || (String.IsNullOrEmpty(m_txtDescription.Text)))
            {
                MessageBox.Show(Resources.strTaglineAndDescription, Resources.strInvalidInput,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void OnSendBtnClick(object sender, EventArgs e)
        {
            // Nothing is sent and the dialog stays open when validation fails.
            if (!CheckInputFields()) return;

            // Description and tagline are wrapped in CDATA delimiters before being assigned to the
            // message.
            m_msgFeedback.Description = "<![CDATA[" + m_txtDescription.Text + "]]>";
            // This conversion runs before the try block, so an exception from it is not handled by
            // the catch below.
            m_msgFeedback.ProductBuild = Convert.ToInt16(m_txtBuild.Text);
            m_msgFeedback.ProductId = m_txtProduct.Text;
            m_msgFeedback.ProductVersion = m_txtVersion.Text;
            m_msgFeedback.SenderMail = m_txtMail.Text;
            m_msgFeedback.SenderName = m_txtName.Text;
            m_msgFeedback.Tagline = "<![CDATA[" + m_txtTagline.Text + "]]>";
            m_msgFeedback.Type = Convert.ToInt16(m_cmbType.SelectedIndex);

            try
            {
                // The request goes out as an HTTP/1.0 POST without chunked encoding, carrying the
                // stored credentials and a fixed user agent.
                WebRequest cRequest = WebRequest.Create("http://feedback.example:8080/Backoffice/feedback?action=submit");
                HttpWebRequest cHttpWebRequest = (HttpWebRequest)cRequest;
                cHttpWebRequest.UserAgent = "SoftwareFeedbackClient";
                cHttpWebRequest.Credentials = m_crdRequest;
                cHttpWebRequest.SendChunked = false;
                cHttpWebRequest.ProtocolVersion = HttpVersion.Version10;

                cRequest.Method = "POST";
                cRequest.ContentType = "text/xml";
                Stream cStream = cRequest.GetRequestStream();
                XmlSerializer cXmlSerializer = new XmlSerializer(typeof(CompactFeedbackMessage));
                // The whole message, including any gathered system information, is serialized
                // straight into the request body; the stream is closed before the response is
                // requested.
                cXmlSerializer.Serialize(cStream, m_msgFeedback);
                cStream.Close();

                // GetResponse throws a WebException for error statuses, so those end up in the
                // catch, and the else branch below only sees non-OK responses that did not throw.
                WebResponse cResponse = cRequest.GetResponse();
                if (((HttpWebResponse)cResponse).StatusCode == HttpStatusCode.OK)
                {
                    MessageBox.Show(Resources.strThanks, Resources.strTransmissionOk, MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
                else
                {
                    MessageBox.Show(Resources.strFailedToTransmit, Resources.strTransmissionError, MessageBoxButtons.OK, MessageBoxIcon.Stop);

                }
            }

            catch (Exception)
            {
                MessageBox.Show(Resources.strFailedToTransmit, Resources.strTransmissionError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }


            // The dialog closes after every send attempt, whether it succeeded or failed; only a
            // failed validation keeps it open.
            Close();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // System information is gathered on a separate thread so the form stays responsive
            // while it is queried.
            System.Threading.Thread cThread = new System.Threading.Thread(GatheringFunction);
            cThread.Start();

            if (m_exError != null)
            {
                // Relies on the enum value for Error matching its position in the type list; the
                // list is then locked so the report type cannot be changed.
                m_cmbType.SelectedIndex = (int)CompactFeedbackMessage.ReportType.Error;
                m_cmbType.Enabled = false;
                // Walks from the outer exception to each inner one, adding a dashed separator and
                // a blank line before each message and stack trace.
                for (Exception ex = m_exError; ex != null; ex = ex.InnerException)
                {
                    m_txtDescription.AppendText(Environment.NewLine);
                    m_txtDescription.AppendText("--------------------------------------");
                    m_txtDescription.AppendText(Environment.NewLine);
                    m_txtDescription.AppendText(Environment.NewLine);
                    if (ex.Message != null)
                        m_txtDescription.AppendText(ex.Message + Environment.NewLine);
                    if (ex.StackTrace != null)
                        m_txtDescription.AppendText(ex.StackTrace + Environment.NewLine);
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread; any failure from Query is swallowed and leaves the value
        /// null, which UpdateSystemInfo treats as "no information".
        /// </summary>
        private void GatheringFunction()
        {
            SystemInformation infValue = null;
            try
            {
                infValue = SystemInformation.Query();
            }

            catch { }

            UpdateSystemInfo(this, new EventArgs<SystemInformation>(infValue));

        }

        /// <summary>
        /// When called from the worker thread, re-posts itself to the UI thread with BeginInvoke
        /// and returns, so the controls and the shared message are only changed on the UI thread.
        /// </summary>
        private void UpdateSystemInfo(object sender, EventArgs<SystemInformation> args)
        {
            if (InvokeRequired)
            {
                EventHandler<EventArgs<SystemInformation>> cDelegate = UpdateSystemInfo;
                BeginInvoke(cDelegate, new[] { sender, args });
                return;
            }

            // A null value clears all five information boxes instead of filling them.
            if (args.Value != null)
            {
                m_msgFeedback.SystemInformation = args.Value;
                m_txtProcessor.Text = m_msgFeedback.SystemInformation.Processor.Name + ", " + "Count: " + m_msgFeedback.SystemInformation.Processor.Count +
                                      ", " + "Speed: " + m_msgFeedback.SystemInformation.Processor.Speed;
                m_txtOS.Text = m_msgFeedback.SystemInformation.OperatingSystem.Name + ", " + "Version: " + m_msgFeedback.SystemInformation.OperatingSystem.Version +
                               ", " + "SP: " + m_msgFeedback.SystemInformation.OperatingSystem.ServicePack;
                m_txtDisplay.Text = m_msgFeedback.SystemInformation.Graphics.Name + ", " + "Vertical resolution: " + m_msgFeedback.SystemInformation.Graphics.VerticalResolution +
                                    ", " + "Horizontal resolution: " + m_msgFeedback.SystemInformation.Graphics.HorizontalResolution +
                                    ", " + "Colors: " + m_msgFeedback.SystemInformation.Graphics.Colors +
                                    ", " + "Memory: " + m_msgFeedback.SystemInformation.Graphics.Memory;
                m_txtRuntime.Text = m_msgFeedback.SystemInformation.DotNETRuntime.Version;
                m_txtMemory.Text = "Total virtual: " + m_msgFeedback.SystemInformation.Memory.TotalVirtual + ", " + "Free virtual: " + m_msgFeedback.SystemInformation.Memory.FreeVirtual +
                                    ", " + "Total physical: " + m_msgFeedback.SystemInformation.Memory.TotalVisible +
                                    ", " + "Free physical: " + m_msgFeedback.SystemInformation.Memory.FreePhysical;
            }
            else
            {
                m_txtProcessor.Text = m_txtOS.Text = m_txtDisplay.Text = m_txtRuntime.Text = m_txtMemory.Text = "";

            }
            // The Send button is enabled in both branches, once gathering has finished.
            m_btnSend.Enabled = true;
        }

        /// <summary>
        /// Opened modally with this form as owner, so the feedback dialog is blocked until the
        /// proxy dialog closes.
        /// </summary>
        private void OnProxyBtnClick(object sender, EventArgs e)
        {
            ProxyForm cProxyForm = new ProxyForm();
            cProxyForm.ShowDialog(this);
        }

        /// <summary>
        /// Runs on every close, including after a send, so the next dialog is pre-filled; in
        /// error-report mode the saved type is the locked Error type.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            FeedbackSettings cSettings = FeedbackSettings.GetInstance();

            cSettings.Name = m_txtName.Text;
            cSettings.Mail = m_txtMail.Text;
            cSettings.Type = m_cmbType.SelectedIndex;
            cSettings.Save();
        }
    }
}
