using System;

namespace MelnoNo.Shared.Semantic
{
    /// <summary>
    /// Legt fest, welchen Zweck die einzelnen Semantic-Attribute innerhalb des SemanticParsers haben:
    /// 
    /// NoFunction : Das Attribut hat keine Funktion
    /// Link : Es setzt ein Link, wie im ObjectGroup-Interface (im ZippyGML-Format auch 'url' genannt)
    /// ID : Setzt die ID des Objekts (wie im ObjectGroup-Interface)
    /// AddressStreet : Die Straßenadresse (zum Beispiel &quot;Hauptstraße&quot;)
    /// AddressHouseNr : Die Hausnummer (zum Beispiel 22)
    /// AddressCity : Die Ortsbezeichnung (zum Beispiel &quot;Musterstadt&quot;)
    /// AddressZipCode : Die Postleitzahl (zum Beispiel 4832)
    /// POIName : Der Name des POI-Objekts, damit es im PopUp angezeigt werden kann (zum Beispiel &quot;Rathaus&quot;)
    /// POIHtmlCode : Der Html-Code, der beim Quality-Mode im Browser dargestellt wird (er wird auch für Straßennamen und POI verwendet,
    ///               ist jedoch nur dazu da, um beim Klicken auf Windows (ausserhalb des Quality-Modes auch im Browser dargestellt zu werden!)
    /// </summary>
    public enum SemanticFunction
    {
        /// <summary>
        /// Values follow declaration order starting at 0; appending new members keeps existing
        /// values stable.
        /// </summary>
        NoFunction,
        Link,
        ID,
        AddressStreet,
        AddressHouseNr,
        AddressCity,
        AddressZipCode,
        POIName,
        /// <summary>
        /// The summary above calls this member POIHtmlCode, but the identifier is POIHtmlcode.
        /// </summary>
        POIHtmlcode,
        // other names used by the callers
        None = NoFunction,
        BasicLink = Link,
        POIHTMLCode = POIHtmlcode
    }
}
