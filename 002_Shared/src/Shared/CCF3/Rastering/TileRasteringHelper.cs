using Shared.Classes;
using Shared.Interfaces;
using GeoVector3 = MelnoNo.Shared.GeoVector3;
using System;

namespace Shared.CCF3.Rastering
{
    /// <summary>
    /// Ein Block von Kacheln (Rasterquadrate) mit spezieller Referenzkoordinate
    /// 
    /// Origin ist der Punkt unten links!
    /// </summary>
    public class TileRasteringHelper : RasteringHelper
    {
        public TileRasteringHelper(IVertex origin, decimal blockDimension, int blockSubdivisions, bool bRightHandCoordinateSystem)
            : base(origin, blockDimension, blockSubdivisions, bRightHandCoordinateSystem)
        {
        }

        #region public properties

        /// <summary>
        /// Die Kantenlänge der Rasterzellen (in Meter)
        /// </summary>
        public decimal TileDimension
        {
            get { return dRasterDimension; }
        }

        /// <summary>
        /// Wie viele Rasterquadrate hat der Block pro Kante
        /// </summary>
        public int TileCount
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
        public IGeoBox GetTileRegionInOriginalCoordinatesystem(BlockTileIdx idx)
        {
            // Same block arithmetic as for segments: block indices skip zero and positive blocks
            // are shifted down by one.
            var blockX = idx.Block.X;
            var blockY = idx.Block.Y;
            var x = idx.X;
            var y = idx.Y;

            // Mirrors the column and negates the X block in a right-hand system, so tile 0 of
            // block 1 maps to the last column of block -1.
            if (bRightHandCoordinateSystem)
            {
                blockX = (short)-blockX;
                x = blockSubdivisions - x - 1;
            }
            // Example: origin.Y 0, blockDimension 200, block -1, tile size 50, y 2 gives -200 +
            // 100 = -100 for the lower edge.
            decimal minX = origin.X + ((blockX - ((blockX > 0) ? 1 : 0)) * blockDimension) + (x * this.dRasterDimension);
            decimal minY = origin.Y + ((blockY - ((blockY > 0) ? 1 : 0)) * blockDimension) + (y * this.dRasterDimension);

            decimal maxX = minX + this.dRasterDimension;
            decimal maxY = minY + this.dRasterDimension;

            return new GeoBox()
            {
                LowerLeft = new GeoVector3(minX, minY, 0),
                UpperRight = new GeoVector3(maxX, maxY, 0)
            };
        }

        #endregion

        #endregion
    }
}
