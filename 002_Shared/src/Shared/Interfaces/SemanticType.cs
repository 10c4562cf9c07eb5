using System;

namespace Shared.Interfaces
{
    //! beschreibung des Shareds für Dateien, welche Semantik beinhalten.
    public enum SemanticType
    {
        /// <summary>
        /// Values follow declaration order except Global, fixed at 0xFF.
        /// </summary>
        UNKNOWN,
        //!< stellt MelnoNo-Dateien dar und kann Gebäude-, POI- oder Lose-Semantik beinhalten.
        MelnoNo,
        //!< äquivalent zu MelnoNo
        ZippyGML,
        /*!< \if DEV
             proprietäre Form einer MelnoNo-Datei, bei der Gebäudesemantik von Texturinformationen getrennt ist.
             Alle Gebäude wurden zuvor einem Referenzpunkt zugeteilt und die Gebäude selbst werden nach dem dazugehörigen Referenzpunkt sortiert.
             Nachfolgend ist dann ein Footerbereich angesiedelt, der Informationen über Position (\offset{i}), Größe (\offset{i}) der abschließenden Byte-Position jediglich dieser Gebäude speichert (siehe #COUNTOFOBJECTS).
             Im nachfolgenden, eigentlichen Datenbereich ist für jedes Gebäude sind die üblichen semantischen Informationen zu finden.
            \endif
        */
        ZippyGMLsec,
        MelnoNobinary,
        /// <summary>
        /// 0xFF sits outside the sequential range so new types can be added before it.
        /// </summary>
        Global = 0xFF,
    }
}
