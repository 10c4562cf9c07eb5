using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

using MelnoNo.UpdateClient.XML;

namespace MelnoNo.UpdateClient {
    public partial class UpdateForm : Form, IUpdateListener {
        private readonly bool m_bStandalone;

        public UpdateForm(bool bStandalone) {
            InitializeComponent();

            m_bStandalone = bStandalone;
            m_checkAuto.Enabled = !bStandalone;
            m_btnProxy.Visible = m_bStandalone;

            // In standalone mode the box is always unchecked and the interval controls disabled,
            // whatever the stored settings say.
            m_udInterval.Enabled = m_lblDays.Enabled = m_lblSearch.Enabled =
                m_checkAuto.Checked = UpdateClient.Settings.AutomaticUpdate && !bStandalone;
            // The control accepts 0 to 30, so a stored interval outside that range makes this
            // assignment throw.
            m_udInterval.Value = (Decimal)UpdateClient.Settings.UpdateInterval;
            m_lblLastUpdate.Text = UpdateClient.Settings.LastUpdate.ToLocalTime().ToShortDateString();
        }

        public UpdateForm(bool bStandalone, CompactUpdateResponse msgUpdate)
            : this(bStandalone) {
            SetFormTexts(msgUpdate);
        }

        /// <summary>
        /// Opens the dialog of the named product; with bSearchNow the search starts at once.
        /// </summary>
        public UpdateForm(bool bStandalone, string strProduct, bool bSearchNow)
            : this(bStandalone) {
            Text = strProduct + " - " + Text;
            // The search starts before the form is shown, and its result arrives later through
            // SetFormTexts.
            if (bSearchNow)
                OnSearchBtnClick(this, EventArgs.Empty);
        }

        private delegate void SetTextDelegate(CompactUpdateResponse msgResponse);

        /// <summary>
        /// Sets the form's texts after an update check was performed. This function
        /// is thread-safe and may be invoked by other threads.
        /// </summary>
        /// <param name="msgResponse">The update check result. Set to null in
        /// case no update is available</param>
        public void SetFormTexts(CompactUpdateResponse msgResponse) {
            if (InvokeRequired) {
                SetTextDelegate SetText = new SetTextDelegate(SetFormTexts);
                // BeginInvoke returns without waiting, so the calling thread continues before the
                // texts change.
                BeginInvoke(SetText, new object[] { msgResponse });
            } else {
                // This re-enables the button that OnSearchBtnClick disabled, on success and on
                // failure alike.
                m_btnSearch.Enabled = true;
                m_lblStatus.Visible = true;
                m_lblLastUpdate.Text = UpdateClient.Settings.LastUpdate.ToLocalTime().ToShortDateString();

                if (msgResponse != null) {
                    // replace URL with the one returned from the web service
                    m_lblLink.Links.Remove(m_lblLink.Links[0]);
                    // The link spans the whole label text and carries the URL as LinkData for
                    // OnDownloadLinkClicked.
                    m_lblLink.Links.Add(0, m_lblLink.Text.Length, msgResponse.DownloadLink);
                    m_lblLink.Visible = true;
                    m_lblProductInfo.Visible = true;

                    m_lblStatus.Text = Resources.Resources.strNewUpdate;
                    m_lblProductInfo.Text = "Version: " + msgResponse.ProductVersion +
                        ", Build " + msgResponse.ProductBuild +
                        " (" + msgResponse.ReleaseDate + ")";
                } else {
                    // A failed request also arrives here as null and shows the same status as an
                    // up-to-date product.
                    m_lblProductInfo.Visible = m_lblLink.Visible = false;
                    m_lblStatus.Text = Resources.Resources.strLatestVersion;
                }
            }
        }

        /// <summary>
        /// When the automatic update check checkbox is checked, the check interval
        /// options are enabled and vice versa.
        /// </summary>
        private void OnAutoUpdateCheckChanged(object sender, EventArgs e) {
            m_lblSearch.Enabled = m_lblDays.Enabled = m_udInterval.Enabled = m_checkAuto.Checked;
        }

        /// <summary>
        /// Opens website in case the user clicks the URL to the new version.
        /// </summary>
        private void OnDownloadLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            ProcessStartInfo process = new ProcessStartInfo(e.Link.LinkData.ToString());
            Process.Start(process);
        }

        /// <summary>
        /// When the window is closed, the user's settings are stored for later use.
        /// </summary>
        private void OnFormClosed(object sender, FormClosedEventArgs e) {
            // Standalone mode never saves, because its auto-update controls cannot be changed.
            if (!m_bStandalone) {
                UpdateClient.Settings.AutomaticUpdate = m_checkAuto.Checked;
                UpdateClient.Settings.UpdateInterval = Convert.ToInt32(m_udInterval.Value);

                UpdateClient.SaveSettings();
            }
        }

        /// <summary>
        /// Called when update request failed to invoke callback on this object so
        /// it can update the form texts.
        /// </summary>
        public void OnUpdateRequestFailed() {
            SetFormTexts(null);
        }

        /// <summary>
        /// Called when update request succeeded to invoke callback on this object so
        /// it can update the form texts.
        /// </summary>
        /// <param name="response">Response object containing the update information
        /// </param>
        public void OnUpdateRequestSucceeded(CompactUpdateResponse response) {
            SetFormTexts(response);
        }

        /// <summary>
        /// Initiates the update check and disables the update button to prevent users
        /// from sending multiple requests simultaneously.
        /// </summary>
        private void OnSearchBtnClick(object sender, EventArgs e) {
            UpdateClient.CheckUpdates(true, this);
            m_btnSearch.Enabled = false;
        }

        /// <summary>
        /// Shows the proxy settings dialog.
        /// </summary>
        private void OnProxyBtnClick(object sender, EventArgs e) {
            Form form = new Shared.ProxyForm();
            form.ShowDialog(this);
        }
    }
}
