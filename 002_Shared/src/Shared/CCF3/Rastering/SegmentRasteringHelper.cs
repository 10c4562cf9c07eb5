using Shared.Classes;
using Shared.Interfaces;
using GeoVector3 = MelnoNo.Shared.GeoVector3;
using System;

namespace Shared.CCF3.Rastering
{
    /// <summary>
    /// Ein Block von Segmenten (Rasterquadrate) mit spezieller Bezugskoordinate
    /// 
    /// Origin ist der Punkt unten links!
    /// </summary>
    public class SegmentRasteringHelper : RasteringHelper
    {
        public SegmentRasteringHelper(IVertex origin, decimal blockDimension, int blockSubdivisions, bool bRightHandCoordinateSystem)
            : base(origin, blockDimension, blockSubdivisions, bRightHandCoordinateSystem)
        {
        }

        #region public properties

        /// <summary>
        /// Die Kantenlänge der Rasterzellen (in Meter)
        /// </summary>
        public decimal SegmentDimension
        {
            get { return dRasterDimension; }
        }

        /// <summary>
        /// Wie viele Rasterquadrate hat der Block pro Kante
        /// </summary>
        public int SegmentCount
        {
            get { return blockSubdivisions; }
        }

        #endregion

        #region public methods

        #region GetTileRegionOriginalCoordinatesystem

        /// <summary>
        /// Berechnet für die gegebenen Indices die Region des Rasterquadrates im Originalkoordinatensystem (d.h. in UTM mit rechter-Hand-Regel - kann also negativ sein)
        /// </summary>
        /// <param name="idx">Der Rasterquadrat-Index (in Blockkoordinaten)</param>
        /// <returns>Die Region in UTM Koordinaten (ggf. mit negativen Werten)</returns>
        public IGeoBox GetSegmentRegionInOriginalCoordinatesystem(BlockSegmentIdx idx)
        {
            // Block indices skip zero: block 1 starts at the origin and block -1 ends there, so a
            // positive block index is reduced by one before scaling.
            var blockX = idx.Block.X;
            var blockY = idx.Block.Y;
            var x = idx.X;
            var y = idx.Y;

            // In a right-hand system the X block index is negated and the column is mirrored
            // within the block, e.g. with 4 subdivisions column 0 becomes 3.
            if (bRightHandCoordinateSystem)
            {
                blockX = (short)-blockX;
                x = blockSubdivisions - x - 1;
            }
            // Example: origin.X 500, blockDimension 100, block 2, raster 25, x 1 gives 500 + 100 +
            // 25 = 625.
            decimal minX = origin.X + ((blockX - ((blockX > 0) ? 1 : 0)) * blockDimension) + (x * this.dRasterDimension);
            decimal minY = origin.Y + ((blockY - ((blockY > 0) ? 1 : 0)) * blockDimension) + (y * this.dRasterDimension);

            // The region is always exactly one raster cell wide and high, with Z fixed at 0.
            decimal maxX = minX + this.dRasterDimension;
            decimal maxY = minY + this.dRasterDimension;

            return new GeoBox()
            {
                LowerLeft = new GeoVector3(minX, minY, 0),
                UpperRight = new GeoVector3(maxX, maxY, 0)
            };
        }

        #endregion

        #region Model/Global to Block/Segment

        /// <summary>
        /// Converts a position to a global raster index first, then splits that index into block
        /// and in-block index per axis.
        /// </summary>
        public void VertexToBlockAndSegment(IVertex v, out int blockX, out int blockY, out int X, out int Y)
        {
            int idxX = GetIndexFromPos(v.X);
            GetBlockAndIndexFromGlobalIndex(idxX, out blockX, out X);

            int idxY = GetIndexFromPos(v.Y);
            GetBlockAndIndexFromGlobalIndex(idxY, out blockY, out Y);
        }

        #endregion

        #region Model/Global to Global Index

        /// <summary>
        /// Global index only, without splitting into blocks.
        /// </summary>
        public void VertexToGlobalSegmentIndex(IVertex v, out int gX, out int gY)
        {
            gX = GetIndexFromPos(v.X);
            gY = GetIndexFromPos(v.Y);
        }

        #endregion

        #region Global/Block to Block/Segment

        /// <summary>
        /// Each axis is split independently, so X and Y may fall into different block numbers.
        /// </summary>
        public void GlobalSegmentToBlockAndSegment(int gX, int gY, out int blockX, out int blockY, out int X, out int Y)
        {
            GetBlockAndIndexFromGlobalIndex(gX, out blockX, out X);
            GetBlockAndIndexFromGlobalIndex(gY, out blockY, out Y);
        }

        #endregion

        #endregion
    }
}
