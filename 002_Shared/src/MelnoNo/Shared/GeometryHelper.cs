using MelnoNo.Shared.Common_Interfaces;

namespace MelnoNo.Shared
{
    /// <summary>
    /// Small geometric tests on IVertex values.
    /// </summary>
    public static class GeometryHelper
    {
        /// <summary>
        /// The point halfway between a and b (the centre of the box they span).
        /// </summary>
        public static IVertex GetCenter(IVertex a, IVertex b)
        {
            return new GeoVector3((a.X + b.X) / 2, (a.Y + b.Y) / 2, (a.Z + b.Z) / 2);
        }

        /// <summary>
        /// True when v lies in the box in X and Y, borders included; Z is not looked at.
        /// </summary>
        public static bool IsVertexInBoundingBox2D_XY(IVertex v, IVertex lowerLeft, IVertex upperRight)
        {
            return v.X >= lowerLeft.X && v.X <= upperRight.X && v.Y >= lowerLeft.Y && v.Y <= upperRight.Y;
        }
    }
}
