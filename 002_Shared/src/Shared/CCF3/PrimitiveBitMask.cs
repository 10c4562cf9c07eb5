using System;

namespace Shared.CCF3
{
    [Flags]
    public enum PrimitiveBitMask
    {
        /// <summary>
        /// Bits 0 to 5 give the primitive topology.
        /// </summary>
        IsTriangleList = 1,       // might not be used at all
        IsTriangleStrip = 2,
        IsTriangleFan = 4,
        IsLineStrip = 8,          // might not be used at all
        IsLineList = 16,
        IsPointList = 32,         // might not be used at all

        HasGlobalMaterial = 64,   // not used yet
        HasLocalMaterial = 128,   // not used yet
        HasOpacity = 256,         // not used yet
        HasTexture = 512,

        /// <summary>
        /// Bits 10 to 12 select the texture address mode.
        /// </summary>
        TextureAdressMode_Mirror = 1024,
        TextureAdressMode_Wrap = 2048,
        TextureAdressMode_Clamp = 4096,

        /// <summary>
        /// Bits 13 and 14 select the cull order.
        /// </summary>
        Renderstate_CullCW  = 1<<13,
        Renderstate_CullCCW = 1<<14,

        /// <summary>
        /// Bits 15 and 16 describe texture alpha handling.
        /// </summary>
        HasTextureAlpha = (1<<15),
        HasTextureOnlyAlphaTest = (1<<16)
    };
}
