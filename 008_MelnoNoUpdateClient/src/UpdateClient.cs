using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.IO;
using System.Diagnostics;
using MelnoNo.Shared;
using MelnoNo.Shared.XML;

using MelnoNo.UpdateClient.XML;

namespace MelnoNo.UpdateClient
{
    /// <summary>
    /// Entry point to use the UpdateClientAPI
    /// </summary>
    public class UpdateClient
    {
        /// <summary>
        /// Class to represent the status of the API
        /// </summary>
        private static UpdateSettings s_Settings;

        /// <summary>
        /// public property for the settings
        /// </summary>
        public static UpdateSettings Settings
        {
            get { return s_Settings; }
        }

        /// <summary>
        /// Message sended to the update server
        /// </summary>
        private static readonly CompactUpdateRequest s_msgUpdate = new CompactUpdateRequest();

        /// <summary>
        /// Credentials used to authenticate at the update server
        /// </summary>
        private static readonly NetworkCredential s_crdRequest = new NetworkCredential("update_user", "PASSWORD_PLACEHOLDER", "MelnoNoAuthRealm");

        /// <summary>
        /// The parent window. If there is an available update and the user wants to start the update, the program shuts down
        /// </summary>
        private static Control s_ctrlParent;

        /// <summary>
        /// static initializer
        /// </summary>
        static UpdateClient()
        {
            // ReadSettings is false when no saved MAC address matches a present adapter, including
            // a missing file; defaults and a fresh UUID then replace the loaded values.
            if (!ReadSettings())
            {
                s_Settings.AutomaticUpdate = true;
                s_Settings.UpdateInterval = 1;
                s_Settings.UUID = Guid.NewGuid().ToString();
                s_Settings.LastUpdate = DateTime.Now;
            }
        }

        /// <summary>
        /// This method need to be called at the beginning of a session.
        /// Otherwise the API can not request the update server.
        /// An automatic check is performed if the settings were set to automatic update checks.
        /// This method has to be called, before any other methods or properties are used
        /// </summary>
        /// <param name="strProductId">the product id, given from the app</param>
        /// <param name="strVersion">the version of the product, given from the app</param>
        /// <param name="siBuild">the build number of the product, given from the app</param>
        /// <param name="ctrlParent">the parent control (window), it needs to be the main window of the app</param>
        public static void Initialize(string strProductId, string strVersion, short siBuild, Control ctrlParent, bool bForceNoCheck)
        {
            // The request fields are only set here, so a check before Initialize sends null ids
            // and build 0.
            s_msgUpdate.ProductBuild = siBuild;
            s_msgUpdate.ProductId = strProductId;
            s_msgUpdate.ProductVersion = strVersion;
            s_ctrlParent = ctrlParent;

            // Applied before the automatic check below, so its thread already uses the proxy.
            ProxySettings.GetInstance().Apply();

            // bForceNoCheck skips the startup check even when automatic updates are on.
            if (s_Settings.AutomaticUpdate && !bForceNoCheck)
            {
                CheckUpdates(true, new UpdateListener());
            }
        }

        /// <summary>
        /// Adapters reporting no physical address are skipped. If enumeration fails, the addresses
        /// gathered so far are returned, possibly none.
        /// </summary>
        private static List<string> GetMacAddressList()
        {
            List<string> result = new List<string>();

            try
            {
                foreach (NetworkInterface niNic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    PhysicalAddress pa = niNic.GetPhysicalAddress();
                    if (pa.GetAddressBytes().Length > 0)
                    {
                        result.Add(pa.ToString());
                    }
                }
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }

            return result;
        }

