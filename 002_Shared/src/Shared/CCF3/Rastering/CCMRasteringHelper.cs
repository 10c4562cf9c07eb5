/*
 * Maps a block index to a CCM index axis by axis, dividing each block number by 100 with rounding
 * while keeping its sign.
 */
namespace Shared.CCF3.Rastering
{
    public static class CCMRasteringHelper
    {
        public static CCMIdx GetCCMIdx(BlockIdx idx)
        {
            short x = GetCCMIdx_helper(idx.X);
            short y = GetCCMIdx_helper(idx.Y);
            return new CCMIdx(x, y);
        }

        /// <summary>
        /// Adds 50 before dividing so the magnitude rounds half up: 149 gives 1, 150 gives 2, -250
        /// gives -3, and 1 to 49 give 0. Zero throws, and short.MinValue makes Math.Abs throw.
        /// </summary>
        private static short GetCCMIdx_helper(short blockIndex)
        {
            if (blockIndex == 0)
            {
                throw new System.Exception("Block 0 is not allowed");
            }
            if (blockIndex < 0)
            {
                return checked((short) (-(System.Math.Abs(blockIndex) + 50)/100));
            }
            return checked((short) ((System.Math.Abs(blockIndex) + 50)/100));
        }

        private static short GetCCMIdx_helper_10(short blockIndex)
        {
            if (blockIndex == 0)
            {
                throw new System.Exception("Block 0 is not allowed");
            }
            if (blockIndex < 0)
            {
                return checked((short) (-System.Math.Abs(blockIndex)/2));
            }
            return checked((short) (System.Math.Abs(blockIndex)/2));
        }
    }
}
