/*
 * Keeps the update-check settings as one shared instance that is loaded from and saved to an XML
 * file in the user settings folder with XmlSerializer. GetInstance reads the file on its first
 * call and falls back to a new instance with default values when reading fails. Save rewrites the
 * whole file from the current values. The defaults are a fresh GUID, the current time as the last
 * check, automatic updates switched on and an interval of one.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;

using System.IO;
using System.Xml.Serialization;

using MelnoNo.Shared;

namespace MelnoNo.UpdateClient
{
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://updates.example/SOFTWARE_UPDATE_SERVICE")]
    [XmlRootAttribute(Namespace = "http://updates.example/SOFTWARE_UPDATE_SERVICE", IsNullable = false)]
    [DesignerCategoryAttribute("code")]
    [Serializable]
    public class UpdateSettings
    {
        private static UpdateSettings s_Instance;

        /// <summary>
        /// Returns the old or a new instance of the singleton
        /// </summary>
        public static UpdateSettings GetInstance()
        {
            // Only the first call reads the file; later calls return the cached object, so a
            // change made through any reference is seen by all callers.
            if (s_Instance == null)
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(UpdateSettings));
                    // FileMode.Open throws when the file does not exist yet, which ends in the
                    // catch below.
                    Stream stream = new FileStream(s_strFilename, FileMode.Open);
                    s_Instance = (UpdateSettings)serializer.Deserialize(stream);
                    stream.Close();
                }
                catch (Exception)
                {
                    // A missing or unreadable file gives an instance whose field initializers
                    // supply the defaults.
                    s_Instance = new UpdateSettings();
                }
            }
            return s_Instance;
        }

        /// <summary>
        /// The singleton constructor
        /// </summary>
        protected UpdateSettings()
        {

        }

        /// <summary>
        /// Serializes this instance
        /// </summary>
        public void Save()
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(UpdateSettings));
                // FileMode.Create truncates an existing file, so the stored XML is replaced rather
                // than appended to.
                Stream stream = new FileStream(s_strFilename, FileMode.Create);
                serializer.Serialize(stream, this);
                stream.Close();
            }
            catch (Exception)
            {
                // The caller is not told about a failed save; the values then exist only in
                // memory.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }
        }

        /// <summary>
        /// Every new instance gets a fresh GUID, and deserialization then overwrites it with the
        /// stored value.
        /// </summary>
        private string m_strUUID = Guid.NewGuid().ToString();

        private DateTime m_dtLastUpdate = DateTime.Now;

        private bool m_bAutomaticUpdate = true;

        /// <summary>
        /// Counted in days by UpdateClient: with 1, a check that is not forced runs once LastUpdate
        /// is at least a day old.
        /// </summary>
        private int m_iUpdateInterval = 1;

        private List<string> m_listAddresses = new List<string>();

        /// <summary>
        /// Each address is written as its own Address element inside the MacAddresses element.
        /// </summary>
        [XmlArrayItem("Address", IsNullable = false)]
        public List<string> MacAddresses
        {
            get { return m_listAddresses; }
            set { m_listAddresses = value; }
        }

        /// <summary>
        /// The user's unique id
        /// </summary>
        public string UUID
        {
            get { return m_strUUID; }
            set { m_strUUID = value; }
        }

        /// <summary>
        /// The last time the client checked for updates
        /// </summary>
        public DateTime LastUpdate
        {
            get { return m_dtLastUpdate; }
            set { m_dtLastUpdate = value;}
        }

        /// <summary>
        /// The automatic update flag
        /// </summary>
        public bool AutomaticUpdate
        {
            get { return m_bAutomaticUpdate; }
            set { m_bAutomaticUpdate = value; }
        }

        /// <summary>
        /// The interval for an automatic, the products will check for new updates
        /// </summary>
        public int UpdateInterval
        {
            get { return m_iUpdateInterval; }
            set { m_iUpdateInterval = value; }
        }

        /// <summary>
        /// Static field initializers run before any static method, so the path is set before
        /// GetInstance uses it.
        /// </summary>
        private static readonly String s_strFilename = Constants.UserSettingsPath + "UpdateSettings.xml";
    }
}
