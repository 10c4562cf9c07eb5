/*
 * Texture data: a texture string, a resolution, Area_qcm, and an integer width and height.
 */
using System;

namespace Shared.Interfaces
{
    public interface ITextureInfo
    {
        String Texture { get; set; }
        Single TextureResolution { get; set; }
        Single Area_qcm { get; set; }
        int TextureHeight { get; set; }
        int TextureWidth { get; set; }
    }
}
