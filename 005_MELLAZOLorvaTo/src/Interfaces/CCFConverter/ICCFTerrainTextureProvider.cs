/*
 * Declares a disposable provider with an init call that hands back a terrain texture Stream,
 * through an out parameter, for a bounding box.
 */
namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    using System;
    using MelnoNo.Shared.Common_Interfaces;
    using System.IO;

    public interface ICCFTerrainTextureProvider : IDisposable
    {
        void InitTerrainTextureProvider();

        void GetTerrainTexture(IGeoBox boundingboxout, out Stream texture);
    }
}
