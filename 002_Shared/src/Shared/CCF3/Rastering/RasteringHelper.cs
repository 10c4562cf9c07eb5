/*
 * Converts between geo coordinates and a model space, and between positions and signed raster
 * indices. Geo to model subtracts the origin's X and Y and, in a right-hand system, negates X;
 * model to geo applies the same steps in reverse order. Indices are 1-based on each side of zero,
 * so 1 and -1 are the cells touching the origin, and position lookup never yields 0. A block holds
 * blockSubdivisions raster cells per axis, and GetRegionInfo chains the transform,
 * position-to-index and index-to-block steps to count the blocks a geo box covers.
 */
using Shared.Classes;
using Shared.Interfaces;
using GeoVector3 = MelnoNo.Shared.GeoVector3;
using Vector3f = MelnoNo.Shared.Vector3f;
using SlimMath;
namespace Shared.CCF3.Rastering
{
    public abstract class RasteringHelper
    {
        protected readonly bool bRightHandCoordinateSystem;
        protected readonly decimal blockDimension;
        protected readonly int blockSubdivisions;
        protected readonly decimal dRasterDimension;
        protected readonly float fRasterDimension;

        protected RasteringHelper(IVertex origin, decimal blockDimension, int blockSubdivisions, bool bRightHandCoordinateSystem)
        {
            this.origin = origin;
            // The transforms use only the origin's X and Y, and a non-zero Z throws here.
            if (origin.Z != 0M)
            {
                throw new System.Exception("Origin.Z != 0");
            }
            this.bRightHandCoordinateSystem = bRightHandCoordinateSystem;
            this.blockDimension = blockDimension;
            this.fRasterDimension = (float) blockDimension;
            this.blockSubdivisions = blockSubdivisions;
            // Edge length of one raster cell: a block of 100 with 4 subdivisions gives 25, and 0
            // subdivisions makes this decimal division throw DivideByZeroException.
            this.dRasterDimension = blockDimension/blockSubdivisions;
        }

        public IVertex origin { get; protected set; }

        public IVertex GetRasterCenterInOriginalCoordinatesystem(int indexX, int indexY)
        {
            if (bRightHandCoordinateSystem)
            {
                indexX = -indexX;
            }
            // Index n > 0 starts (n-1) block lengths from the origin and n < 0 starts n lengths
            // away. With origin X 1000 and block 100, index 3 gives min 1200 and center 1250, and
            // index -1 gives 900 and 950. Index 0 lands on the same cell as 1.
            decimal minX = origin.X + (indexX - (indexX > 0 ? 1 : 0))*blockDimension;
            decimal centerY = origin.Y + (indexY - (indexY > 0 ? 1 : 0))*blockDimension;
            decimal centerX = minX + (blockDimension/new decimal(2));
            centerY += blockDimension/new decimal(2);
            return new GeoVector3(centerX, centerY, 0M);
        }

        public void GetRasterRegionInModelCoordinatesystem(int indexX, int indexY, bool bWithDelta, out Vector3 min,
            out Vector3 max)
        {
            // Works relative to the model origin with no mirroring, using block-sized cells at
            // float precision.
            var dimension = (float) blockDimension;
            float minX = (indexX - (indexX > 0 ? 1 : 0))*dimension;
            float minY = (indexY - (indexY > 0 ? 1 : 0))*dimension;
            float maxX = minX + dimension;
            float maxY = minY + dimension;
            // The optional margin widens the box by 1e-5 on every side.
            if (bWithDelta)
            {
                minX -= 1E-05f;
                minY -= 1E-05f;
                maxX += 1E-05f;
                maxY += 1E-05f;
            }
            // When Y is up, the second horizontal coordinate goes into Z and the height stays 0;
            // VertexToGlobalIndex(Vector3) reads it back from the same component.
            if (Location.UpAxis == CoordinateSystemAxis.Y)
            {
                min = new Vector3(minX, 0f, minY);
                max = new Vector3(maxX, 0f, maxY);
            }
            else
            {
                min = new Vector3(minX, minY, 0f);
                max = new Vector3(maxX, maxY, 0f);
            }
        }

