/*
 * Rasters space into whole blocks by giving the base one subdivision per block, so a BlockIdx's X
 * and Y serve directly as raster indices when computing the block's geo box.
 */
using Shared.Interfaces;
namespace Shared.CCF3.Rastering
{
    public class BlockRasteringHelper : RasteringHelper
    {
        public BlockRasteringHelper(IVertex origin, decimal blockDimension, bool bRightHandCoordinateSystem) :
            base(origin, blockDimension, 1, bRightHandCoordinateSystem)
        {
        }

        public IGeoBox GetBlockRegionInOriginalCoordinatesystemForInputSource(BlockIdx idx, bool bWithDelta)
        {
            return GetRasterRegionInOriginalCoordinatesystem(idx.X, idx.Y, bWithDelta);
        }
    }
}
