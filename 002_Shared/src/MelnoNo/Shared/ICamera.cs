namespace MelnoNo.Shared
{
    /// <summary>
    /// Das Interface, um die Kamera zu steuern, und in einer plattformunabhängigen Art zugreifen zu können
    /// </summary>
    public interface ICamera
    {
        /// <summary>
        /// Block-level visibility test; a renderer can skip a whole block when this is false.
        /// </summary>
        bool IsBlockVisible(IBlock block);
        /// <summary>
        /// Visibility of a single tile, addressed by its iX and iZ indices within the given block.
        /// </summary>
        bool IsTileVisible(IBlock block, int iX, int iZ);
        float GetDistanceToCam(IBlock block);
        /// <summary>
        /// Distance used for streaming decisions, measured per tile (iX, iZ) rather than per block.
        /// </summary>
        float GetDistanceToCam_streaming(IBlock block, int iX, int iZ);
    }
}
