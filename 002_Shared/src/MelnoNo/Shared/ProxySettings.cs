namespace MelnoNo.Shared
{
    using System;
    using System.IO;
    using System.Net;
    using System.Xml.Serialization;

    /// <summary>
    /// The kept proxy choice of the feedback and update clients; Apply sets it for web requests.
    /// </summary>
    [Serializable()]
    [XmlRootAttribute("ProxySettings", Namespace="http://www.melnono.de/COMPACT_PROXY_SETTINGS", IsNullable=false)]
    public class ProxySettings
    {
        /// <summary>
        /// System = the machine's settings, None = direct connection, Manual = Host and Port.
        /// </summary>
        public enum ProxyMode { System = 0, None, Manual }

        private static ProxySettings s_Instance = null;
        private static readonly string s_strFilename = Constants.UserSettingsPath + "ProxySettings.xml"; //!< XML setting filename

        private ProxyMode m_eMode = ProxyMode.System;
        private string m_strHost = "";
        private int m_iPort = 8080;

        /// <summary>
        /// get singleton instance, read from the settings file once.
        /// </summary>
        public static ProxySettings GetInstance()
        {
            if (s_Instance == null)
            {
                try
                {
                    using (FileStream fs = new FileStream(s_strFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                        s_Instance = (ProxySettings)new XmlSerializer(typeof(ProxySettings)).Deserialize(fs);
                }
                catch (Exception)
                {
                    s_Instance = new ProxySettings();
                }
            }
            return s_Instance;
        }

        protected ProxySettings()
        {
        }

        public ProxyMode Mode
        {
            get { return m_eMode; }
            set { m_eMode = value; }
        }

        public string Host
        {
            get { return m_strHost; }
            set { m_strHost = value; }
        }

        public int Port
        {
            get { return m_iPort; }
            set { m_iPort = value; }
        }

        /// <summary>
        /// sets the proxy that web requests created from now on use
        /// </summary>
        public void Apply()
        {
            if (m_eMode == ProxyMode.Manual)
                WebRequest.DefaultWebProxy = new WebProxy(m_strHost, m_iPort);
            else if (m_eMode == ProxyMode.None)
                WebRequest.DefaultWebProxy = new WebProxy();
            else
                WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
        }

        /// <summary>
        /// store settings to file
        /// </summary>
        public void Save()
        {
            try
            {
                using (FileStream fs = new FileStream(s_strFilename, FileMode.Create, FileAccess.Write, FileShare.None))
                    new XmlSerializer(typeof(ProxySettings)).Serialize(fs, this);
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
        }
    }
}
