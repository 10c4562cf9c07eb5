/*
 * Defines two simple appearance types: a material with shininess, alpha, ambient intensity and
 * three colours, and a texture with an image reference, a coordinate string, a type and a repeat
 * flag. Each writes its values by name in GetObjectData and reads the same names back in its
 * serialization constructor, after the DSimpleAppereance base has handled its own part.
 */
using System;

namespace Shared.Semantic.Data
{
    [Serializable]
    public class DSimpleMaterial : DSimpleAppereance, ISimpleMaterial, ISimpleAppearance, IGml, IProperty
    {
        double shininess;

        public double Shininess
        {
            get { return shininess; }
            set { shininess = value; }
        }


        double alpha;

        public double Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        double ambientIntensity;

        public double AmbientIntensity
        {
            get { return ambientIntensity; }
            set { ambientIntensity = value; }
        }



        System.Drawing.Color specular;

        public System.Drawing.Color Specular
        {
            get { return specular; }
            set { specular = value; }
        }


        System.Drawing.Color diffuse;

        public System.Drawing.Color Diffuse
        {
            get { return diffuse; }
            set { diffuse = value; }
        }



        System.Drawing.Color emissive;

        public System.Drawing.Color Emissive
        {
            get { return emissive; }
            set { emissive = value; }
        }

        public DSimpleMaterial(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            Shininess = info.GetDouble("Shininess");
            Alpha = info.GetDouble("Alpha");
            AmbientIntensity = info.GetDouble("AmbientIntensity");
            // Each colour arrives as three bytes under "Name.R", "Name.G" and "Name.B".
            // SerializationInfo looks values up by name, so the order of reads need not match the
            // order of writes.
            Byte sr = info.GetByte("Specular.R");
            Byte sg = info.GetByte("Specular.G");
            Byte sb = info.GetByte("Specular.B");

            Byte dr = info.GetByte("Diffuse.R");
            Byte dg = info.GetByte("Diffuse.G");
            Byte db = info.GetByte("Diffuse.B");

            Byte er = info.GetByte("Emissive.R");
            Byte eg = info.GetByte("Emissive.G");
            Byte eb = info.GetByte("Emissive.B");

            // FromArgb with three arguments gives A = 255, so a Specular of A = 128, R = 10, G =
            // 20, B = 30 comes back as A = 255 with the same RGB, and a default Color.Empty comes
            // back as opaque black that is no longer empty.
            this.Diffuse = System.Drawing.Color.FromArgb(dr, dg, db);
            this.Emissive = System.Drawing.Color.FromArgb(er, eg, eb);
            this.Specular = System.Drawing.Color.FromArgb(sr, sg, sb);
        }

        /// <summary>
        /// Leaves all numbers at zero and the colours at their default empty value until they are
        /// set.
        /// </summary>
        public DSimpleMaterial()
        {

        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Shininess", this.Shininess);
            info.AddValue("Alpha", this.Alpha);
            info.AddValue("AmbientIntensity", this.AmbientIntensity);
            // Only R, G and B of each colour are written, and any alpha in the colour itself is
            // dropped, separately from the Alpha double above.
            info.AddValue("Specular.R", this.Specular.R);
            info.AddValue("Specular.G", this.Specular.G);
            info.AddValue("Specular.B", this.Specular.B);
            info.AddValue("Diffuse.R", this.Diffuse.R);
            info.AddValue("Diffuse.G", this.Diffuse.G);
            info.AddValue("Diffuse.B", this.Diffuse.B);
            info.AddValue("Emissive.R", this.Emissive.R);
            info.AddValue("Emissive.G", this.Emissive.G);
            info.AddValue("Emissive.B", this.Emissive.B);
        }
    }

    [Serializable]
    public class DSimpleTexture : DSimpleAppereance, ISimpleTexture, ISimpleAppearance, IGml, IProperty
    {
        string textureMap;

        public string TextureMap
        {
            get { return textureMap; }
            set { textureMap = value; }
        }

        string textureCoordinates;

        public string TextureCoordinates
        {
            get { return textureCoordinates; }
            set { textureCoordinates = value; }
        }

        TextureType textureType;

        public TextureType TextureType
        {
            get { return textureType; }
            set { textureType = value; }
        }


        bool isRepeat;

        public bool repeat
        {
            get { return isRepeat; }
            set { isRepeat = value; }
        }

        public DSimpleTexture(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
            // GetString returns null for a value that was null when written, so an unset
            // TextureMap or TextureCoordinates survives the round trip as null.
            TextureMap = info.GetString("TextureMap");
            TextureCoordinates = info.GetString("TextureCoordinates");
            // The texture type is kept as one byte and cast back to the enum, mirroring the (byte)
            // cast in GetObjectData.
            TextureType = (TextureType)(info.GetByte("TextureType"));
            repeat = info.GetBoolean("repeat");
        }

        /// <summary>
        /// Leaves the strings null, the type at its zero value and repeat false until they are set.
        /// </summary>
        public DSimpleTexture()
        {

        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("TextureMap", TextureMap);
            info.AddValue("TextureCoordinates", TextureCoordinates);
            info.AddValue("TextureType", (byte)TextureType);
            info.AddValue("repeat", repeat);
        }
    }

}
