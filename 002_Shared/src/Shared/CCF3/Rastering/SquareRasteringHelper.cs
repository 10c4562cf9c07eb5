using Shared.Classes;
using Shared.Interfaces;
using SlimMath;

namespace Shared.CCF3.Rastering
{
    /// <summary>
    /// Ein Rasterquadrat
    /// 
    /// Origin ist der Punkt unten links!
    /// </summary>
    public class SquareRasteringHelper : RasteringHelper
    {
        /// <summary>
        /// One subdivision per block, so each square is exactly one block of blockDimension.
        /// </summary>
        public SquareRasteringHelper(IVertex origin, decimal blockDimension, bool bRightHandCoordinateSystem)
            : base(origin, blockDimension, 1, bRightHandCoordinateSystem)
        {
        }

        /// <summary>
        /// Center is returned in the original coordinate system, not in model coordinates.
        /// </summary>
        public IVertex GetSquareCenter(GlobalSquareIdx idx)
        {
            return GetRasterCenterInOriginalCoordinatesystem(idx.X, idx.Y);
        }

        /// <summary>
        /// Region is returned in model coordinates as float vectors.
        /// </summary>
        public void GetSquareRegion(GlobalSquareIdx idx, out Vector3 min, out Vector3 max)
        {
            GetRasterRegionInModelCoordinatesystem(idx.X, idx.Y, false, out min, out max);
        }

        /// <summary>
        /// Replacing the origin shifts every index and region computed afterwards; indices obtained
        /// earlier no longer match.
        /// </summary>
        public void SetNewOrigin(IVertex newOrigin)
        {
            this.origin = newOrigin;
        }

        /// <summary>
        /// Bildet ein Vertex auf einen Quadratindex ab
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public GlobalSquareIdx GetIndex(IVertex v)
        {
            int x;
            int y;
            VertexToGlobalIndex(v, out x, out y);
            return new GlobalSquareIdx(x, y);
        }

        /// <summary>
        /// Bildet ein Modellkoordinatenvertex auf einen Quadratindex ab
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        public GlobalSquareIdx GetIndex(Vector3 v)
        {
            int x;
            int y;
            VertexToGlobalIndex(v, out x, out y);
            return new GlobalSquareIdx(x, y);
        }
    }
}
