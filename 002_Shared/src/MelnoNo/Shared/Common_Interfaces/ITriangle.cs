using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Ein polygon, wobei dieses 3 ecken, es definiert also ein Dreieck. Ist aber Voll-Polygon-fähig.
    /// </summary>
    public interface ITriangle
    {
        /// <summary>
        /// Berechnet den Flächen-Mittelpunkt dieses Dreiecks
        /// </summary>
        /// <returns>Den Flächenmittelpunkt dieses Dreiecks</returns>
        IVertex GetCenter();

        /// <summary>
        /// Die Ecke eins.
        /// </summary>
        IVertex v1 { get; set; }
        /// <summary>
        /// Die Ecke zwei des Dreiecks.
        /// </summary>
        IVertex v2 { get; set; }
        /// <summary>
        /// Die Ecke drei des Dreiecks.
        /// </summary>
        IVertex v3 { get; set; }
        /// <summary>
        /// Gibt die Ecke mit dem Index [i] zurück (einfachere Behandlung inner Schleifen)
        /// </summary>
        IVertex this[int i] { get; }

        /// <summary>
        /// n1 to n3 belong to v1 to v3 only when this returns true; check it before reading any
        /// normal.
        /// </summary>
        bool HasNormals();
        /// <summary>
        /// Normal at vertex v1.
        /// </summary>
        IVertex n1 { get; }
        IVertex n2 { get; }
        IVertex n3 { get; }
    }
}
