/*
 * Keeps the user's feedback name, mail address and report type in an XML file under the user
 * settings path, shared through one lazily created instance. GetInstance reads the file on its
 * first call and falls back to an empty instance if opening or parsing fails; later calls return
 * that same object. Callers change the properties and then call Save, which rewrites the whole
 * file from the public properties.
 */
namespace MelnoNo.FeedbackClient.XML
{
    using System.IO;
    using System;
    using System.Xml.Serialization;
    using MelnoNo.Shared;

    /// <summary>
    /// Classe FeedbackSettings
    /// </summary>
	[Serializable()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melnono.de/COMPACT_FEEDBACK_SETTINGS")]
    [XmlRootAttribute("FeedbackSettings", Namespace="http://www.melnono.de/COMPACT_FEEDBACK_SETTINGS", IsNullable=false)]
    public class FeedbackSettings
    {
        private static FeedbackSettings s_Instance = null;
        /// <summary>
        /// The file name is appended directly to Constants.UserSettingsPath, with no separator
        /// added.
        /// </summary>
        private static readonly string s_strFilename = Constants.UserSettingsPath + "FeedbackSettings.xml"; //!< XML setting filename

        private string m_strName;   //!< user name
        private string m_strMail;   //!< user E-Mail address
        private int    m_iType;     //!< 0 = error report, 1 = feedback

        /// <summary>
        /// get singleton instance.
        /// </summary>
        /// <returns>FeedbackSettings object</returns>
        public static FeedbackSettings GetInstance()
        {
            if (s_Instance == null)
            {
                try
                {
                    // FileMode.Open throws when the file does not exist, so on a first run the
                    // catch below yields an instance with null Name and Mail and Type 0.
                    using (FileStream fs = new FileStream(s_strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(FeedbackSettings));
                        // The public Name, Mail and Type properties are what the serializer reads
                        // back here and writes in Save.
                        s_Instance = (FeedbackSettings)xmlSerializer.Deserialize(fs);
                    }
                }
                catch (Exception)
                {
                    s_Instance = new FeedbackSettings();
                }
            }
            return s_Instance;
        }

        /// <summary>
        /// constructor
        /// </summary>
        protected FeedbackSettings()
        {
        }

        /// <summary>
        /// Get/Set user name
        /// </summary>
        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        /// <summary>
        /// Get/Set user e-mail address
        /// </summary>
        public string Mail
        {
            get { return m_strMail; }
            set { m_strMail = value; }
        }

        /// <summary>
        /// Get/Set feedback/error report id
        /// </summary>
        public int Type
        {
            get { return m_iType; }
            set { m_iType = value; }
        }

        /// <summary>
        /// store settings to file
        /// </summary>
        public void Save()
        {
            try
            {
                // FileMode.Create truncates any existing file, and FileShare.None keeps other
                // readers out while it is written.
                using (FileStream fs = new FileStream(s_strFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(FeedbackSettings));
                    xmlSerializer.Serialize(fs, this);
                }
            }
            catch (Exception)
            {
                // Save errors are never passed to the caller; only with a debugger attached does
                // execution stop here.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
        }
    }
}
