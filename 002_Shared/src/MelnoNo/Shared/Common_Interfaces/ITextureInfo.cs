namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Gibt Informationen zur Textur im Surface-Objekt zurück
    /// </summary>
    public interface ITextureInfo
    {
        /// <summary>
        /// Gets or sets the path to the texture as found inside the MelnoNo-file
        /// </summary>
        string Texture { get; set; }

        /// <summary>
        /// Gets or sets the resolution of the texture (can be 0, if no resolution is known, for example because of deep zoom, or because of lack of georeferencing meta-data, such as a worldfile!)
        /// </summary>
        float TextureResolution { get; set;}

        /// <summary>
        /// Gets or sets the height of the texture (can be 0, if no resolution is known!)
        /// </summary>
        int TextureHeight { get; set; }

        /// <summary>
        /// Gets or sets the width of the texture (can be 0, if no resolution is known!)
        /// </summary>
        int TextureWidth { get; set; }
    }
}
