/*
 * Extends a geo box with four corners that carry normals, a TrimFullBox flag and a trim polygon
 * object; SetGeoCoords takes a triangle list and a Z-up flag.
 */
using Shared.Classes;
using System.Collections.Generic;

namespace Shared.Interfaces
{
    public interface ITrimmingRegion : IGeoBox
    {
        IVertexWithNormal LowerRight_n { get; set; }
        IVertexWithNormal UpperLeft_n { get; set; }
        IVertexWithNormal LowerLeft_n { get; set; }
        IVertexWithNormal UpperRight_n { get; set; }
        bool TrimFullBox { get; }
        object TrimPolygon { get; }
        void SetGeoCoords(List<ITriangle> tin, bool Z_is_Up);
    }
}
