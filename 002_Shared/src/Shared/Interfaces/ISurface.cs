using System.Collections.Generic;

namespace Shared.Interfaces
{
    public interface ISurface : ITextureInfo
    {
        /// <summary>
        /// Gibt zurück, ob die Textur auch wirklich besetzt ist
        /// </summary>
        bool IsTextured { get; }

        /// <summary>
        /// Each interior ring has its own list of texture coordinates, kept in the same order as
        /// Interiors.
        /// </summary>
        float[] Color { get; set; }
        List<IVertex> Exterior { get; }
        List<IVertexTextureCoordinate> ExteriorTextureCoordinates { get; set; }
        List<List<IVertex>> Interiors { get; }
        List<List<IVertexTextureCoordinate>> InteriorTextureCoordinates { get; set; }
        /// <summary>
        /// Triangles index into the surface vertices.
        /// </summary>
        IFace[] Indexbuffer { get; }
        /// <summary>
        /// Normals belong to the exterior vertices.
        /// </summary>
        List<IVertex> ExteriorNormals { get; set; }
        string GetSurfaceType();
        string GetSurfaceID();

        /// <summary>
        /// Leert die innen liegenden Listen.
        /// </summary>
        void ClearInteriorLists();
    }
}