        /// <summary>
        /// True only if at least one saved address belongs to a present adapter. An empty saved
        /// list always gives false.
        /// </summary>
        private static bool ReadSettings()
        {
            s_Settings = UpdateSettings.GetInstance();

            List<string> macAddresses = GetMacAddressList();

            foreach (string s in s_Settings.MacAddresses)
            {
                if (macAddresses.Contains(s))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Saves the currents settings
        /// </summary>
        public static void SaveSettings()
        {
            // Records this machine's adapters so the next ReadSettings keeps the stored UUID and
            // settings.
            s_Settings.MacAddresses = GetMacAddressList();
            s_Settings.Save();
        }

        /// <summary>
        /// Checks for updated, if necessary or forced by the bForceCheck flag
        /// </summary>
        /// <param name="bForceCheck">If true, checks for updates, even the last check was made in time</param>
        /// <param name="listener">the update listener that should be called when an update is available</param>
        public static void CheckUpdates(bool bForceCheck, IUpdateListener listener)
        {
            // With interval 1 and a last check Monday 10:00, a check runs from Tuesday 10:00 on.
            // The listener is called on the new thread, not the caller's.
            if (bForceCheck || DateTime.Now.AddDays(-s_Settings.UpdateInterval) >= s_Settings.LastUpdate)
            {
                Thread thrSender = new Thread(SendRequestFunction);
                thrSender.Start(listener);
            }
        }

        /// <summary>
        ///  Sends an update request to the server
        /// </summary>
        /// <param name="objParam">the listener parameter (for the update message)</param>
        private static void SendRequestFunction(object objParam)
        {
            // The cast runs outside the try block, so objParam must be an IUpdateListener.
            IUpdateListener listener = (IUpdateListener)objParam;
            try
            {
                WebRequest objWebRequest = WebRequest.Create("http://updates.example:8080/Backoffice/update?action=update");
                // We use this HttpWebRequest to enforce 1.0 protocol version
                HttpWebRequest httpWebRequest = (HttpWebRequest)objWebRequest;
                httpWebRequest.UserAgent = "SoftwareUpdateClient";
                httpWebRequest.Credentials = s_crdRequest;
                // HTTP/1.0 has no chunked transfer, so it stays off together with the version
                // below.
                httpWebRequest.SendChunked = false;
                httpWebRequest.ProtocolVersion = HttpVersion.Version10;
                objWebRequest.Method = "POST";
                objWebRequest.ContentType = "text/xml";

                Stream objPostStream = objWebRequest.GetRequestStream();

                XmlSerializer requestSerializer = new XmlSerializer(typeof(CompactUpdateRequest));
                // Copied on every send, so a replaced settings UUID takes effect without calling
                // Initialize again.
                s_msgUpdate.UUID = s_Settings.UUID;
                requestSerializer.Serialize(objPostStream, s_msgUpdate);
                objPostStream.Close();

                // Set before the response is read, so a failed response still counts as a check
                // and delays the next automatic one.
                s_Settings.LastUpdate = DateTime.Now;

                WebResponse objResponse = objWebRequest.GetResponse();

                // Error statuses make GetResponse throw into the outer catch; this catches other
                // non-200 codes.
                if (((HttpWebResponse)objResponse).StatusCode != HttpStatusCode.OK)
                {
                    listener.OnUpdateRequestFailed();

                    return;
                }

                try
                {
                    Stream objResponseStream = objResponse.GetResponseStream();

                    XmlSerializer serializer = new XmlSerializer(typeof(CompactUpdateResponse));
                    CompactUpdateResponse response = (CompactUpdateResponse)serializer.Deserialize(objResponseStream);

                    objResponseStream.Close();

                    listener.OnUpdateRequestSucceeded(response);
                }
                catch (Exception)
                {
                    // An unreadable body is still reported as success, with null; UpdateListener
                    // then shows nothing.
                    listener.OnUpdateRequestSucceeded(null);
                }
            }
            catch (Exception)
            {
                listener.OnUpdateRequestFailed();
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
            finally
            {
                // Saves LastUpdate whether or not the request failed.
                s_Settings.Save();
            }
        }

        /// <summary>
        /// Handles the calls for the update client
        /// </summary>
        private class UpdateListener : IUpdateListener
        {
            /// <summary>
            /// Without a parent control no form is opened, so runs without a main window show
            /// nothing from automatic checks.
            /// </summary>
            private delegate void OpenFormDelegate(CompactUpdateResponse response);

            public void OnUpdateRequestFailed()
            {

            }

            public void OnUpdateRequestSucceeded(CompactUpdateResponse response)
            {
                if (response != null && s_ctrlParent != null)
                {
                    // This runs on the request thread; BeginInvoke moves form creation to the
                    // parent's UI thread.
                    if (s_ctrlParent.InvokeRequired)
                    {
                        s_ctrlParent.BeginInvoke(new OpenFormDelegate(OpenUpdateForm), response);
                        return;
                    }

                    OpenUpdateForm(response);
                }
            }

            private void OpenUpdateForm(CompactUpdateResponse response)
            {
                UpdateForm frmForm = new UpdateForm(false, response);
                frmForm.ShowDialog();
            }
        }
    }
}
