using System;

namespace MelnoNo.Shared.Common_Interfaces
{
    /// <summary>
    /// Speifiziert die Art der semantischen Daten:
    /// 
    /// UNKNOWN : Die Art der semantischen Daten ist nicht bekannt
    /// MelnoNo : Die Semantischen Daten sind vom MelnoNo-Importer-Wrapper für Gml zipped-zur-Verfügung gestellt worden (und verwenden einen Stream, den ICCFInputSource-Interface)
    /// ZippyGML : Die Semantischen Daten sind vom ZippyGML-Format importiert worden
    /// ZippyGMLsec : Die Semantischen Daten sind vom ZippyGML-Format importiert worden und enthalten zusätzlich zu den Buildingdaten POI-Daten
    /// MelnoNobinary : Die Semantischen Daten sind in binärer Form, und beinhalten auch noch Körperdaten im Array
    /// Global : Die Semantischen Daten sind KEINE spezifische Art (ist wird als ISemantic Type für den Semantic Reader verwendet, um
    ///          über alle seine Inhalte exklusiv zu suchen).
    /// </summary>
    public enum SemanticType
    {
        /// <summary>
        /// Value 0 is the default for an uninitialised SemanticType.
        /// </summary>
        UNKNOWN,
        MelnoNo,
        ZippyGML,
        ZippyGMLsec,
        MelnoNobinary,
        /// <summary>
        /// Set to 255 so it stays apart from the concrete types and still fits into a single byte.
        /// </summary>
        Global = 255
    }
}
