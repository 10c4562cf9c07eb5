namespace Shared.Interfaces
{
    /// <summary>
    /// Generische fließkommaunabhängige Beschreibung eines Surface-Vertex.
    /// </summary>
    /// <remarks>
    /// Die X- und Y-Koordinaten stellen eine geodätische Koordinate dar.
    /// Die Z-Komponente repräsentiert die Höhe des Vertex.
    /// </remarks>
    public interface IVertex : System.IEquatable<IVertex>
    {
        /// <summary>
        /// Decimal avoids float rounding for large geodetic coordinates.
        /// </summary>
        decimal X { get; set; }
        decimal Y { get; set; }
        decimal Z { get; set; }
        /// <summary>
        /// Equals and GetHashCode are redeclared so implementers must supply value equality that
        /// stays consistent with the hash.
        /// </summary>
        new bool Equals(object obj);
        new int GetHashCode();
        string ToString(string format);
    }
}