        public IGeoBox GetRasterRegionInOriginalCoordinatesystem(int indexX, int indexY, bool bWithDelta)
        {
            // Negating the X index places the cell on the mirrored side: with block 100, index 2
            // becomes -2, giving X from origin.X-200 to origin.X-100.
            if (bRightHandCoordinateSystem)
            {
                indexX = -indexX;
            }
            decimal minX = origin.X + (indexX - (indexX > 0 ? 1 : 0))*blockDimension;
            decimal minY = origin.Y + (indexY - (indexY > 0 ? 1 : 0))*blockDimension;
            decimal maxX = minX + blockDimension;
            decimal maxY = minY + blockDimension;
            if (bWithDelta)
            {
                minX -= 0.00001m;
                minY -= 0.00001m;
                maxX += 0.00001m;
                maxY += 0.00001m;
            }
            IGeoBox box = new GeoBox();
            box.LowerLeft = new GeoVector3(minX, minY, 0M);
            box.UpperRight = new GeoVector3(maxX, maxY, 0M);
            return box;
        }

        public void GetRegionInfo(IGeoBox region, out int minBlockX, out int minBlockY, out int maxBlockX,
            out int maxBlockY, out int totalBlocks)
        {
            totalBlocks = 0;
            // Copies the corners into new vertices so the in-place transform below leaves the
            // caller's region untouched.
            IVertex min = new GeoVector3(region.LowerLeft.X, region.LowerLeft.Y, region.LowerLeft.Z);
            IVertex max = new GeoVector3(region.UpperRight.X, region.UpperRight.Y, region.UpperRight.Z);
            // In a right-hand system the transform swaps the X corners, so min stays below max
            // before indexing.
            TransformCoordinate_GeoToModel(min, max);
            int minIndexX;
            int minIndexY;
            VertexToGlobalIndex(min, out minIndexX, out minIndexY);
            int maxIndexX;
            int maxIndexY;
            VertexToGlobalIndex(max, out maxIndexX, out maxIndexY);
            int localX;
            int localY;
            GlobalIndexToBlockAndIndex(minIndexX, minIndexY, out minBlockX, out minBlockY, out localX, out localY);
            GlobalIndexToBlockAndIndex(maxIndexX, maxIndexY, out maxBlockX, out maxBlockY, out localX, out localY);
            // Counts every block pair in the range except those with a zero coordinate. With one
            // subdivision and a block of 100, model X from -150 to 250 gives blocks -2 to 3, which
            // is 5 non-zero columns.
            for (int i = minBlockX; i <= maxBlockX; i++)
            {
                for (int j = minBlockY; j <= maxBlockY; j++)
                {
                    if ((i != 0) && (j != 0))
                    {
                        totalBlocks++;
                    }
                }
            }
        }

        public void TransformCoordinate_GeoToModel(IGeoBox box)
        {
            // Changes the box's corner objects in place.
            TransformCoordinate_GeoToModel(box.LowerLeft, box.UpperRight);
        }

        public void TransformCoordinate_GeoToModel(IVertex BBmin, IVertex BBmax)
        {
            // Throws when min X exceeds max X. After both corners shift, a right-hand system
            // negates X, so the values are swapped to keep min below max: with origin 0, X values
            // 10 and 20 become -10 and -20, then -20 and -10.
            if (BBmin.X > BBmax.X)
            {
                throw new System.Exception("BoundingBox falsch");
            }
            TransformCoordinate_GeoToModel(BBmin);
            TransformCoordinate_GeoToModel(BBmax);
            if (bRightHandCoordinateSystem)
            {
                decimal x = BBmin.X;
                BBmin.X = BBmax.X;
                BBmax.X = x;
            }
        }

        public void TransformCoordinate_GeoToModel(IVertex v)
        {
            // Modifies v in place and leaves Z unchanged.
            v.X -= origin.X;
            v.Y -= origin.Y;
            if (bRightHandCoordinateSystem)
            {
                v.X = -v.X;
            }
        }

        public void TransformCoordinate_ModelToGeo(IVertex BBmin, IVertex BBmax)
        {
            if (BBmin.X > BBmax.X)
            {
                throw new System.Exception("BoundingBox falsch");
            }
            // The converted corners are new vertices whose X and Y are written back into the given
            // corners, leaving their Z as it was; the X swap then restores min below max.
            IVertex geoMin = TransformCoordinate_ModelToGeo(BBmin);
            IVertex geoMax = TransformCoordinate_ModelToGeo(BBmax);
            BBmin.X = geoMin.X;
            BBmin.Y = geoMin.Y;
            BBmax.X = geoMax.X;
            BBmax.Y = geoMax.Y;
            if (bRightHandCoordinateSystem)
            {
                decimal x = BBmin.X;
                BBmin.X = BBmax.X;
                BBmax.X = x;
            }
        }

