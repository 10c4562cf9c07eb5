namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine Texturkoordinate für einen Vertex
    /// </summary>
    public interface IVertexTextureCoordinate
    {
        /// <summary>
        /// Gibt den ersten Texturkoordinaten-Wert für den Vertex zurück
        /// </summary>
        float t1 { get; set; }
        
        /// <summary>
        /// Gibt den zweiten Texturkoordinaten-Wert für den Vertex zurück
        /// </summary>
        float t2 { get; set; }
    }
}
