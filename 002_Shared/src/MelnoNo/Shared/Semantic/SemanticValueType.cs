using System;

namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// Spezifiziert, was für ein ValueType ein Attribut einnehmen kann:
    /// 
    /// Text : Zeichenkette
    /// Uri : Uri wie im MelnoNo-Standard
    /// NamedLink : Ein benannter Link
    /// Int : Eine 32-Bit-Ganzzahl
    /// Year : Selbes wie Int, soll aber dazu da sein, dass Baujahr beim importierenden Programm nicht mit Int verwechselt wird
    /// Double : Ein Double-Wert
    /// Date : Eine Datumsangabe
    /// CodeList : CodeList wie in MelnoNo, oder auch Bitmaps
    /// </summary>
    public enum SemanticValueType
    {
        /// <summary>
        /// The values are explicit and not in declaration order; keep the numbers when adding or
        /// reordering members.
        /// </summary>
        Text = 0,
        Uri = 3,
        /// <summary>
        /// The summary above calls this member NamedLink, but the identifier is NamedLinkList.
        /// </summary>
        NamedLinkList = 7,
        Int = 2,
        Year = 6,
        Double = 1,
        Date = 4,
        Codelist = 5
    }
}
