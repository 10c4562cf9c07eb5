/*
 * Models a parameterized texture: an image with optional mime type, texture type, border color and
 * wrap mode, plus targets that map ring ids to lists of texture coordinates. Equals and
 * GetHashCode look only at the image and its settings, never at targets, so textures that differ
 * only in targets compare equal. AppendXMLString writes the texture and all its targets as
 * prefixed XML. Clone copies the settings but starts with an empty target list. Target.Clone and
 * SetNewParent let targets be copied and attached to a new parent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MelnoNo.Shared.Common_Interfaces;

namespace MELLAZO.GMLParser
{
    public class ParameterizedTexture : ICloneable
    {
        #region members
        internal string          m_ImageURI;
        internal string          m_MimeType;
        internal string          m_TextureType;
        internal string          m_BorderColor;

        /// <summary>
        /// Targets in insertion order, which is also their order in the XML output.
        /// </summary>
        internal List<Target>    m_Targets;

        internal string          m_WrapMode;
        #endregion

        #region properties
        public string WrapMode
        {
            get { return m_WrapMode; }
        }
        #endregion

        #region class methods
        public ParameterizedTexture()
        {
            m_Targets = new List<Target>();
        }

        public override bool Equals(object obj)
        {
            // Any other type falls back to reference equality, so null or a non-texture gives
            // false.
            ParameterizedTexture theOther = obj as ParameterizedTexture;
            if (theOther == null)
                return base.Equals(obj);

            return theOther.ImageURI == ImageURI &&
                   theOther.m_MimeType == this.m_MimeType &&
                   theOther.m_TextureType == this.m_TextureType &&
                   theOther.m_BorderColor == this.m_BorderColor &&
                   theOther.WrapMode == this.WrapMode;
        }

        /// <summary>
        /// Combines the image URI hash with each non-null setting as 29 × hash + next, skipping
        /// null fields. Like Equals, it ignores targets.
        /// </summary>
        public override int GetHashCode()
        {
            int iRet = m_ImageURI.GetHashCode();
            if (m_MimeType != null)
            {
                iRet = 29 * iRet + m_MimeType.GetHashCode();
            }
            if (m_TextureType != null)
            {
                iRet = 29 * iRet + m_TextureType.GetHashCode();
            }
            if (m_BorderColor != null)
            {
                iRet = 29 * iRet + m_BorderColor.GetHashCode();
            }
            if (WrapMode != null)
            {
                iRet = 29 * iRet + WrapMode.GetHashCode();
            }
            return iRet;
        }

        public List<Target> Targets
        {
            get { return m_Targets; }
        }

        public string ImageURI
        {
            get { return m_ImageURI; }
            set { m_ImageURI = value; }
        }

        /// <summary>
        /// The prefix is prepended directly, so it must include any colon: "app:" yields
        /// &lt;app:ParameterizedTexture&gt;, and an empty prefix yields unprefixed tags. Optional
        /// settings are written only when non-null, in the order mimeType, textureType, wrapMode,
        /// borderColor.
        /// </summary>
        public void AppendXMLString(StringBuilder sb, string prefix)
        {
            sb.Append("\t<").Append(prefix).Append("ParameterizedTexture>").Append(Environment.NewLine);

            #region imageURI
            sb.Append("\t\t<").Append(prefix).Append("imageURI>");
            // The image URI passes through SecurityElement.Escape, so characters such as & become
            // entities.
            sb.Append(System.Security.SecurityElement.Escape(m_ImageURI));
            sb.Append("</").Append(prefix).Append("imageURI>").Append(Environment.NewLine);
            #endregion

            #region mimetype
            if (m_MimeType != null)
            {
                sb.Append("\t\t<").Append(prefix).Append("mimeType>");
                sb.Append(m_MimeType);
                sb.Append("</").Append(prefix).Append("mimeType>").Append(Environment.NewLine);
            }
            #endregion

            #region textureType
            if (m_TextureType != null)
            {
                sb.Append("\t\t<").Append(prefix).Append("textureType>");
                sb.Append(m_TextureType);
                sb.Append("</").Append(prefix).Append("textureType>").Append(Environment.NewLine);
            }
            #endregion

            #region wrapMode
            if (m_WrapMode != null)
            {
                sb.Append("\t\t<").Append(prefix).Append("wrapMode>");
                sb.Append(m_WrapMode);
                sb.Append("</").Append(prefix).Append("wrapMode>").Append(Environment.NewLine);
            }
            #endregion

            #region borderColor
            if (m_BorderColor != null)
            {
                sb.Append("\t\t<").Append(prefix).Append("borderColor>");
                sb.Append(m_BorderColor);
                sb.Append("</").Append(prefix).Append("borderColor>").Append(Environment.NewLine);
            }
            #endregion

            #region Targets
            foreach (Target target in this.Targets)
            {
                // The target id gets a leading "#", making the uri a fragment reference.
                sb.Append("\t\t<").Append(prefix).Append("target uri=\"#").Append(target.sTarget).Append("\">").Append(Environment.NewLine);

                sb.Append("\t\t\t<").Append(prefix).Append("TexCoordList>").Append(Environment.NewLine);
                foreach (KeyValuePair<string, IList<IVertexTextureCoordinate>> onTarget in target.TargetTextureCoordinates)
                {
                    // One textureCoordinates element per ring id, with the ring also written as a
                    // fragment reference.
                    sb.Append("\t\t\t\t<").Append(prefix).Append("textureCoordinates ring=\"#").Append(onTarget.Key).Append("\">");
                    int iIndex = 0;
                    foreach (IVertexTextureCoordinate tupel in onTarget.Value)
                    {
                        // Pairs are written as "t1 t2" in invariant culture, separated by single
                        // spaces with none trailing: (0, 0) and (1, 0.5) give "0 0 1 0.5".
                        sb.Append(tupel.t1.ToString(CultureInfo.InvariantCulture))
                          .Append(" ")
                          .Append(tupel.t2.ToString(CultureInfo.InvariantCulture));
                        if (++iIndex != onTarget.Value.Count) sb.Append(" ");
                    }
                    sb.Append("</").Append(prefix).Append("textureCoordinates>").Append(Environment.NewLine);
                }
                sb.Append("\t\t\t</").Append(prefix).Append("TexCoordList>").Append(Environment.NewLine);
                sb.Append("\t\t</").Append(prefix).Append("target>").Append(Environment.NewLine);
            }
            #endregion
            
            sb.Append("\t</").Append(prefix).Append("ParameterizedTexture>").Append(Environment.NewLine);
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// The memberwise copy shares all settings, but the clone gets its own empty target list,
        /// so targets added to it do not reach the original.
        /// </summary>
        public object Clone()
        {
            ParameterizedTexture clone = (ParameterizedTexture)MemberwiseClone();
            clone.m_Targets = new List<Target>();

            return clone;
        }
        #endregion

        #region sub class
        public class Target : SurfaceDataMember.ITargetable, ICloneable
        {
            #region members
            internal string m_Target;
            /// <summary>
            /// Maps a ring id to its texture coordinates; created once in the constructor and never
            /// replaced.
            /// </summary>
            protected readonly Dictionary<string, IList<IVertexTextureCoordinate>> m_TargetTextureCoordinates;
            #endregion

            #region properties
            /// <summary>
            /// Texture owning this target, set by the constructor or by SetNewParent.
            /// </summary>
            internal ParameterizedTexture m_Parent { get; private set; }

            public string sTarget
            {
                get { return m_Target; }
            }

            public Dictionary<string, IList<IVertexTextureCoordinate>> TargetTextureCoordinates
            {
                get { return m_TargetTextureCoordinates; }
            }
            #endregion

            #region class methods
            public Target(ParameterizedTexture parent)
            {
                m_Parent = parent;

                m_TargetTextureCoordinates = new Dictionary<string, IList<IVertexTextureCoordinate>>();
            }

            public void SetNewParent(ParameterizedTexture parent)
            {
                m_Parent = parent;
            }
            #endregion

            #region ICloneable Members
            /// <summary>
            /// Shallow copy: the clone shares the coordinate dictionary and the parent, which
            /// SetNewParent can then change.
            /// </summary>
            public object Clone()
            {
                return MemberwiseClone();
            }
            #endregion
        }
        #endregion
    }
}
