using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Ein Region, die als Hilfsmittel zur Trimmung benutzt wird (geometrische Koordinaten als IGeoBox)
    /// </summary>
    public interface ITrimmingRegion : IGeoBox
    {
        /// <summary>
        /// Returns the geographical referring coordinates for the first vertex of the trimming region
        /// </summary>
        IVertexWithNormal LowerRight_n { get; set; }
        /// <summary>
        /// Returns the geographical referring coordinates for the second vertex of the trimming region
        /// </summary>
        IVertexWithNormal UpperLeft_n { get; set; }
        /// <summary>
        /// Returns the geographical referring coordinates for the third vertex of the trimming region
        /// </summary>
        IVertexWithNormal LowerLeft_n { get; set; }
        /// <summary>
        /// Returns the geographical referring coordinates for the fourth vertex of the trimming region
        /// </summary>
        IVertexWithNormal UpperRight_n { get; set; }

        /// <summary>
        /// Sets the minimum/maximum extents of the internal normals and the geometrical vertices
        /// </summary>
        /// <param name="tin"></param>
        void SetGeoCoords(List<ITriangle> tin);
    }
}
