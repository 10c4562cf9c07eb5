/*
 * The server's reply is deserialized into this type. It holds the offered version, build number,
 * release date and download link. Each is a read-write property backed by a private field.
 * Elements missing from the reply leave their defaults: null for strings, 0 for the build and
 * DateTime.MinValue for the date.
 */
using System;
using System.Xml.Serialization;

namespace MelnoNo.UpdateClient.XML
{
    [XmlTypeAttribute(AnonymousType = true, Namespace = "http://updates.example/SOFTWARE_UPDATE_SERVICE")]
    [XmlRootAttribute(Namespace = "http://updates.example/SOFTWARE_UPDATE_SERVICE", IsNullable = false)]
    [Serializable]
    public class CompactUpdateResponse
    {
        private string m_strDownloadLink;

        public string ProductVersion
        {
            get { return m_strVersion; }
            set { m_strVersion = value; }
        }

        public short ProductBuild
        {
            get { return m_siBuild; }
            set { m_siBuild = value; }
        }

        public DateTime ReleaseDate
        {
            get { return m_dtRelease; }
            set { m_dtRelease = value; }
        }

        public string DownloadLink
        {
            get { return m_strDownloadLink; }
            set { m_strDownloadLink = value; }
        }

        private short m_siBuild;

        private string m_strVersion;

        private DateTime m_dtRelease;
    }
}
