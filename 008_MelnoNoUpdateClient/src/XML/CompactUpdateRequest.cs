/*
 * The request body that UpdateClient serializes and posts to the update server. It carries the
 * product id, version and build number, plus the installation's UUID, which is copied in just
 * before sending. Each value is a public read-write property, so the serializer writes each one as
 * an element.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;

namespace MelnoNo.UpdateClient.XML
{
    [XmlRootAttribute(Namespace="http://updates.example/SOFTWARE_UPDATE_SERVICE", IsNullable=false)]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://updates.example/SOFTWARE_UPDATE_SERVICE")]
    [Serializable]
    public class CompactUpdateRequest
    {
        private string m_strUUID;

        public string UUID
        {
            get { return this.m_strUUID; }
            set { this.m_strUUID = value; }
        }

        private string m_strProductId;

        public string ProductId
        {
            get { return this.m_strProductId; }
            set { this.m_strProductId = value; }
        }

        private string m_strProductVersion;

        public string ProductVersion
        {
            get { return this.m_strProductVersion; }
            set { this.m_strProductVersion = value; }
        }

        /// <summary>
        /// A short, so build numbers must lie within -32768 to 32767.
        /// </summary>
        private short m_siProductBuild;

        public short ProductBuild
        {
            get { return this.m_siProductBuild; }
            set { this.m_siProductBuild = value; }
        }
    }
}
