namespace Shared.Constants
{
    /// <summary>
    /// The numeric values are part of the format and must not be renumbered.
    /// </summary>
    public enum PixelFormat
    {
        R5G6B5 = 23,

        A1R5G5B5 = 25,

        /// <remarks>
        /// 16-bit pixel format where 5 bits are reserved for each component.
        /// </remarks>
        X1R5G5B5 = 24,

        /// <remarks>
        /// 32-bit pixel format using 8 bits for each component.
        /// </remarks>
        A8R8G8B8 = 21,

        /// <remarks>
        /// 32-bit pixel format using 8 bits for each component.
        /// </remarks>
        X8R8G8B8 = 33,

        DXT1 = 827611204,
        DXT2 = 844388420,
        DXT3 = 861165636,
        DXT4 = 877942852,
        DXT5 = 894720068,
    }
}
