/*
 * Joins tiling, terrain texture and geometry access into one disposable source with an init step.
 */
using System;

namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    public interface ICCFConverterDataSource : ICCFTilingMechanism, ICCFTerrainTextureProvider, ICCFGeometryProvider, IDisposable
    {
        void InitConverterDataSource();
    }
}
