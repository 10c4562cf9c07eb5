using Shared.Formats.Common;
using Shared.Geo.Interfaces;

namespace Shared.Interfaces
{
    /// <summary>
    /// The Camera protocol for this writer framework. 
    /// The functions of the ICamera interface tell the AGeoTreeWriter which parts of the data are visible and buffer them up until they are needed for a streaming tree. 
    /// Parts that are invsible or that lie outside the frustum are thrown away, instead if buffered up.
    /// Frustum culling should be conservative, so even if you don't write a frustum-precise implementation, 
    ///  so you can safley return true, because the latter will allways result in a valid streaming tree, 
    ///  although it might contain a little more error.
    /// </summary>
    public interface ICamera
    {
        /// <summary>
        /// Implementations may return true when unsure; extra visible blocks still give a valid
        /// tree.
        /// </summary>
        bool IsBlockVisible(IBlock block);

        bool IsBlockVisible(IModelBox box);
            
        /// <summary>
        /// Determines if a given Segment is visible by this camera.
        /// This function is seldom called and can be intimidatingly complex 
        /// if a sophisticated culling strategy is in use. 
        /// It is only called, when we reach a leaf block and decide whether to split it, 
        /// based on the complexity count. 
        /// In the streaming tree that the AGeoTreeWriter builds, 
        /// this function directly transforms into frustum culling of single objects.
        /// </summary>
        /// <param name="block">the block the segment blongs to. A block is tiles.SPAN x tiles.SPAN blocks.</param>
        /// <param name="idx">the index of the segment in the block.</param>
        bool IsSegmentVisible(IBlock block, LocalSegmentIdx idx);
        /// <summary>
        /// Same conservative rule as for segments.
        /// </summary>
        bool IsTileVisible(IBlock block, LocalTileIdx idx);

        float GetDistanceToCam(IBlock block);
        float GetDistanceToCam(BlockIdx block);
        float GetDistanceToCam(IModelBox box);
        /// <summary>
        /// The _streaming variants measure single segments or tiles within a block instead of the
        /// whole block.
        /// </summary>
        float GetDistanceToCam_streaming(IBlock block, LocalSegmentIdx idx);
        float GetDistanceToCam_streaming(IBlock block, LocalTileIdx idx);
    }
}
