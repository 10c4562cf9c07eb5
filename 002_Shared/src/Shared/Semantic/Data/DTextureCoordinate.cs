/*
 * Attaches a texture coordinate string to a target. The inherited DTarget serialization writes the
 * object's ID under "Ref" with a null base ID, and this class adds its coordinates under
 * "TextureCoordinates".
 */
using System;

namespace Shared.Semantic.Data
{
    [Serializable]
    public class DTextureCoordinate : DTarget, ITextureCoordinate
    {
        string textureCoordinates;

        public DTextureCoordinate(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // A value that was null when GetObjectData wrote it comes back here as null.
            TextureCoordinates = info.GetString("TextureCoordinates");
        }

        public DTextureCoordinate()
        {

        }

        public string TextureCoordinates
        {
            get { return textureCoordinates; }
            set { textureCoordinates = value; }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("TextureCoordinates", TextureCoordinates);
        }
    }
}