        public IVertex TransformCoordinate_ModelToGeo(IVertex model)
        {
            // Reverses the geo-to-model steps in the opposite order: mirror X first, then add the
            // origin.
            IVertex vertex = new GeoVector3(model);
            if (bRightHandCoordinateSystem)
            {
                vertex.X = -vertex.X;
            }
            vertex.X += origin.X;
            vertex.Y += origin.Y;
            return vertex;
        }

        public IVertex TransformCoordinate_ModelToGeo(float X, float Y, float Z)
        {
            IVertex vertex = new GeoVector3(X, Y, Z);
            if (bRightHandCoordinateSystem)
            {
                vertex.X = -vertex.X;
            }
            vertex.X += origin.X;
            vertex.Y += origin.Y;
            return vertex;
        }

        /// <summary>
        /// Z passes through unchanged in both decimal overloads.
        /// </summary>
        public IVector3 TransformCoordinate_GeoToModel(decimal X, decimal Y, decimal Z)
        {
            X -= origin.X;
            Y -= origin.Y;
            if (bRightHandCoordinateSystem)
            {
                X = -X;
            }
            return new Vector3f(X, Y, Z);
        }

        public void TransformCoordinate_GeoToModel(decimal X, decimal Y, decimal Z, out decimal _x, out decimal _y,
            out decimal _z)
        {
            _x = X;
            _y = Y;
            _z = Z;
            _x -= origin.X;
            _y -= origin.Y;
            if (bRightHandCoordinateSystem)
            {
                _x = -_x;
            }
        }

        protected void VertexToGlobalIndex(IVertex v, out int gIndexX, out int gIndexY)
        {
            gIndexX = GetIndexFromPos(v.X);
            gIndexY = GetIndexFromPos(v.Y);
        }

        protected void VertexToGlobalIndex(Vector3 v, out int gIndexX, out int gIndexY)
        {
            gIndexX = GetIndexFromPos(v.X);
            // Reads the second horizontal coordinate from Z when Y is up, matching the layout of
            // GetRasterRegionInModelCoordinatesystem.
            gIndexY = GetIndexFromPos(Location.UpAxis == CoordinateSystemAxis.Y ? v.Z : v.Y);
        }

        protected int GetIndexFromPos(decimal pos)
        {
            bool negative = false;
            if (pos < 0M)
            {
                negative = true;
                pos = -pos;
            }
            // Truncating the magnitude and adding 1 gives a 1-based index, mirrored for negatives.
            // With a cell size of 25, 60 gives 3, -60 gives -3, 0 gives 1 and 50 gives 3.
            var index = 1 + (int) (pos/dRasterDimension);
            return negative ? -index : index;
        }

        protected int GetIndexFromPos(float pos)
        {
            bool negative = false;
            if (pos < 0f)
            {
                negative = true;
                pos = -pos;
            }
            // Same scheme in float, dividing by fRasterDimension.
            var index = 1 + (int) (pos/fRasterDimension);
            return negative ? -index : index;
        }

        protected void GlobalIndexToBlockAndIndex(int gTileX, int gTileY, out int blockX, out int blockY, out int X,
            out int Y)
        {
            GetBlockAndIndexFromGlobalIndex(gTileX, out blockX, out X);
            GetBlockAndIndexFromGlobalIndex(gTileY, out blockY, out Y);
        }

        protected void GetBlockAndIndexFromGlobalIndex(int gTile, out int block, out int localIndex)
        {
            bool negative = false;
            if (gTile < 0)
            {
                negative = true;
                gTile = -gTile;
            }
            // Maps a 1-based global cell to a 1-based block and a 0-based local index: with 4
            // subdivisions, 6 gives block 2 with local 1, and -6 gives block -2 with local 2.
            block = (gTile - 1)/blockSubdivisions;
            block += 1;
            if (negative)
            {
                block = -block;
            }
            localIndex = (gTile - 1)%blockSubdivisions;
            if (negative)
            {
                // On the negative side the local index is counted from the block's other end, so
                // it still grows toward positive coordinates: -4 gives local 0 and -1 gives local
                // 3. A gTile of 0, which GetIndexFromPos never returns, yields block 1 with local
                // -1.
                localIndex = (blockSubdivisions - 1) - localIndex;
            }
        }
    }
}
