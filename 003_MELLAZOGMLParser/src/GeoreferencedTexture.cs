/*
 * Data holder for a georeferenced texture. The internal fields are set by parser code in this
 * assembly and exposed read-only, with an empty target list and a world-file preference that
 * defaults to true.
 */
namespace MELLAZO.GMLParser
{
    using System.Collections.Generic;

    public class GeoreferencedTexture
    {
        protected List<string> m_Targets;
        internal string m_ImageURI;
        internal string m_MimeType;
        internal string m_TextureType;
        internal string m_BorderColor;
        internal bool m_bPreferWorldFile;
        internal string m_ReferencePoint;
        internal string m_Orientation;

        public GeoreferencedTexture()
        {
            m_Targets = new List<string>();
            m_bPreferWorldFile = true;
        }

        public string ImageURI
        {
            get { return m_ImageURI; }
        }

        public bool PreferWorldFile
        {
            get { return m_bPreferWorldFile; }
        }

        public string ReferencePoint
        {
            get { return m_ReferencePoint; }
        }

        public string Orientation
        {
            get { return m_Orientation; }
        }

        public List<string> Targets
        {
            get { return m_Targets; }
        }

        /// <summary>
        /// True only when both the reference point and the orientation are present. A null or empty
        /// value in either gives false.
        /// </summary>
        public bool HasWorldFileInformation()
        {
            return !string.IsNullOrEmpty(ReferencePoint) && !string.IsNullOrEmpty(Orientation);
        }
    }
}
