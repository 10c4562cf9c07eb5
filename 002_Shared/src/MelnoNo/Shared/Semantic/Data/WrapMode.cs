namespace MelnoNo.Shared.Semantic.Data
{
    /// <summary>
    /// Bedeutung (Microsoft.Xna.Framework.Grpahics.TextureAddressMode):
    /// 
    /// Clamp : Das Rechteck der Textur ist nicht wiederholbar, d.h. Darstellungsgebiete außerhalb der Textur bleiben leer (transparent)
    /// Mirror : Die Textur wird so wiederholt, dass alle Ränder perfekt aneinander hängen (eine symmetrische Anordnung)
    ///          Abgesehen davon, dass damit Symmetrische Polynome mit nur 4 Vertices gedeckt werden können ist das sehr spezieller Gebrauch
    ///          (mir sind leider keine ZippyGML-Dateien bekannt, die das benutzen)
    /// Border : Nicht wiederholbare Textur, ähnlich wie bei Clamp. Andere Seiten der Textur werden jedoch nicht transparent gelassen, sondern in der
    ///          Farbe des letzten Pixels der Textur dargestellt
    /// Wrap : Die Textur wird einfach so wiederholt, dass die Ränder (Blickpunkt default ist von hinten!) orientiert auf die selbe Seite zeigen
    /// None : Nicht spezifit oder unbekannt
    /// </summary>
    public enum WrapMode
    {
        /// <summary>
        /// NONE is 0, so an unset WrapMode reads as not specified; the other names match the XNA
        /// TextureAddressMode modes described above.
        /// </summary>
        NONE,
        WRAP,
        MIRROR,
        CLAMP,
        BORDER
    }
}
