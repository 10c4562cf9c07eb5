using System;
using System.Collections.Generic;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Eine Gruppe von Oberflächen, die zum Beispiel ein CityFurniture, ein Building, oder ein Water-Objekt bilden - eigentlich können beliebig viele Oberflächen in dieser Liste
    /// </summary>
    public interface IObjectGroup
    {
        /// <summary>
        /// Gibt die ID des Objects zurück
        /// </summary>
        /// <returns></returns>
        string GetID();

        /// <summary>
        /// Gibt den Typ des Objekts zurück
        /// </summary>
        /// <returns></returns>
        string GetGroupType();

        /// <summary>
        /// Eine Liste der vom Objekt benutzten Surfaces (Oberflächen)
        /// </summary>
        List<ISurface> Surfaces { get; }

        /// <summary>
        /// Eine Methode, die grundlegende Attribute-Werte ermittelt:
        /// min_max__X_Y_Z - Die minimale und maximale X, Y, sowie Z-Werte des Objekts (können die von ZippyGML-Attributen unterschiedlich sein!) - diese sind relativ zum Modell-Ursprung! (immer in dieser Reihenfolge, das Array hat also 6 eingaben)
        /// refPoint - Der Referenzpunkt des Objekts. Dieser ist benutzt worden, um die Surfaces relativ anzudrücken, und ist im Koordinatenbezugssystem des Modells (ggf muss man also nochmals den Ursprung abziehen, wenn man die alten, absoluten Koordinaten verwenden möchte)
        /// link - Der Link zum Objekt. Darin können plattformunabhängige Pfade gespeichert sein, sowie die ID des Objekts im Bezug auf die Datei, darin es enthalten ist
        /// semanticAttributes - Optionale Semantische Attribute, die hier mit elementarem Datentyp gespeichert sind (also Zeichenketten für beliebige Informationen, aber auch Ganzzahlen etc.)
        ///                      Diese Art der Attribute steht außerhalb der im MelnoNo-Standard vorgesehenen Attribute
        /// </summary>
        /// <param name="min_max__X_Y_Z">Minimale und Maximale X, Y und Z-Werte der Surfaces (exklusiv Polygon-Holes!) relativ zum Modell-Ursprung. Die Reihenfolge: min-X, max-X, min-Y, max-Y, min-Z, max-Z</param>
        /// <param name="refPoint">Der Referenzpunkt des Objekts. Dieser muss zum Anderdrücken der 3D-Modelle berechnet werden, und ist im Koordinatenbezugssystem des Modells.</param>
        /// <param name="link">Dieser Link benutzt einen Pair-Struct, bei dem die erste (Pair.First) Stelle eine Zeichenkette ist, die den plattform-unabhängigen Pfad
        /// zu der Quelle beinhaltet, aus der das Objekt geparsed wurde - bei der zweiten (Pair.Second) Stelle handelt es sich um die interne ID zum Objekt - ist diese
        /// im MelnoNo-Standard spezifiziert, ist es auch diese ID, andererseits wird von den Importprogrammen der hier von allen Seiten durch den MelnoNo-Standard zwingend
        /// (eigentlich Optionale) Semantische Informationen für die ID eingefügt!</param>
        /// <param name="semanticAttributes">Zusätzliche Attribute, mit elementaren Datentypen, jedoch gehören sie zum MelnoNo-Standard</param>
        void GetAttributes(out decimal[] min_max__X_Y_Z, out IVertex refPoint, out object link, out object[] semanticAttributes);
    }
}
