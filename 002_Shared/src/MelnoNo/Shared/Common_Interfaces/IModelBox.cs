using Microsoft.Xna.Framework;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine Box mit nicht-geometrischen Koordinaten (von denen die Berechnung der RealWorldCoordinates unmöglich ist - das wäre überhaupt nicht zielführend!)
    /// </summary>
    public interface IModelBox
    {
        /// <summary>
        /// Die untere linke Ecke (Einheit: Meter - jedoch nicht geometrisch, d.h. ohne Einbeziehung des Radius der Kugel, in die das 3D-Modell eingebettet ist)
        /// </summary>
        Vector3 LowerLeft { get; set; }

        /// <summary>
        /// Die obere rechte Ecke (Einheit: Meter - jedoch nicht geometrisch, d.h. ohne Einbeziehung des Radius der Kugel, in die das 3D-Modell eingebettet ist)
        /// </summary>
        Vector3 UpperRight { get; set; }
    }
}
