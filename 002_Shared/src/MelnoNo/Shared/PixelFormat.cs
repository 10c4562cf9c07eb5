namespace MelnoNo.Shared
{
    /// <summary>
    /// XNA-Pixel-Formate auf DirectX 9-Pixel-Formate gemappt (und dabei leicht umbenannt)
    /// </summary>
    public enum PixelFormat
    {
        /// <summary>
        /// No alpha channel, 5 bits for red, 6 bits for green and 5 bits for blue
        /// </summary>
        R5G6B5 = 23,
        /// <summary>
        /// 1 bit for alpha, 5 bits for red, green, and blue
        /// </summary>
        A1R5G5B5 = 25,
        /// <summary>
        /// No alpha channel, 5 bits for red, green, and blue. The dwRGBAlphaBitMask member is set to 0x0.
        /// </summary>
        X1R5G5B5 = 24,
        /// <summary>
        /// 8 bits for alpha, red, green, and blue
        /// </summary>
        A8R8G8B8 = 21,
        /// <summary>
        /// 8 bits for red, green, and blue. The dwRGBAlphaBitMask member is set to 0x0
        /// </summary>
        X8R8G8B8 = 33,
        /// <summary>
        /// S3 Texture Compression
        /// </summary>
        DXT1 = 827611204,
        /// <summary>
        /// S3 Texture Compression
        /// </summary>
        DXT2 = 844388420,
        /// <summary>
        /// S3 Texture Compression
        /// </summary>
        DXT3 = 861165636,
        /// <summary>
        /// S3 Texture Compression
        /// </summary>
        DXT4 = 877942852,
        /// <summary>
        /// S3 Texture Compression
        /// </summary>
        DXT5 = 894720068,
        /// <summary>
        /// DDS file compressed with DXT1
        /// </summary>
        COMPRESSED_DDS_DXT1 = DXT1
    }
}
