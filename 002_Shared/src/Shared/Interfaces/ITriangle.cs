/*
 * A triangle of three IVertex corners, also readable by index, with per-corner normals whose
 * presence HasNormals reports.
 */
namespace Shared.Interfaces
{
    public interface ITriangle
    {
        IVertex v1 { get; set; }
        IVertex v2 { get; set; }
        IVertex v3 { get; set; }
        IVertex this[int i] { get; }
        IVertex n1 { get; }
        IVertex n2 { get; }
        IVertex n3 { get; }
        IVertex GetCenter();
        bool HasNormals();
    }
}
