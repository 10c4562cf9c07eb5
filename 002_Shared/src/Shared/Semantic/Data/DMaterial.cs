/*
 * Describes a surface material with ambient intensity, diffuse, emissive and specular colours,
 * shininess, transparency and a smoothness flag. The parameterless constructor fills in default
 * values. GetObjectData and the deserialization constructor write and read all seven members
 * unconditionally under fixed keys, after the base appearance data.
 */
namespace Shared.Semantic.Data
{
    using Intf = Shared.Semantic;
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    public class DMaterial : DAppearanceMember, IMaterial, IAppearanceMember, IGml, IProperty
    {
        #region Instance Constructor(s)

        /// <summary>
        /// The defaults give a light grey diffuse colour, no emission, white specular highlights
        /// and an Alpha of 0.
        /// </summary>
        public DMaterial()
        {
            AmbientIntensity = 0.2d;
            Diffuse = System.Drawing.Color.FromArgb(204, 204, 204);
            Emissive = System.Drawing.Color.Black;
            Specular = System.Drawing.Color.White;
            Shininess = 0.2d;
            Alpha = 0.0d;
            isSmooth = false;
        }

        /// <summary>
        /// Every key is required, because SerializationInfo throws a SerializationException if one
        /// is absent. Adding a member here without a matching GetObjectData entry therefore breaks
        /// reading.
        /// </summary>
        public DMaterial(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            AmbientIntensity = info.GetDouble("ambientIntensity");
            // Colours are stored as System.Drawing.Color values and cast back from GetValue.
            Diffuse = (System.Drawing.Color)info.GetValue("diffuseColor", typeof(System.Drawing.Color));
            Emissive = (System.Drawing.Color)info.GetValue("emissiveColor", typeof(System.Drawing.Color));
            Specular = (System.Drawing.Color)info.GetValue("specularColor", typeof(System.Drawing.Color));
            Shininess = info.GetDouble("shininess");
            // Alpha is stored under the key "transparency"; the reader matches the key name, not
            // the property name.
            Alpha = info.GetDouble("transparency");
            isSmooth = info.GetBoolean("isSmooth");
        }

        #endregion Instance Constructor(s)

        #region signatures from Interface 'IMaterial'

        public double AmbientIntensity
        {
            get;
            set;
        }

        public System.Drawing.Color Diffuse
        {
            get;
            set;
        }

        public System.Drawing.Color Emissive
        {
            get;
            set;
        }

        public System.Drawing.Color Specular
        {
            get;
            set;
        }

        public double Shininess
        {
            get;
            set;
        }

        public double Alpha
        {
            get;
            set;
        }

        public bool isSmooth
        {
            get;

            set;
        }

        #endregion signatures from Interface 'IMaterial'

        #region Instance method(s) 'Public'

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ambientIntensity", AmbientIntensity);
            info.AddValue("diffuseColor", Diffuse);
            info.AddValue("emissiveColor", Emissive);
            info.AddValue("specularColor", Specular);
            info.AddValue("shininess", Shininess);
            info.AddValue("transparency", Alpha);
            info.AddValue("isSmooth", isSmooth);
        }

        #endregion Instance method(s) 'Public'
    }
}
