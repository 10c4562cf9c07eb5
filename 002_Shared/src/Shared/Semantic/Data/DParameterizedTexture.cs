/*
 * Describes a parameterized texture appearance through an image URI, a texture type, a wrap mode
 * and a border color, each behind a plain get/set property. GetObjectData and the matching
 * constructor first let DAppearanceMember handle its own data, then write or read these four
 * values under fixed keys.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Drawing;

namespace Shared.Semantic.Data
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    [Serializable]
    public class DParameterizedTexture : DAppearanceMember, IParameterizedTexture, IAppearanceMember, IGml, IProperty
    {
        private string imageURI;
        /// <summary>Schlüssel für die Oberflächentyp</summary>
        private TextureType textureType;
        private Color borderColor;
        private WrapMode wrapMode;
        /// <summary>
        /// Leaves every field at its default: imageURI is null, both enums are at their zero value
        /// and borderColor is Color.Empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DParameterizedTexture()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DParameterizedTexture(
            SerializationInfo info, 
            StreamingContext context)
            : base(info, context)
        {
            this.ImageURI = info.GetString("ImageURI");
            // TextureType and WrapMode travel as single bytes, so the cast back only restores enum
            // values in the 0 to 255 range that GetObjectData wrote.
            this.TextureType = (TextureType)info.GetByte("TextureType");
            this.WrapMode = (WrapMode)info.GetByte("WrapMode");
            BorderColor = (Color)info.GetValue("BorderColor", typeof(Color));
        }

        public string ImageURI
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return imageURI; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { imageURI = value; }
        }
        public TextureType TextureType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return textureType; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { textureType = value; }
        }
        public Color BorderColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return borderColor; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { borderColor = value; }
        }
        public WrapMode WrapMode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return wrapMode; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { wrapMode = value; }
        }
        #region Member
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ImageURI", ImageURI);
            // The byte casts here must match the GetByte calls in the constructor; changing the
            // stored type on one side without the other breaks reading.
            info.AddValue("TextureType", (byte)TextureType);
            info.AddValue("WrapMode", (byte)WrapMode);
            info.AddValue("BorderColor", BorderColor);
        }
        #endregion
    }
}
