using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// A surface as used by LOD2-passport _buildings_ - this surface is used in a flat list that is included in
    /// the IObject interface. It is possible that these surfaces form a solid, are connected to other surfaces, 
    /// or define an object on their own!
    /// </summary>
    public interface ISurface : ITextureInfo
    {
        /// <summary>
        /// When false, ExteriorTextureCoordinates and InteriorTextureCoordinates are null, so check
        /// this before indexing them.
        /// </summary>
        bool IsTextured { get; }
        
        /// <summary>
        /// Gets the surface type
        /// </summary>
        /// <returns></returns>
        string GetSurfaceType();

        /// <summary>
        /// Gets the ID of the surface
        /// </summary>
        /// <returns></returns>
        string GetSurfaceID();
        
        /// <summary>
        /// Gets or sets the color ({A, B, G, R} - either null or as array of size 4)
        /// </summary>
        float[] Color { get; set; }

        /// <summary>
        /// Gets a list of exterior vertices - these are always a ring (with the last vertex being equal to the first - if it isn't this often produces results when triangulated that are unwanted)
        /// </summary>
        List<IVertex> Exterior { get; }
        
        /// <summary>
        /// Gets or sets a list of texture coordinates - one for each vertex on the exterior (or null if IsTextured is false)
        /// </summary>
        List<IVertexTextureCoordinate> ExteriorTextureCoordinates { get; set; }
        
        /// <summary>
        /// Returns a list of interiors - though almost all implementations only support one interior currently - by definition each interior may also only contain
        /// a ring - not a polygon
        /// </summary>
        List<List<IVertex>> Interiors { get; }
        
        /// <summary>
        /// Returns a list of interior texture coordinates (or null if IsTextured is false)
        /// </summary>
        List<List<IVertexTextureCoordinate>> InteriorTextureCoordinates { get; set; }

        /// <summary>
        /// Clears all the interior lists (both texture coordinates and vertices) in this instance - this is recommended to free the memory if you don't need them
        /// anymore!
        /// </summary>
        void ClearInteriorLists();
        
        /// <summary>
        /// Gets the indexbuffer for the exterior (or null, if the triangulator hasn't been called yet) - No interiors are supported with this function!
        /// </summary>
        IFace[] Indexbuffer { get; }
        
        /// <summary>
        /// Gets or sets the list of Normals (or null if either no normals are supported/known for this Surface or the IGeometry had less normals than vertices defining
        /// the geometry).
        /// </summary>
        List<IVertex> ExteriorNormals { get; set; }
    }
}
