/*
 * CompactFeedbackMessage is the root element of an XML feedback report. It carries product
 * identity, sender details, free text and a SystemInformation snapshot. XmlSerializer writes the
 * public read/write properties, so element names come from the property names (ProductBuild,
 * SenderName, SenderMail) and not from the protected backing fields. The constructor fills in a
 * default format version and an empty SystemInformation; this machine's data only appears if a
 * caller assigns the result of SystemInformation.Query.
 */
namespace MelnoNo.Shared.Common_XML
{
  using System.Xml.Serialization;
  using MelnoNo.Shared.XML;
  
  
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.melnono.de/COMPACT_FEEDBACK_MESSAGE")]
  [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.melnono.de/COMPACT_FEEDBACK_MESSAGE", IsNullable=false)]
  public class CompactFeedbackMessage {
        
        protected SystemInformation m_SystemInformation;
        protected string m_strVersion;
        protected short m_sType;
        protected string m_strProductId;
        protected string m_strProductVersion;
        protected short m_sBuild;
        protected string m_strName;
        protected string m_strMail;
        protected string m_strTagline;
        protected string m_strDescription;
        
        public CompactFeedbackMessage() {
            // Starts with an unqueried SystemInformation, so a fresh message carries default
            // values and not this machine's data.
            this.m_SystemInformation = new SystemInformation();
            // Default format version, written whenever the caller does not set Version.
            this.m_strVersion = "1.0";
        }
        
        public string Version {
            get {
                return this.m_strVersion;
            }
            set {
                this.m_strVersion = value;
            }
        }
        
        /// <summary>
        /// Stored as a plain short; nothing here ties it to ReportType, so a cast is needed to
        /// convert between the two.
        /// </summary>
        public short Type {
            get {
                return this.m_sType;
            }
            set {
                this.m_sType = value;
            }
        }
        
        public string ProductId {
            get {
                return this.m_strProductId;
            }
            set {
                this.m_strProductId = value;
            }
        }
        
        public string ProductVersion {
            get {
                return this.m_strProductVersion;
            }
            set {
                this.m_strProductVersion = value;
            }
        }
        
        public short ProductBuild {
            get {
                return this.m_sBuild;
            }
            set {
                this.m_sBuild = value;
            }
        }
        
        public string SenderName {
            get {
                return this.m_strName;
            }
            set {
                this.m_strName = value;
            }
        }
        
        public string SenderMail {
            get {
                return this.m_strMail;
            }
            set {
                this.m_strMail = value;
            }
        }
        
        public string Tagline {
            get {
                return this.m_strTagline;
            }
            set {
                this.m_strTagline = value;
            }
        }
        
        public string Description {
            get {
                return this.m_strDescription;
            }
            set {
                this.m_strDescription = value;
            }
        }
        
        public SystemInformation SystemInformation {
            get {
                return this.m_SystemInformation;
            }
            set {
                this.m_SystemInformation = value;
            }
        }


		/// <summary>
		/// Members are numbered implicitly from Error = 0, so ChangeRequest is 1 and Misc is 2;
		/// inserting a member shifts every later number.
		/// </summary>
		public enum ReportType
		{
			Error = 0,
			ChangeRequest,
			Misc
		}
    }
}
