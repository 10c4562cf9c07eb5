/*
 * Models an X3D-style material: ambient intensity, diffuse, emissive and specular RGB colors,
 * shininess, transparency, a smooth flag and a list of target ids. The constructor sets default
 * values, and a static instance built with it serves as the reference. AppendXMLString writes only
 * properties that differ from those defaults, plus every target. Equals and GetHashCode cover all
 * material properties but not targets, so materials applied to different surfaces still compare
 * equal. Clone copies the properties and starts an empty target list.
 */
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace MELLAZO.GMLParser
{
    public class X3DMaterial : SurfaceDataMember.ITargetable, System.ICloneable
    {
        #region members
        internal float              m_AmbientIntensity;
        /// <summary>
        /// Color arrays hold red, green and blue at indices 0 to 2. Equals, GetHashCode and
        /// AppendXMLString read all three, so any array stored here needs at least three values.
        /// </summary>
        internal float[]            m_DiffuseColor;
        internal float[]            m_EmisiveColor;
        internal float[]            m_SpecularColor;
        internal float              m_Shininess;
        internal float              m_Transparency;

        internal bool               m_bIsSmooth;

        /// <summary>
        /// Target ids without the leading "#", which AppendXMLString adds.
        /// </summary>
        protected List<string>      m_Targets;
        #endregion

        #region default values
        /// <summary>
        /// Reference for the default checks. It is built by the parameterless constructor, so
        /// changing a default there also changes what AppendXMLString omits.
        /// </summary>
        private static readonly X3DMaterial DefaultValues = new X3DMaterial();
        #endregion

        #region properties
        public float AmbientIntensity
        {
            get { return m_AmbientIntensity; }
        }

        public float[] DiffuseColor
        {
            get { return m_DiffuseColor; }
        }

        public float[] EmisiveColor
        {
            get { return m_EmisiveColor; }
        }

        public float[] SpecularColor
        {
            get { return m_SpecularColor; }
        }

        public float Shininess
        {
            get { return m_Shininess; }
        }

        public float Transparency
        {
            get { return m_Transparency; }
        }

        public bool IsSmooth
        {
            get { return m_bIsSmooth; }
        }

        public List<string> Targets
        {
            get { return m_Targets; }
        }
        #endregion

        #region class methods
        /// <summary>
        /// Defaults: ambient 0.2, diffuse grey 0.8 0.8 0.8, emissive black, specular white,
        /// shininess 0.2, transparency 0, not smooth.
        /// </summary>
        public X3DMaterial()
        {
            m_AmbientIntensity  = 0.2f;
            m_DiffuseColor      = new float[] { 0.8f, 0.8f, 0.8f };
            m_EmisiveColor      = new float[] { 0.0f, 0.0f, 0.0f };
            m_SpecularColor     = new float[] { 1.0f, 1.0f, 1.0f };
            m_Shininess         = 0.2f;
            m_Transparency      = 0.0f;

            m_bIsSmooth         = false;

            m_Targets = new List<string>();
        }

        public override bool Equals(object obj)
        {
            X3DMaterial theOther = obj as X3DMaterial;
            // Anything that is not an X3DMaterial falls back to reference equality and gives
            // false.
            if (theOther == null)
                return base.Equals(obj);

            // Floats are compared with ==, so a NaN component makes a material unequal even to
            // itself. Targets are not compared.
            return 
                this.m_AmbientIntensity == theOther.m_AmbientIntensity &&
                this.m_DiffuseColor[0] == theOther.m_DiffuseColor[0] &&
                this.m_DiffuseColor[1] == theOther.m_DiffuseColor[1] &&
                this.m_DiffuseColor[2] == theOther.m_DiffuseColor[2] &&
                this.m_EmisiveColor[0] == theOther.m_EmisiveColor[0] &&
                this.m_EmisiveColor[1] == theOther.m_EmisiveColor[1] &&
                this.m_EmisiveColor[2] == theOther.m_EmisiveColor[2] &&
                this.m_SpecularColor[0] == theOther.m_SpecularColor[0] &&
                this.m_SpecularColor[1] == theOther.m_SpecularColor[1] &&
                this.m_SpecularColor[2] == theOther.m_SpecularColor[2] &&
                this.m_Shininess == theOther.m_Shininess &&
                this.m_Transparency == theOther.m_Transparency &&
                this.m_bIsSmooth == theOther.m_bIsSmooth;
        }

        public override int GetHashCode()
        {
            // Folds every field Equals checks, as 29 × hash + next.
            int iRet = m_AmbientIntensity.GetHashCode();
            
            iRet = 29 * iRet + m_DiffuseColor[0].GetHashCode();
            iRet = 29 * iRet + m_DiffuseColor[1].GetHashCode();
            iRet = 29 * iRet + m_DiffuseColor[2].GetHashCode();

            iRet = 29 * iRet + m_EmisiveColor[0].GetHashCode();
            iRet = 29 * iRet + m_EmisiveColor[1].GetHashCode();
            iRet = 29 * iRet + m_EmisiveColor[2].GetHashCode();

            iRet = 29 * iRet + m_SpecularColor[0].GetHashCode();
            iRet = 29 * iRet + m_SpecularColor[1].GetHashCode();
            iRet = 29 * iRet + m_SpecularColor[2].GetHashCode();

            iRet = 29 * iRet + m_Shininess.GetHashCode();

            iRet = 29 * iRet + m_Transparency.GetHashCode();

            iRet = 29 * iRet + m_bIsSmooth.GetHashCode();

            return iRet;
        }

        public void AppendXMLString(StringBuilder sb, string prefix)
        {
            // The prefix is prepended directly, so "app:" gives <app:X3DMaterial> and an empty
            // prefix gives unprefixed tags.
            sb.Append("\t<").Append(prefix).Append("X3DMaterial>").Append(System.Environment.NewLine);

            #region ambientIntensity
            // Each property is written only if it differs from DefaultValues, and the comparison
            // is exact, so 0.2000001 counts as a change. An all-default material produces just its
            // start tag, targets and end tag.
            if (this.AmbientIntensity != DefaultValues.AmbientIntensity)
            {
                sb.Append("\t\t<").Append(prefix).Append("ambientIntensity>");
                sb.Append(AmbientIntensity.ToString(CultureInfo.InvariantCulture));
                sb.Append("</").Append(prefix).Append("ambientIntensity>").Append(System.Environment.NewLine);
            }
            #endregion

            #region diffuseColor
            // A color is written whole when any one component differs. With prefix "app:", diffuse
            // 1 0 0 gives <app:diffuseColor>1 0 0</app:diffuseColor>; emissive and specular follow
            // the same rule.
            if (this.DiffuseColor[0] != DefaultValues.DiffuseColor[0] ||
                this.DiffuseColor[1] != DefaultValues.DiffuseColor[1] ||
                this.DiffuseColor[2] != DefaultValues.DiffuseColor[2])
            {
                sb.Append("\t\t<").Append(prefix).Append("diffuseColor>");
                sb.Append(DiffuseColor[0].ToString(CultureInfo.InvariantCulture))
                  .Append(" ")
                  .Append(DiffuseColor[1].ToString(CultureInfo.InvariantCulture))
                  .Append(" ")
                  .Append(DiffuseColor[2].ToString(CultureInfo.InvariantCulture));
                sb.Append("</").Append(prefix).Append("diffuseColor>").Append(System.Environment.NewLine);
            }
            #endregion

            #region emissiveColor
            if (this.EmisiveColor[0] != DefaultValues.EmisiveColor[0] ||
                this.EmisiveColor[1] != DefaultValues.EmisiveColor[1] ||
                this.EmisiveColor[2] != DefaultValues.EmisiveColor[2])
            {
                sb.Append("\t\t<").Append(prefix).Append("emissiveColor>");
                sb.Append(EmisiveColor[0].ToString(CultureInfo.InvariantCulture))
                  .Append(" ")
                  .Append(EmisiveColor[1].ToString(CultureInfo.InvariantCulture))
                  .Append(" ")
                  .Append(EmisiveColor[2].ToString(CultureInfo.InvariantCulture));
                sb.Append("</").Append(prefix).Append("emissiveColor>").Append(System.Environment.NewLine);
            }
            #endregion

            #region specularColor
            if (this.SpecularColor[0] != DefaultValues.SpecularColor[0] ||
                this.SpecularColor[1] != DefaultValues.SpecularColor[1] ||
                this.SpecularColor[2] != DefaultValues.SpecularColor[2])
            {

                sb.Append("\t\t<").Append(prefix).Append("specularColor>");
                sb.Append(SpecularColor[0].ToString(CultureInfo.InvariantCulture))
                  .Append(" ")
                  .Append(SpecularColor[1].ToString(CultureInfo.InvariantCulture))
                  .Append(" ")
                  .Append(SpecularColor[2].ToString(CultureInfo.InvariantCulture));
                sb.Append("</").Append(prefix).Append("specularColor>").Append(System.Environment.NewLine);
            }
            #endregion

            #region shininess
            // Shininess and transparency use the same exact comparison and are written in
            // invariant culture, so 0.5 appears as "0.5", never with a comma.
            if (this.Shininess != DefaultValues.Shininess)
            {
                sb.Append("\t\t<").Append(prefix).Append("shininess>");
                sb.Append(Shininess.ToString(CultureInfo.InvariantCulture));
                sb.Append("</").Append(prefix).Append("shininess>").Append(System.Environment.NewLine);
            }
            #endregion

            #region transparency
            if (this.Transparency != DefaultValues.Transparency)
            {
                sb.Append("\t\t<").Append(prefix).Append("transparency>");
                sb.Append(Transparency.ToString(CultureInfo.InvariantCulture));
                sb.Append("</").Append(prefix).Append("transparency>").Append(System.Environment.NewLine);
            }
            #endregion

            #region isSmooth
            if (this.IsSmooth != DefaultValues.IsSmooth)
            {
                sb.Append("\t\t<").Append(prefix).Append("isSmooth>");
                // Written as lower-case "true" or "false". Since the default is false, only "true"
                // can appear.
                sb.Append(IsSmooth ? "true" : "false");
                sb.Append("</").Append(prefix).Append("isSmooth>").Append(System.Environment.NewLine);
            }
            #endregion

            #region targets
            // Every target becomes its own target element holding "#id", after all properties.
            foreach (string sTargetTag in this.Targets)
            {
                sb.Append("\t\t<").Append(prefix).Append("target>");
                sb.Append('#').Append(sTargetTag);
                sb.Append("</").Append(prefix).Append("target>").Append(System.Environment.NewLine);
            }
            #endregion

            sb.Append("\t</").Append(prefix).Append("X3DMaterial>").Append(System.Environment.NewLine);
        }
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            // MemberwiseClone copies the color array references, so the clone shares them with the
            // original. Writing one component changes both; replacing a whole array does not.
            X3DMaterial clone = (X3DMaterial)MemberwiseClone();
            // The clone gets its own empty target list, so targets are never carried over.
            if (clone.m_Targets != null)
            {
                clone.m_Targets = new List<string>();
            }

            return clone;
        }
        #endregion
    }
}
