/*
 * Declares a tiling contract with an init call that reports the model origin vertex, segment and
 * tile counts, and a decimal block size.
 */
namespace MELLAZO.LorvaTo.Interfaces.CCFConverter
{
    using MelnoNo.Shared.Common_Interfaces;

    public interface ICCFTilingMechanism
    {
        void InitCCFTilingMechanism();

        IVertex GetModelOrigin();

        int GetSegmentCount();

        int GetTileCount();

        decimal GetBlockSize();
    }
}
